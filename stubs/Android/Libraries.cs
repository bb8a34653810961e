// Stand-ins for the Android UI libraries AndroidHUD (the busy spinner, recorded), AppIntro (the slide
// screen: its skip/next/done buttons are views the host can tap) and Supercharge ShimmerLayout.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace AndroidHUD
{
    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        /// <summary>The spinner is on screen.</summary>
        internal bool Showing { get; private set; }

        public void Show(Context context, string status = null) => Showing = true;

        public void Dismiss(Context context = null) => Showing = false;
    }
}

namespace Supercharge
{
    public class ShimmerLayout : FrameLayout
    {
        public ShimmerLayout(Context context) : base(context) { }
        public ShimmerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ShimmerLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ShimmerLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Does nothing, unlike the library, which runs the shimmer animation over the layout's
        /// children.
        /// </summary>
        public void StartShimmerAnimation() { }

        public void StopShimmerAnimation() { }
    }
}

namespace AppIntro
{
    public class AppIntro : Activity
    {
        readonly List<Fragment> slides = new List<Fragment>();
        int current;
        FrameLayout pager;
        Button next, done;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var root = (FrameLayout)FindViewById(Android.Resource.Id.Content);
            root.AddView(pager = new FrameLayout(this));
            root.AddView(NewButton("skip", (s, e) => OnSkipPressed()));
            root.AddView(next = NewButton("next", (s, e) => ShowSlide(current + 1)));
            root.AddView(done = NewButton("done", (s, e) => OnDonePressed()));
        }

        Button NewButton(string name, EventHandler click)
        {
            var button = new Button(this, null) { Text = name, ContentDescription = name };
            button.Click += click;
            return button;
        }

        public void AddSlide(Fragment fragment)
        {
            // The slide's OnCreate and OnCreateView are called here directly, unlike AppIntro,
            // which hands its slides to a ViewPager and the fragment manager.
            fragment.OnCreate(null);
            slides.Add(fragment);
            ShowSlide(current);
        }

        void ShowSlide(int index)
        {
            current = index;
            pager.RemoveAllViews();
            if (slides[index].OnCreateView(LayoutInflater.From(this), pager, null) is View slide)
                pager.AddView(slide);
            next.Visibility = index < slides.Count - 1 ? ViewStates.Visible : ViewStates.Gone;
            done.Visibility = index < slides.Count - 1 ? ViewStates.Gone : ViewStates.Visible;
        }

        public virtual void OnSkipPressed()
        {
        }

        public virtual void OnDonePressed()
        {
        }
    }
}
