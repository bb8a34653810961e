// The stand-in device's controls (not part of Android): what the host - the example and the tests - uses to
// start an app, act as finger and keyboard on the main thread, wait until the device is idle, and read the
// screen and what the app showed (alerts, toasts, browser, share sheet).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidHUD;
using Google.Android.Material.TextField;
using Xamarin.Essentials;

namespace Android.StandIn
{
    public static class Device
    {
        /// <summary>Exceptions nothing caught on the main thread (an app crash on Android).</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();

        public static Activity Current => Run(() => Activity.Top);
        public static IReadOnlyList<Activity> Activities => Run(() => Activity.Stack.ToList());
        public static IReadOnlyList<AlertDialog> Alerts => Run(() => AlertDialog.Open.ToList());
        public static IReadOnlyList<string> Toasts => Toast.Shown;
        public static IReadOnlyList<Uri> Browsed => Browser.Opened;
        public static IReadOnlyList<ShareTextRequest> Shared => Share.Requests;

        public static bool Offline
        {
            get => Connectivity.NetworkAccess != NetworkAccess.Internet;
            set => Connectivity.NetworkAccess = value ? NetworkAccess.None : NetworkAccess.Internet;
        }

        /// <summary>Starts an app: its Application (made through its (IntPtr, JniHandleOwnership) constructor),
        /// OnCreate, then the MainLauncher activity of its assembly; waits until the device is idle.</summary>
        public static void Launch(Type applicationType)
        {
            Run(() =>
            {
                var app = (Application)Activator.CreateInstance(applicationType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
                Application.Current = app;
                app.OnCreate();
                app.StartActivity(new Intent(app, applicationType.Assembly.GetTypes()
                    .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));
            });
            WaitIdle();
        }

        public static void Run(Action action) => Looper.Run(action);

        public static T Run<T>(Func<T> function)
        {
            var result = default(T);
            Looper.Run(() => result = function());
            return result;
        }

        /// <summary>Waits until the main thread has nothing queued or running and nothing was posted for a tenth of a
        /// second (ten seconds at most).</summary>
        public static void WaitIdle() => Looper.WaitIdle();

        /// <summary>A shown view of the current screen by its id name, content description or text; the index-th
        /// where several match.</summary>
        public static View Find(string name, int index = 0) => Run(() => Views(Activity.Top?.FindViewById(Android.Resource.Id.Content))
            .Where(v => v.IsShown && (ResourceTable.Name(v.Id) == name || v.ContentDescription == name || (v as TextView)?.Text == name))
            .ElementAtOrDefault(index));

        /// <summary>Taps the view; as a touch on Android, it goes up to the first parent that takes clicks.</summary>
        public static void Tap(View view) => Act(() =>
        {
            Usable(view);
            for (var target = view; target != null && !target.PerformClick(); target = target.Parent)
            {
            }
        });

        /// <summary>Taps the text field (focus, keyboard) and types its new text.</summary>
        public static void Type(EditText view, string text) => Act(() =>
        {
            Usable(view);
            view.RequestFocus();
            InputMethodManager.Shown = true;
            view.Text = text;
        });

        /// <summary>Presses the keyboard's action key (the field's ImeOptions) on the text field.</summary>
        public static void PressImeAction(TextView view) => Act(() => view.OnEditorAction(view.ImeOptions));

        /// <summary>Presses a button of the top alert.</summary>
        public static void PressAlert(string button) => Act(() => AlertDialog.Open.Last().Press(button));

        public static void Back() => Act(() => Activity.Top?.OnBackPressed());

        static void Act(Action action)
        {
            Run(action);
            WaitIdle();
        }

        /// <summary>A finger can reach the view: it is shown and enabled.</summary>
        static void Usable(View view)
        {
            if (!view.IsShown || !view.Enabled)
                throw new InvalidOperationException($"{Describe(view)} is not shown or not enabled.");
        }

        /// <summary>The screen as text: the current activity, its shown views (those with an id or text; images by
        /// drawable name, card and background colours) and what stands over them.</summary>
        public static string Describe() => Run(() =>
        {
            var screen = new StringBuilder($"screen: {Activity.Top?.GetType().Name ?? "(none)"}\n");
            Describe(Activity.Top?.FindViewById(Android.Resource.Id.Content), 1, screen);
            foreach (var alert in AlertDialog.Open)
                screen.Append($"alert: {alert}\n");
            if (AndHUD.Shared.Showing)
                screen.Append("busy\n");
            if (InputMethodManager.Shown)
                screen.Append("keyboard\n");
            return screen.ToString();
        });

        static void Describe(View view, int depth, StringBuilder screen)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            var line = Describe(view);
            if (line != view.GetType().Name)
                screen.Append(' ', depth++ * 2).Append(line).Append('\n');
            if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    Describe(group.GetChildAt(i), depth, screen);
        }

        static string Describe(View view)
        {
            var line = new StringBuilder(view.GetType().Name);
            if (ResourceTable.Name(view.Id) is string id)
                line.Append(" #").Append(id);
            if (view is TextView text && text.Text != "")
                line.Append($" \"{text.Text}\"");
            if (view is ImageView image && image.Image != 0 && ResourceTable.Name(image.Image) is string drawable)
                line.Append($" [{drawable}]");
            if ((view is AndroidX.CardView.Widget.CardView card ? new Android.Graphics.Color(card.CardBackgroundColor.DefaultColor) : view.Background) is Android.Graphics.Color color)
                line.Append($" color {color}");
            if (view is TextInputLayout layout && !string.IsNullOrEmpty(layout.Error))
                line.Append($" error \"{layout.Error}\"");
            if (view.ContentDescription != null && !(view is TextView t && t.Text == view.ContentDescription))
                line.Append($" ({view.ContentDescription})");
            if (!view.Enabled)
                line.Append(" disabled");
            return line.ToString();
        }

        /// <summary>The view and all views under it.</summary>
        static IEnumerable<View> Views(View view)
        {
            if (view == null)
                yield break;
            yield return view;
            if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    foreach (var child in Views(group.GetChildAt(i)))
                        yield return child;
        }

        /// <summary>Closes every activity and forgets what was recorded, for the next test.</summary>
        public static void Reset()
        {
            Run(() =>
            {
                foreach (var activity in Activity.Stack.AsEnumerable().Reverse().ToList())
                    Activity.Close(activity, false);
                AlertDialog.Open.Clear();
            });
            WaitIdle();
            Toast.Shown.Clear();
            Browser.Opened.Clear();
            Share.Requests.Clear();
            Errors.Clear();
            InputMethodManager.Shown = false;
            AndHUD.Shared.Dismiss();
        }

        internal static void Crashed(Exception exception)
        {
            lock (Errors)
                Errors.Add(exception);
            Console.Error.WriteLine("[crash] " + exception);
        }
    }
}
