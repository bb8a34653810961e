// The host: what Android does for ScatterNote on the stand-in device - the data folder, ReactiveUI's main-thread
// scheduler, the app's launch - and the user's commands. The example and the tests start the app through it.
using System;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.StandIn;
using Android.Widget;
using ReactiveUI;
using ScatterNote.Droid.Activities;

namespace ScatterNote.Example
{
    public static class Host
    {
        /// <summary>Makes the folder the device's data folder (HOME; .NET's Personal folder is HOME/Documents
        /// and is found only where it exists).</summary>
        public static string UseDataFolder(string folder)
        {
            folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Path.Combine(folder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", folder);
            return folder;
        }

        /// <summary>As ReactiveUI's Android platform does: main-thread work runs on the device's main thread, at once
        /// when already there, posted otherwise.</summary>
        public static void UseMainThreadScheduler() =>
            RxApp.MainThreadScheduler = new SynchronizationContextScheduler(Device.Run(() => SynchronizationContext.Current), false);

        /// <summary>Launches the app as the device does: its Application class (the manifest's, from the [Application]
        /// attribute), OnCreate, then the launcher activity; returns when the device is idle.</summary>
        public static Application Launch()
        {
            UseMainThreadScheduler();
            var app = Device.Launch(typeof(SplashActivity).Assembly.GetTypes()
                .Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null));
            // the splash screen routes from a thread-pool task, which the device's idle wait does not see
            SpinWait.SpinUntil(() => !(Device.Current is SplashActivity), 10000);
            Device.WaitIdle();
            return app;
        }

        /// <summary>Does one command of the user: tap VIEW [N], type VIEW TEXT, ime VIEW, alert BUTTON, back, screen,
        /// offline on|off; false for quit. VIEW is an id name, content description or text; N counts matches from 1.</summary>
        public static bool Execute(string command)
        {
            var words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words.FirstOrDefault())
            {
                case null:
                case "screen":
                    return true;
                case "quit":
                    return false;
                case "tap":
                    var space = rest.LastIndexOf(' ');
                    var n = space > 0 && int.TryParse(rest.Substring(space + 1), out var number) ? number : 0;
                    Device.Tap(Find(n > 0 ? rest.Substring(0, space) : rest, Math.Max(n, 1)));
                    return true;
                case "type":
                    var parts = rest.Split(' ', 2);
                    Device.Type((EditText)Find(parts[0]), parts.Length > 1 ? parts[1] : "");
                    return true;
                case "ime":
                    Device.PressImeAction((TextView)Find(rest));
                    return true;
                case "alert":
                    Device.PressAlert(rest);
                    return true;
                case "back":
                    Device.Back();
                    return true;
                case "offline":
                    Device.Offline = rest == "on";
                    return true;
                default:
                    throw new ArgumentException($"unknown command: {command}");
            }
        }

        static Android.Views.View Find(string name, int n = 1) =>
            Device.Find(name, n - 1) ?? throw new ArgumentException($"no view '{name}'{(n > 1 ? $" #{n}" : "")} on the screen");
    }
}
