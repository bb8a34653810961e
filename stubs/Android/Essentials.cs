// Stand-in for Xamarin.Essentials on the stand-in device: the main thread, the network state (a device
// setting can turn it off), and the browser and share sheet, which are recorded and printed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => action();
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External,
    }

    public static class Browser
    {
        public static List<Uri> Opened { get; } = new List<Uri>();

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            lock (Opened)
                Opened.Add(uri);
            Console.WriteLine($"[browser] {uri}");
            return Task.CompletedTask;
        }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet,
    }

    public static class Connectivity
    {
        /// <summary>The stand-in device's network: set SCATTERNOTE_OFFLINE=1 (or this property) to take it away.</summary>
        public static NetworkAccess NetworkAccess { get; set; } =
            Environment.GetEnvironmentVariable("SCATTERNOTE_OFFLINE") == "1" ? NetworkAccess.None : NetworkAccess.Internet;
    }
}
