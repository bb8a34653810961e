// The start of ScatterNote on the stand-in device: dotnet run --project example [data folder]
// (or SCATTERNOTE_DATA; default ./device-data). Prints the screen, then reads commands (see Host.Execute).
using System;
using Android.StandIn;

namespace ScatterNote.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var folder = Host.UseDataFolder(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SCATTERNOTE_DATA") ?? "device-data");
            Console.WriteLine($"[device] data folder {folder}");
            // the text-generation API's stand-in, where the app's setting points
            using var generator = new TextGenerator.TextGeneratorServer();
            Environment.SetEnvironmentVariable("SCATTERNOTE_TEXTGENERATOR_URL", generator.Url);
            Console.WriteLine($"[textgenerator] {generator.Url}");
            Host.Launch();
            Console.Write(Host.Screen());
            for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
            {
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line);
                try
                {
                    if (!Host.Execute(line))
                        return;
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is InvalidCastException || e is System.ComponentModel.Win32Exception)
                {
                    Console.WriteLine("error: " + e.Message);
                }
                Console.Write(Host.Screen());
            }
        }
    }
}
