// Stand-in for Android.Content (Mono.Android): contexts, intents and the enums the code names. A context
// reaches the device's resources, services and activity stack.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";

        public Context()
        {
        }

        public Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual Context ApplicationContext => Application.Current;

        public Resources Resources => Resources.Shared;

        public string PackageName => Application.Current?.GetType().Assembly.GetName().Name;

        /// <summary>
        /// Only the layout inflater and input method services exist here, and any other name gives
        /// null. Android returns its other system services too.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) =>
            name == LayoutInflaterService ? LayoutInflater.From(this) : name == InputMethodService ? InputMethodManager.Instance : null;

        public string GetString(int resId) => ResourceTable.Value(resId);

        public Color GetColor(int id) => ResourceTable.Color(ResourceTable.Value(id));

        public ColorStateList GetColorStateList(int id) => ColorStateList.ValueOf(GetColor(id));

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) =>
            new TypedArray(attrs.Select(attr => (set as XmlAttributes)?.Custom(ResourceTable.Name(attr))).ToArray());

        /// <summary>Starts the activity after the current work of the main thread, from any thread.</summary>
        public virtual void StartActivity(Intent intent) => Activity.Start(intent, null, -1);
    }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent()
        {
        }

        public Intent(Context packageContext, Type type)
        {
            ActivityType = type;
        }

        internal Type ActivityType { get; }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value : null;

        internal ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        NewTask = 0x10000000,
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    public enum TrimMemory
    {
        UiHidden = 20,
    }

    public interface IComponentCallbacks2
    {
        void OnTrimMemory([GeneratedEnum] TrimMemory level);
    }
}

namespace Android.Content.PM
{
    /// <summary>
    /// Empty in this stub, unlike Android's Permission, which has Granted and Denied.
    /// </summary>
    public enum Permission
    {
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }
}
