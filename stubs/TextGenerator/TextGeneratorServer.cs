// Stand-in for the AI text-generation API (api.deepai.org's text-generator, a server that cannot be had
// here): a local HTTP server on 127.0.0.1 that reads the multipart `text` field and answers
// {"id": ..., "output": ...} with text it writes from that seed by a word chain built from the seed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace TextGenerator
{
    public class TextGeneratorServer : IDisposable
    {
        static readonly string[] Joiners = { "and", "so", "while", "because", "then", "as" };
        readonly HttpListener listener = new HttpListener();
        readonly Random random = new Random();

        public string Url { get; }

        public TextGeneratorServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The public service is reached over HTTPS at a fixed host and answers whatever the
            // request holds; this one listens on a free loopback port, found by binding a
            // TcpListener to port 0 and releasing it, and reads only the multipart text field.
            Url = $"http://127.0.0.1:{port}/api/text-generator";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
                var seed = TextField(context.Request.ContentType, await reader.ReadToEndAsync());
                var reply = seed == null
                    ? JsonConvert.SerializeObject(new { err = "text is required" })
                    : JsonConvert.SerializeObject(new { id = Guid.NewGuid().ToString(), output = Write(seed) });
                context.Response.StatusCode = seed == null ? 400 : 200;
                context.Response.ContentType = "application/json";
                var bytes = Encoding.UTF8.GetBytes(reply);
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        static string TextField(string contentType, string body)
        {
            var boundary = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
            if (boundary == "")
                return null;
            return body.Split("--" + boundary)
                .Where(part => Regex.IsMatch(part, "name=\"?text\"?[;\r\n]"))
                .Select(part => part.Substring(part.IndexOf("\r\n\r\n") + 4).TrimEnd('\r', '\n'))
                .FirstOrDefault();
        }

        /// <summary>Continues the seed by walking the chain of its own words, joined where the chain ends.</summary>
        string Write(string seed)
        {
            var words = Regex.Matches(seed, @"[\w'-]+").Select(m => m.Value).ToList();
            if (words.Count == 0)
                return seed;
            var next = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i + 1 < words.Count; i++)
            {
                if (!next.TryGetValue(words[i], out var list))
                    next[words[i]] = list = new List<string>();
                list.Add(words[i + 1]);
            }
            var text = new StringBuilder(seed.TrimEnd('.', ' ') + ",");
            var word = words[random.Next(words.Count)];
            for (var count = 0; count < 24; count++)
            {
                text.Append(' ').Append(word.ToLowerInvariant());
                word = next.TryGetValue(word, out var followers) && random.Next(4) > 0
                    ? followers[random.Next(followers.Count)]
                    : Joiners[random.Next(Joiners.Length)] + " " + words[random.Next(words.Count)];
            }
            return text.Append('.').ToString();
        }

        public void Dispose() => listener.Close();
    }
}
