/*
 * Side drawer overlay that slides a caller-supplied layout in from the left or right over a fading
 * background. The constructor builds the views and starts the opening transition against parent.
 * Tapping the background or calling CloseNavDrawer runs the same transitions in reverse, and once
 * they end the drawer removes itself from parent.
 */
using System;
using Android.Content;
using Android.Transitions;
using Android.Views;
using Android.Widget;

namespace MobileCore.Droid.Controls.NavigationDrawer
{
    public class NavDrawer : FrameLayout, Transition.ITransitionListener
    {
        protected View parent; 

        TransitionSet transitionSet;

        View popupBackground;
        protected View popupCard;

        public Action ClosePopupAction { get; set; }

        /// <summary>
        /// The drawer is not added to parent here; OnTransitionEnd later removes it from parent.
        /// </summary>
        public NavDrawer(bool leftDrawer, int layout, View parent, Context context, Android.Graphics.Color background) : base(context)
        {
            this.parent = parent;

            // Raises the drawer above sibling views with lower elevation.
            TranslationZ = 90;

            var popupWindow = LayoutInflater.From(Context).Inflate(leftDrawer ? Resource.Layout.NavDrawerLeft : Resource.Layout.NavDrawerRight, this, false);
            AddView(popupWindow);

            Id = Resource.Id.nav_drawer_root;

            var drawerView = popupWindow.FindViewById<FrameLayout>(Resource.Id.navdrawer_slider);
            drawerView.SetBackgroundColor(background);

            // The caller's layout is attached inside the slider, whose background was just set.
            LayoutInflater.From(Context).Inflate(layout, drawerView, true);

            popupCard = popupWindow.FindViewById(Resource.Id.navdrawer_window);
            popupCard.Visibility = ViewStates.Gone;
            var slide = new Slide(leftDrawer ? GravityFlags.Left : GravityFlags.Right);
            slide.SetDuration(250);
            slide.AddTarget(popupCard.Id);

            popupBackground = popupWindow.FindViewById(Resource.Id.navdrawer_background);
            popupBackground.Visibility = ViewStates.Gone;
            var fade = new Fade(FadingMode.In);
            fade.SetDuration(500);
            fade.AddTarget(popupBackground.Id);

            var root = parent as ViewGroup;
            transitionSet = new TransitionSet().AddTransition(slide).AddTransition(fade);
            // Both views start Gone and are made Visible after the delayed transition begins, so
            // the change animates: a 250 ms slide for the card and a 500 ms fade for the
            // background.
            TransitionManager.BeginDelayedTransition(root, transitionSet);
            popupCard.Visibility = ViewStates.Visible;
            popupBackground.Visibility = ViewStates.Visible;

            popupBackground.Click += CloseButton_Click;
        }

        protected void CloseButton_Click(object sender, EventArgs e)
        {
            CloseNavDrawer();
        }

        public void CloseNavDrawer()
        {
            var root = parent as ViewGroup;
            // The listener is added only on close, so the opening transition does not trigger
            // removal.
            transitionSet.AddListener(this);
            TransitionManager.BeginDelayedTransition(root, transitionSet);
            popupCard.Visibility = ViewStates.Gone;
            popupBackground.Visibility = ViewStates.Gone;

            // Runs right away, before the closing animation finishes and the view is removed.
            ClosePopupAction?.Invoke();
        }

        public void OnTransitionCancel(Transition transition)
        {
        }

        public void OnTransitionEnd(Transition transition)
        {
            (parent as ViewGroup).RemoveView(this);
        }

        public void OnTransitionPause(Transition transition)
        {
        }

        public void OnTransitionResume(Transition transition)
        {
        }

        public void OnTransitionStart(Transition transition)
        {
        }
    }
}
