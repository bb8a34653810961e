/*
 * Exercises the note-chaining run on the notebook view model directly, feeding taps through Tap
 * and reading each note's and connection's state from Selections. Tests build their data through
 * LotR and Board, then start, cancel or finish a run. Finishing opens the text generator screen.
 * Some tests point that screen at a local server through SCATTERNOTE_TEXTGENERATOR_URL before
 * launching, so the URL has to be set before LotR runs.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.StandIn;
using MobileCore.Core.Container;
using ScatterNote.Droid.Activities;
using ScatterNote.Core.Routing.Parameters;
using ScatterNote.Core.ViewModels.Notebook;
using ScatterNote.Data.DataStores;
using ScatterNote.Data.Models;
using TextGenerator;
using Xunit;

namespace ScatterNote.Tests
{
    /// <summary>The ScatterNote run on the notebook screen's view model, and the text generator screen.</summary>
    public partial class AppTests
    {
        /// <summary>A tap on a note's card, as the board hands it on.</summary>
        static void Tap(NotebookViewModel board, string note)
        {
            // Selection runs on the device thread. WaitIdle lets the view model settle before the
            // caller asserts.
            Device.Run(() => board.SetSelectedItem(board.FindNote(note)));
            Device.WaitIdle();
        }

        /// <summary>
        /// Each note shows as name:selection followed by its sequence number, which is empty when
        /// null; connections carry no number. For example, "Bilbo:Secondary1 Ring:Unselected".
        /// </summary>
        static string Selections(NotebookViewModel board) =>
            string.Join(" ", board.Notes.Select(x => $"{x.Name}:{x.Selection}{x.SequenceNumber}").Concat(board.Connections.Select(x => $"{x.Name}:{x.Selection}")));

        [Fact]
        public async Task ARunNeedsTwoConnectedNotes()
        {
            await LotR();
            var shire = new NotebookModel { Name = "Shire", Updated = DateTime.Now };
            var store = DependencyContainer.Get<IDataStore>();
            await store.AddNotebook(shire);
            await store.AddNote(shire.Id, new NoteModel { Name = "Sam", Updated = DateTime.Now });
            var board = Board(shire, 1, 0);

            // Shire has a single note and no connection, so the run refuses with an alert and the
            // state stays Normal.
            Device.Run(() => board.StartScatterNote());

            Assert.Equal("Unavailable: You need at least 2 connected notes to use the AI Text Generator.", Alert);
            Assert.Equal(NotebookState.Normal, board.CurrentState);
        }

        [Fact]
        public async Task ARunChainsConnectedNotesInOrderAndDoneSendsTheChainToTheGeneratorWhoseTextIsShared()
        {
            using var server = new TextGeneratorServer();
            // Set before LotR so the generator sends its request to the local server.
            Environment.SetEnvironmentVariable("SCATTERNOTE_TEXTGENERATOR_URL", server.Url);
            var (lotr, _, _) = await LotR();
            var board = Board(lotr, 4, 2);

            Device.Run(() => board.StartScatterNote());
            Tap(board, "Gandalf");
            Tap(board, "Bilbo");
            Assert.Equal(NotebookState.SelectFirst, board.CurrentState);
            // After Gandalf then Bilbo, Bilbo holds number 1 and the run waits in SelectFirst. The
            // Ring and "found" are offered next, while Frodo, Gandalf and "carries" cannot be
            // picked.
            Assert.Equal("Bilbo:Secondary1 Ring:Unselected Frodo:Unselectable Gandalf:Unselectable found:Secondary carries:Unselectable", Selections(board));
            Tap(board, "Ring");
            Tap(board, "Frodo");
            Assert.Equal(NotebookState.SelectThird, board.CurrentState);
            // After Ring and Frodo, the chain is Bilbo 1, Ring 2, Frodo 3 joined by "carries", and
            // the state is SelectThird.
            Assert.Equal("Bilbo:Unselectable1 Ring:Unselected2 Frodo:Secondary3 Gandalf:Unselectable found:Unselectable carries:Secondary", Selections(board));

            Device.Run(() => board.FinishScatterNote());
            // Waits up to ten seconds for the generator screen and for text that has reached the
            // second link.
            Assert.True(SpinWait.SpinUntil(() => Screen == "TextGeneratorActivity" && Text("textgenerator_text_textlayout").Contains("carries,"), 10000));
            Assert.Equal(NotebookState.Normal, board.CurrentState);
            // Finishing resets the board: state Normal and no sequence numbers left.
            Assert.All(board.Notes, x => Assert.Null(x.SequenceNumber));
            var paragraphs = Text("textgenerator_text_textlayout").Split("\n\n", StringSplitOptions.RemoveEmptyEntries);
            // Each paragraph is cut after its first comma, giving one opening per link in chain
            // order.
            Assert.Equal(new[] { "a hobbit of the Shire the One Ring found,", "the One Ring Bilbo's heir carries," }, paragraphs.Select(x => x.Substring(0, x.IndexOf(',') + 1)));

            Device.WaitIdle();
            Do("tap textgenerator_new_button");
            // The new button shares the generated text under a fixed title.
            Assert.Equal(("ScatterNote AI Written Text", Text("textgenerator_text_textlayout")), (Device.Shared.Single().Title, Device.Shared.Single().Text));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(3)]
        public async Task CancelEndsTheRunAndClearsIt(int taps)
        {
            var (lotr, _, _) = await LotR();
            var board = Board(lotr, 4, 2);
            Device.Run(() => board.StartScatterNote());
            // With 0 the run is cancelled untouched. With 3 it is cancelled after a full chain.
            foreach (var note in new[] { "Bilbo", "Ring", "Frodo" }.Take(taps))
                Tap(board, note);

            Device.Run(() => board.CancelScatterNote());

            Assert.Equal(NotebookState.Normal, board.CurrentState);
            // Cancelling clears every selection and number.
            Assert.Equal("Bilbo:Unselected Ring:Unselected Frodo:Unselected Gandalf:Unselected found:Unselected carries:Unselected", Selections(board));
        }

        [Fact]
        public async Task TheGeneratorAddsNoTextWhenTheServiceRefuses()
        {
            // a text service that answers with an error status, as on a rate limit
            var probe = new TcpListener(IPAddress.Loopback, 0);
            // Binding port 0 picks a free port. The probe stops again so the HttpListener can
            // claim that port.
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            using var service = new HttpListener { Prefixes = { url } };
            service.Start();
            // Only the first request is answered, with status 429 and a JSON body.
            _ = Task.Run(async () =>
            {
                var context = await service.GetContextAsync();
                context.Response.StatusCode = 429;
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes("{\"status\":\"Too many requests\"}"));
                context.Response.Close();
            });
            Environment.SetEnvironmentVariable("SCATTERNOTE_TEXTGENERATOR_URL", url);
            var (lotr, notes, connections) = await LotR();

            Open("TextGenerator", new TextGeneratorParameters(lotr.Id, new[] { new NoteSequenceItem { Note1 = notes[0], Note2 = notes[1], Connection = connections[0] } }));
            // Waits up to ten seconds for the request to finish before reading the text.
            Assert.True(SpinWait.SpinUntil(() => !((TextGeneratorActivity)Device.Current).ViewModel.IsBusy, 10000));
            Device.WaitIdle();

            // A refused request leaves the text empty.
            Assert.Equal("", Text("textgenerator_text_textlayout"));
        }

        [Fact]
        public async Task TheGeneratorRefusesAChainOfEmptyItems()
        {
            await LotR();
            // Default-constructed models give one link with nothing in it.
            var empty = new NoteSequenceItem { Note1 = new NoteModel(), Note2 = new NoteModel(), Connection = new ConnectionModel() };
            Open("TextGenerator", new TextGeneratorParameters("lotr", new[] { empty }));

            Assert.Equal("Error: Can't run the text generator with empty items.", Alert);
            Assert.Equal("", Text("textgenerator_text_textlayout"));
        }
    }
}
