// Stand-in for Android.App (Mono.Android): the application, activities on the device's back stack with
// their lifecycle run on the main thread, and alert dialogs (recorded and printed for the host).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Application : Context, IComponentCallbacks2
    {
        internal static Application Current;
        internal readonly List<IActivityLifecycleCallbacks> Lifecycle = new List<IActivityLifecycleCallbacks>();
        readonly List<IComponentCallbacks2> components = new List<IComponentCallbacks2>();

        public Application()
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }

        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Lifecycle.Add(callback);

        public void RegisterComponentCallbacks(IComponentCallbacks2 callback) => components.Add(callback);

        /// <summary>No activity is left on screen: the app's UI is hidden.</summary>
        internal void UiHidden()
        {
            // Only callbacks added through RegisterComponentCallbacks hear this, and only once the
            // back stack is empty. Android also calls the Application's own OnTrimMemory and the
            // activities', whenever the app's UI leaves the screen.
            foreach (var callback in components.ToList())
                callback.OnTrimMemory(TrimMemory.UiHidden);
        }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    public class Activity : Context
    {
        /// <summary>The device's back stack, the top (current) activity last.</summary>
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal enum State { Created, Started, Resumed, Paused, Stopped, Destroyed }
        internal State state;
        bool noHistory;
        Activity resultTo;
        int requestCode = -1;
        Result resultCode = Result.Canceled;
        Intent resultData;
        readonly FrameLayout content;

        public Activity()
        {
            content = new FrameLayout(this) { Id = Android.Resource.Id.Content, Host = this };
            Window = new Window();
        }

        internal static Activity Top => Stack.LastOrDefault();

        public Context BaseContext { get; } = new Context();
        public Window Window { get; }
        public Intent Intent { get; private set; }
        public View CurrentFocus { get; internal set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState) => OnCreate(savedInstanceState);

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed() => Finish();

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public void SetContentView(int layoutResID)
        {
            content.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResID, content, true);
        }

        public View FindViewById(int id) => content.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        public void RunOnUiThread(Action action) => Looper.Invoke(action);

        public void StartActivityForResult(Intent intent, int requestCode) => Start(intent, this, requestCode);

        public void SetResult(Result resultCode, Intent data = null)
        {
            this.resultCode = resultCode;
            resultData = data;
        }

        /// <summary>Closes the activity after the current work of the main thread, from any thread.</summary>
        public void Finish() => Looper.Post(() => Close(this, true));

        internal static void Start(Intent intent, Activity from, int requestCode) => Looper.Post(() =>
        {
            var top = Top;
            var activity = (Activity)Activator.CreateInstance(intent.ActivityType);
            activity.Intent = intent;
            activity.resultTo = from;
            activity.requestCode = requestCode;
            activity.noHistory = intent.ActivityType.GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;
            // ClearTask empties the one back stack whether NewTask is set or not, and NewTask is
            // otherwise ignored. Android honours ClearTask only together with NewTask, and may
            // place the activity in a task of its own.
            var leaving = intent.Flags.HasFlag(ActivityFlags.ClearTask) ? Stack.ToList() : Stack.Where(a => a.noHistory).ToList();
            top?.Pause();
            InputMethodManager.Shown = false; // the keyboard goes with the window that had the focus
            Stack.Add(activity);
            activity.state = State.Created;
            void Started()
            {
                if (activity.state == State.Destroyed)
                    return;
                activity.Lifecycle(c => c.OnActivityCreated(activity, null));
                activity.Resume();
                top?.Stop();
                foreach (var old in leaving)
                    Close(old, false);
            }
            if (activity is ILoopActivity)
            {
                GameThread.Create(activity, Started);
                return;
            }
            activity.Create();
            Started();
        });

        internal void Create() => OnCreate(null);

        /// <summary>Takes the activity off the stack (pause, stop, destroy); the one below resumes if it was on top.</summary>
        internal static void Close(Activity activity, bool resumeBelow)
        {
            if (activity == Top)
                InputMethodManager.Shown = false;
            if (!Stack.Remove(activity))
                return;
            activity.Pause();
            var below = Top;
            if (activity.requestCode >= 0 && Stack.Contains(activity.resultTo))
                activity.resultTo.OnActivityResult(activity.requestCode, activity.resultCode, activity.resultData);
            if (resumeBelow)
                below?.Resume();
            activity.Stop();
            activity.OnDestroy();
            activity.state = State.Destroyed;
            activity.Lifecycle(c => c.OnActivityDestroyed(activity));
            if (Stack.Count == 0)
                Application.Current?.UiHidden();
        }

        void Resume()
        {
            // A stopped activity goes straight to OnStart again. Android calls OnRestart first,
            // and this stub has no OnRestart.
            if (state == State.Created || state == State.Stopped)
            {
                OnStart();
                Lifecycle(c => c.OnActivityStarted(this));
            }
            if (state == State.Resumed)
                return;
            OnResume();
            state = State.Resumed;
            Lifecycle(c => c.OnActivityResumed(this));
        }

        void Pause()
        {
            if (state != State.Resumed)
                return;
            OnPause();
            state = State.Paused;
            Lifecycle(c => c.OnActivityPaused(this));
        }

        void Stop()
        {
            if (state != State.Paused && state != State.Created)
                return;
            OnStop();
            state = State.Stopped;
            Lifecycle(c => c.OnActivityStopped(this));
        }

        void Lifecycle(Action<Application.IActivityLifecycleCallbacks> call)
        {
            foreach (var callback in Application.Current?.Lifecycle.ToList() ?? new List<Application.IActivityLifecycleCallbacks>())
                call(callback);
        }
    }

    public class AlertDialog : Java.Lang.Object
    {
        /// <summary>The dialogs on screen, the top one last.</summary>
        internal static readonly List<AlertDialog> Open = new List<AlertDialog>();
        readonly List<(string text, EventHandler<DialogClickEventArgs> handler)> buttons = new List<(string, EventHandler<DialogClickEventArgs>)>();

        public string Title { get; private set; }
        public string Message { get; private set; }

        /// <summary>
        /// Showing only records the dialog in Open and prints it to the console. Android draws it
        /// on screen.
        /// </summary>
        public void Show()
        {
            lock (Open)
                Open.Add(this);
            Console.WriteLine($"[alert] {this}");
        }

        /// <summary>The dialog as the host prints it: title, message and buttons.</summary>
        public override string ToString() => $"{Title}: {Message} [{string.Join("] [", buttons.Select(b => b.text))}]";

        public void Dismiss()
        {
            lock (Open)
                Open.Remove(this);
        }

        internal void Press(string text)
        {
            var button = buttons.First(b => b.text == text);
            Dismiss();
            button.handler?.Invoke(this, new DialogClickEventArgs());
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            /// <summary>
            /// Positive and negative buttons share one list in the order they are set, so each call
            /// adds a button. Android keeps one button of each kind, and a second call replaces it.
            /// </summary>
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons.Add((text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons.Add((text, handler));
                return this;
            }

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }
}
