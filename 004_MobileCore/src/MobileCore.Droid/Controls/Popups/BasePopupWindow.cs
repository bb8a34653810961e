/*
 * Base for popups that slide up from the bottom over an activity. The constructor inflates the
 * PopUpWindow layout, adds itself to the activity's content frame, optionally inflates a subclass
 * layout into the subwindow slot and starts the opening slide and fade. CloseWindow, which the
 * close button also triggers, reverses the transitions. The transition listener then removes the
 * popup from the content frame when they end.
 */
using System;
using Android.App;
using Android.Content;
using Android.Transitions;
using Android.Views;
using Android.Widget;

namespace MobileCore.Droid.Controls.Popups
{
    public abstract class BasePopupWindow : FrameLayout, Transition.ITransitionListener
    {
        TransitionSet transitionSet;
        View popupBackground;
        View popupCard;
        TextView title;

        protected Activity Activity { get; set; }

        /// <summary>
        /// Write-only; it uses the title view looked up near the end of the constructor, so it
        /// works only after construction.
        /// </summary>
        public string Title { set { title.Text = value; } }

        /// <summary>
        /// subWindowId is a layout resource id, or 0 for no extra content.
        /// </summary>
        public BasePopupWindow(Activity activity, int subWindowId) : base(activity.BaseContext)
        {
            this.Activity = activity;

            var root = (FrameLayout)activity.FindViewById(Android.Resource.Id.Content);

            View popupWindow = LayoutInflater.From(activity.BaseContext).Inflate(Resource.Layout.PopUpWindow, this, false);
            AddView(popupWindow);

            // Added to the content frame before the transition starts, so the delayed transition
            // on root sees the visibility change.
            root.AddView(this);

            if (subWindowId != 0)
            {
                FrameLayout subWindowRoot = FindViewById<FrameLayout>(Resource.Id.popup_subwindow);
                View subWindowView = LayoutInflater.From(activity.BaseContext).Inflate(subWindowId, this, false);
                // Match-parent params make the subclass layout fill the subwindow slot.
                ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                subWindowRoot.AddView(subWindowView, layoutParams);
            }

            popupCard = popupWindow.FindViewById(Resource.Id.popup_card);
            popupCard.Visibility = ViewStates.Gone;
            var slide = new Slide(GravityFlags.Bottom);
            slide.SetDuration(250);
            // Targets are set by resource id: the card slides up from the bottom in 250 ms while
            // the background fades over 500 ms.
            slide.AddTarget(Resource.Id.popup_card);

            popupBackground = popupWindow.FindViewById(Resource.Id.popup_background);
            popupBackground.Visibility = ViewStates.Gone;
            var fade = new Fade(FadingMode.In);
            fade.SetDuration(500);
            fade.AddTarget(Resource.Id.popup_background);
            popupBackground.Click += PopupBackground_Click;

            transitionSet = new TransitionSet().AddTransition(slide).AddTransition(fade);
            TransitionManager.BeginDelayedTransition(root, transitionSet);
            popupCard.Visibility = ViewStates.Visible;
            // Both views were set Gone before the transition began; making them Visible now is
            // what animates.
            popupBackground.Visibility = ViewStates.Visible;

            //title

            title = popupWindow.FindViewById<TextView>(Resource.Id.popup_title);

            popupWindow.FindViewById(Resource.Id.popup_closebutton).Click += CloseButton_Click;
        }

        private void PopupBackground_Click(object sender, EventArgs e)
        {
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            CloseWindow();
        }

        public void CloseWindow()
        {
            // Listening starts only on close, so the opening transition never removes the popup.
            transitionSet.AddListener(this);
            TransitionManager.BeginDelayedTransition((FrameLayout)Activity.FindViewById(Android.Resource.Id.Content), transitionSet);
            popupCard.Visibility = ViewStates.Gone;
            popupBackground.Visibility = ViewStates.Gone;
        }

        public void OnTransitionCancel(Transition transition)
        {
        }

        public void OnTransitionEnd(Transition transition)
        {
            ((FrameLayout)Activity.FindViewById(Android.Resource.Id.Content)).RemoveView(this);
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
