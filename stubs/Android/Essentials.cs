// Stand-in for Xamarin.Essentials on the stand-in device: the main thread (the device's looper), the
// network state (a device setting can turn it off), the browser, the share sheet and the vibrator,
// which are recorded and printed, and the platform set-up calls (nothing to set up here).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.StandIn;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Looper.Invoke(action);
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
    }

    public static class Browser
    {
        internal static readonly List<Uri> Opened = new List<Uri>();

        /// <summary>
        /// Only records and prints the uri, ignoring launchMode; Xamarin.Essentials opens it in a
        /// browser.
        /// </summary>
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            lock (Opened)
                Opened.Add(uri);
            Console.WriteLine($"[browser] {uri}");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        internal static readonly List<ShareTextRequest> Requests = new List<ShareTextRequest>();

        public static Task RequestAsync(ShareTextRequest request)
        {
            lock (Requests)
                Requests.Add(request);
            Console.WriteLine($"[share] {request.Title}: {request.Text}");
            return Task.CompletedTask;
        }
    }

    public static class Vibration
    {
        /// <summary>
        /// Prints the duration; nothing vibrates, unlike Xamarin.Essentials.
        /// </summary>
        public static void Vibrate(TimeSpan duration) => Console.WriteLine($"[vibrate] {duration.TotalMilliseconds} ms");
    }

    public enum NetworkAccess
    {
        None = 1,
        Internet = 4,
    }

    public static class Connectivity
    {
        /// <summary>The stand-in device's network: set SCATTERNOTE_OFFLINE=1 (or this property) to take it away.</summary>
        public static NetworkAccess NetworkAccess { get; set; } =
            Environment.GetEnvironmentVariable("SCATTERNOTE_OFFLINE") == "1" ? NetworkAccess.None : NetworkAccess.Internet;
    }

    public static class Platform
    {
        public static Activity CurrentActivity => Activity.Top;

        public static void Init(Application application)
        {
        }

        public static void Init(Activity activity, Bundle bundle)
        {
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
