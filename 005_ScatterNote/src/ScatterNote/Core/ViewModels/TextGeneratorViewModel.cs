/*
 * Builds text from a cached note sequence by sending each item's words to a remote text-generation
 * service and joining the replies. Start reads the notebook id and the JSON sequence from the
 * cache. If no item has any text it shows an alert. Otherwise it builds one seed per item from
 * Note1, Note2 and the connection, and posts the seeds one after another. Each reply's output is
 * appended to GeneratedText, which the user can share.
 */
using Microsoft.AppCenter.Analytics;
using MobileCore.Core.Alerts;
using MobileCore.Core.Container;
using MobileCore.Core.Helpers;
using MobileCore.Core.ViewModels;
using Newtonsoft.Json;
using ScatterNote.Core.ViewModels.Notebook;
using ScatterNote.Data.Repositories;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ScatterNote.Core.ViewModels
{
    public class TextGeneratorViewModel : BaseViewModel
    {
        private IRepository repository => DependencyContainer.Get<IRepository>();

        public string NotebookId { get; set; }

        public List<NoteSequenceItem> Sequence { get; set; }

        private string generatedText;
        public string GeneratedText
        {
            set => SetProperty(ref generatedText, value);
            get => generatedText;
        }

        public TextGeneratorViewModel()
        {
        }

        public override async Task Start()
        {
            await base.Start();

            try
            {
                using (new Busy(this , $"{nameof(TextGeneratorViewModel)}.{nameof(Start)}"))
                {
                    GetCachedNotebook();
                    // A missing or unreadable cached sequence becomes an empty list, which leads
                    // to the empty-items alert below.
                    Sequence = GetCachedSequence();

                    var hasText = false;
                    foreach (var item in Sequence)
                    {
                        if (HasText(item))
                        {
                            hasText = true;
                            break;
                        }
                    }

                    if (!hasText)
                    {
                        AlertHandler.DisplayAlert(new AlertDisplay()
                        {
                            Title = "Error", 
                            Message = $"Can't run the text generator with empty items."
                        });
                    }
                    else
                    {
                        foreach (var item in Sequence)
                        {
                            var seed = new StringBuilder();
                            AddText(seed, item.Note1);
                            AddText(seed, item.Note2);
                            // Seed order is Note1, Note2, then the connection, each contributing
                            // its description or else its name.
                            AddText(seed, item.Connection);

                            // Items whose parts are all empty are skipped without a request.
                            if (!string.IsNullOrEmpty(seed.ToString()))
                            {
                                var json = await GetGeneratedText(seed.ToString());
                                var response = JsonConvert.DeserializeObject<TextResponse>(json);
                                // GeneratedText starts as null; in C#, null plus a string gives
                                // that string, so the first reply "x" yields "x\n\n". Each append
                                // raises a property change, so text appears item by item.
                                GeneratedText += response.output + "\n\n";
                            }
                        }

                        // NumItems counts every item in the sequence, including items skipped for
                        // having no text.
                        Analytics.TrackEvent("AI text deployed successfully", new Dictionary<string, string> 
                        { 
                            { "NumItems", $"{Sequence.Count}" }
                        });
                    }
                }
            }
            catch (TaskCanceledException)
            {
                // Do nothing here
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            End();
        }

        /// <summary>
        /// True if any of the six name or description fields is non-empty; expects Note1, Note2 and
        /// Connection to be non-null.
        /// </summary>
        protected bool HasText(NoteSequenceItem item)
        {
            return !string.IsNullOrEmpty(item.Note1.Name)
                    || !string.IsNullOrEmpty(item.Note1.Description)
                    || !string.IsNullOrEmpty(item.Note2.Name)
                    || !string.IsNullOrEmpty(item.Note2.Description)
                    || !string.IsNullOrEmpty(item.Connection.Name)
                    || !string.IsNullOrEmpty(item.Connection.Description);
        }

        /// <summary>
        /// Prefers the description over the name and adds a single space separator only if the seed
        /// already has text. Example: seed "Cat" plus an item with no description and name "Dog"
        /// gives "Cat Dog".
        /// </summary>
        protected void AddText(StringBuilder seed, Data.Interfaces.IBoardItem item)
        {
            if (!string.IsNullOrEmpty(item.Description))
            {
                if (!string.IsNullOrEmpty(seed.ToString()))
                    seed.Append(" ");
                seed.Append(item.Description);
            }
            else if (!string.IsNullOrEmpty(item.Name))
            {
                if (!string.IsNullOrEmpty(seed.ToString()))
                    seed.Append(" ");
                seed.Append(item.Name);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply the notebook id from somewhere other than the cache.
        /// </summary>
        protected virtual void GetCachedNotebook()
        {
            NotebookId = cacheService.GetObject<string>("NotebookSequenceKey");
        }

        /// <summary>
        /// Returns an empty list when nothing is cached or parsing throws; the parse error is
        /// reported.
        /// </summary>
        protected virtual List<NoteSequenceItem> GetCachedSequence()
        {
            try
            {
                var jsonSequence = cacheService.GetObject<string>("SequenceKey");
                if (!string.IsNullOrEmpty(jsonSequence))
                    return JsonConvert.DeserializeObject<List<NoteSequenceItem>>(jsonSequence);
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            return new List<NoteSequenceItem>();
        }

        public async Task ShareText()
        {
            var request = new ShareTextRequest
            {
                Text = GeneratedText,
                Title = "ScatterNote AI Written Text"
            };

            // Opens the platform share sheet with the generated text.
            await Share.RequestAsync(request);
        }

        /// <summary>
        /// The endpoint comes from the SCATTERNOTE_TEXTGENERATOR_URL environment variable, with a
        /// built-in default when it is unset. The seed is sent as the multipart form field "text"
        /// with an api-key header. EnsureSuccessStatusCode throws on any non-success status, and
        /// the raw JSON body is returned for Start to parse.
        /// </summary>
        private async Task<string> GetGeneratedText(string seed)
        {
            using (var httpClient = new HttpClient())
            {
                using (var request = new HttpRequestMessage(new HttpMethod("POST"), Environment.GetEnvironmentVariable("SCATTERNOTE_TEXTGENERATOR_URL") ?? "https://api.deepai.org/api/text-generator"))
                {
                    request.Headers.TryAddWithoutValidation("api-key", "YOUR_DEEPAI_API_KEY");

                    var multipartContent = new MultipartFormDataContent();
                    multipartContent.Add(new StringContent(seed), "text");

                    request.Content = multipartContent;

                    var response = await httpClient.SendAsync(request);
                    response.EnsureSuccessStatusCode();
                    using (var reader = new System.IO.StreamReader(await response.Content.ReadAsStreamAsync()))
                        return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Property names are lowercase to match the JSON keys; only output is read.
        /// </summary>
        public class TextResponse
        {
            public string id { get; set; }
            public string output { get; set; }
        }
    }
}
