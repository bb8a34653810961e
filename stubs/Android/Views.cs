// Stand-in for Android.Views (Mono.Android): views as plain objects that keep the state the code sets, with
// INotifyPropertyChanged on the properties the code binds, so that ReactiveUI's bindings work both ways.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Widget;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Content = 16908290;
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
        string GetAttributeValue(string namespaceURI, string name);
    }
}

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
        Top = 48,
        Bottom = 80,
    }

    public enum SoftInput
    {
        StateAlwaysVisible = 5,
    }

    public class KeyEvent : Java.Lang.Object
    {
    }

    public class Window : Java.Lang.Object, IBinder
    {
        /// <summary>
        /// Only StateAlwaysVisible has an effect in this stub, marking the keyboard shown at once,
        /// whereas Android stores the mode in the window's attributes and applies it when the
        /// window takes focus.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode)
        {
            if (mode == SoftInput.StateAlwaysVisible)
                InputMethods.InputMethodManager.Shown = true;
        }
    }

    public class View : Java.Lang.Object, INotifyPropertyChanged
    {
        ViewStates visibility;
        bool enabled = true;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Click;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        /// <summary>Takes the view's android: attributes from the layout, as Android's View does.</summary>
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
            // Only id, visibility, enabled and contentDescription are read from the layout here,
            // while Android's View reads many more, such as padding and focusable.
            if (attrs?.GetAttributeValue(ResourceTable.AndroidNamespace, "id") is string id)
                Id = ResourceTable.Reference(id);
            if (attrs?.GetAttributeValue(ResourceTable.AndroidNamespace, "visibility") is string shown)
                visibility = Enum.Parse<ViewStates>(shown, true);
            enabled = attrs?.GetAttributeValue(ResourceTable.AndroidNamespace, "enabled") != "false";
            ContentDescription = ResourceTable.Text(attrs?.GetAttributeValue(ResourceTable.AndroidNamespace, "contentDescription"));
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The view was taken off the screen (removed from its parent).</summary>
        protected internal virtual void OnDetachedFromWindow()
        {
        }

        public Context Context { get; }
        public Resources Resources => Resources.Shared;
        public int Id { get; set; } = -1;
        public ViewGroup Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public string ContentDescription { get; set; }
        public float TranslationZ { get; set; }
        public bool Activated { get; set; }
        public ColorStateList BackgroundTintList { get; set; }
        internal Color? Background { get; private set; }
        /// <summary>Set on an activity's content root.</summary>
        internal Activity Host { get; set; }

        public ViewStates Visibility
        {
            get => visibility;
            set => Changed(ref visibility, value);
        }

        public bool Enabled
        {
            get => enabled;
            set => Changed(ref enabled, value);
        }

        /// <summary>Visible, with all its parents, in an activity's window.</summary>
        public bool IsShown => visibility == ViewStates.Visible && (Parent?.IsShown ?? Host != null);

        public IBinder WindowToken => Owner?.Window;

        /// <summary>The activity whose content holds the view.</summary>
        internal Activity Owner
        {
            get
            {
                var view = this;
                while (view.Parent != null)
                    view = view.Parent;
                return view.Host;
            }
        }

        internal virtual bool Focusable => false;

        public void SetBackgroundColor(Color color) => Background = color;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public bool RequestFocus()
        {
            // Visibility is not checked here, unlike Android, which gives no focus to a view that
            // is not visible.
            if (!Focusable || Owner == null)
                return false;
            Owner.CurrentFocus = this;
            return true;
        }

        public void ClearFocus()
        {
            if (Owner?.CurrentFocus == this)
                Owner.CurrentFocus = null;
        }

        public View FindViewById(int id) => Find(id);

        public T FindViewById<T>(int id) where T : View => Find(id) as T;

        internal virtual View Find(int id) => Id == id ? this : null;

        internal void Changed<T>(ref T field, T value, [CallerMemberName] string property = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int ChildCount => children.Count;

        /// <summary>
        /// A negative index throws here, while Android returns null for any index out of range.
        /// </summary>
        public View GetChildAt(int index) => index < children.Count ? children[index] : null;

        /// <summary>
        /// A child with no layout params keeps null here, unlike Android, which gives it the
        /// group's default params.
        /// </summary>
        public void AddView(View child) => AddView(child, child.LayoutParameters);

        public void AddView(View child, LayoutParams @params)
        {
            // Android throws IllegalStateException here rather than InvalidOperationException.
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent.");
            child.LayoutParameters = @params;
            child.Parent = this;
            children.Add(child);
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.Parent = null;
                view.OnDetachedFromWindow();
            }
        }

        public void RemoveAllViews()
        {
            // Unlike RemoveView, this never calls OnDetachedFromWindow, which Android does for
            // each attached child.
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

        internal override View Find(int id) => base.Find(id) ?? children.Select(child => child.Find(id)).FirstOrDefault(view => view != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Next = 5,
        Done = 6,
    }

    public enum HideSoftInputFlags
    {
        None = 0,
    }

    public class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new InputMethodManager();
        /// <summary>The soft keyboard is on screen.</summary>
        internal static bool Shown;

        public bool IsAcceptingText => Activity.Top?.CurrentFocus is EditText;

        /// <summary>
        /// The token and flags are ignored here, while Android acts only when the token is that of
        /// the focused window.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            var wasShown = Shown;
            Shown = false;
            return wasShown;
        }
    }
}
