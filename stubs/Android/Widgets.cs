// Stand-in for Android.Widget and Android.Text (Mono.Android): the widgets as plain views that keep their
// text and images; toasts are recorded and printed.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.StandIn;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
    }
}

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TextView : View
    {
        string text = "";
        IOnEditorActionListener editorActionListener;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            text = ResourceTable.Text(attrs?.GetAttributeValue(ResourceTable.AndroidNamespace, "text")) ?? "";
            if (attrs?.GetAttributeValue(ResourceTable.AndroidNamespace, "imeOptions") is string action)
                ImeOptions = Enum.Parse<ImeAction>(action.Replace("action", ""), true);
        }

        public string Text
        {
            get => text;
            set => Changed(ref text, value ?? "");
        }

        public ImeAction ImeOptions { get; set; }

        /// <summary>
        /// Does nothing, unlike Android, which redraws the text in this colour.
        /// </summary>
        public void SetTextColor(Color color) { }

        public void SetTextColor(ColorStateList colors) { }

        public void SetRawInputType(InputTypes type) { }

        public void SetOnEditorActionListener(IOnEditorActionListener listener) => editorActionListener = listener;

        /// <summary>The keyboard's action key was pressed: the listener decides, else Done closes the keyboard.</summary>
        public void OnEditorAction(ImeAction actionCode)
        {
            // Only Done is acted on, unlike Android's TextView, which for Next also moves focus to
            // the following field when the listener does not take the action.
            if (editorActionListener?.OnEditorAction(this, actionCode, null) != true && actionCode == ImeAction.Done)
                InputMethodManager.Instance.HideSoftInputFromWindow(WindowToken, HideSoftInputFlags.None);
        }

        public interface IOnEditorActionListener
        {
            bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override bool Focusable => true;

        /// <summary>
        /// Does nothing, unlike Android, which moves the cursor to this index.
        /// </summary>
        public void SetSelection(int index) { }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal int Image { get; private set; }

        public void SetImageResource(int resId) => Image = resId;

        public void SetColorFilter(Color color) { }
    }

    public enum ToastLength
    {
        Short = 0,
    }

    public class Toast : Java.Lang.Object
    {
        internal static readonly List<string> Shown = new List<string>();
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show()
        {
            // Recorded and printed only, unlike Android, which puts the toast on screen for its
            // duration.
            lock (Shown)
                Shown.Add(text);
            Console.WriteLine("[toast] " + text);
        }
    }
}
