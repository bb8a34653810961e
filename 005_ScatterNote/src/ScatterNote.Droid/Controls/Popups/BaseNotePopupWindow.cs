/*
 * Builds the shared create/edit form used by the note and connection popups. It inflates one
 * layout, finds its views, and keeps the working color in a ColorShim that starts from the edited
 * item's color. Tapping the color button opens a ColorPopupWindow over that same shim, and a
 * subscription repaints the preview card whenever the shim's Color changes. Subclasses supply the
 * add and update view models and must call SetupBusyHandler only after assigning them; busy state
 * from either model then disables the form and starts the shimmer.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Google.Android.Material.TextField;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Core.ViewModels;
using MobileCore.Data;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Controls.Popups;
using MobileCore.Droid.Converters;
using ReactiveUI;
using ScatterNote.Data.Interfaces;
using ScatterNote.Data.ReactiveModels;

namespace ScatterNote.Droid.Controls.Popups
{
    /// <summary>
    /// T is the reactive model being created or edited. The popup is also the editor-action
    /// listener for the detail field.
    /// </summary>
    public abstract class BaseNotePopupWindow<T> : BasePopupWindow, TextView.IOnEditorActionListener
        where T : BaseReactiveModel
    {
        protected EditText createnote_title_edittext;
        protected TextInputLayout createnote_detail_textlayout;
        protected EditText createnote_detail_textview;
        protected Button createnote_create_button;
        protected FrameLayout createnote_selectcolor_button;
        protected MCCardView createnote_color_cardview;
        protected TextView createnote_color_label;
        protected TextView createnote_subtitle_label;
        protected ColorShim ColorShim;
        protected MCShimmerLayout popup_shimmer;

        /// <summary>
        /// Subclasses assign these in their own constructors, after this base constructor has run.
        /// Either one may be null, and both SetupBusyHandler and the subclasses' apply handlers
        /// check for that.
        /// </summary>
        protected abstract IAddViewModel<T> AddViewModel { get; set; }
        protected abstract IUpdateViewModel<T> UpdateViewModel { get; set; }

        protected IMainThreadService mainThread => DependencyContainer.Get<IMainThreadService>();
        protected ISubscriptionService subscriptionService => DependencyContainer.Get<ISubscriptionService>();
        IKeyboardHandler KeyboardHandler { get; set; }

        public BaseNotePopupWindow(IColorable colorable, Activity activity, IKeyboardHandler keyboardHandler)
            : base(activity, Resource.Layout.popup_createnote)
        {
            Id = Resource.Id.createnote_popup;

            KeyboardHandler = keyboardHandler;

            createnote_title_edittext = FindViewById<EditText>(Resource.Id.createnote_titlebar_edittext);
            createnote_create_button = FindViewById<Button>(Resource.Id.createnote_create_button);

            // The shim keeps the working color apart from the model. A color picked in the color
            // popup reaches the model only when a subclass copies ColorShim.Color on apply.
            ColorShim = new ColorShim()
            {
                Color = colorable.Color
            };

            createnote_color_cardview = FindViewById<MCCardView>(Resource.Id.createnote_color_cardview);

            createnote_color_cardview.CardColor = ConverterHelper.Convert(colorable.Color, new StringToColorConverter());

            // Repaints the preview card each time ReactiveUI sees the shim's Color change,
            // including changes made through the color popup.
            this.WhenAnyValue(x => x.ColorShim.Color).Subscribe(x =>
            {
                createnote_color_cardview.CardColor = ConverterHelper.Convert(ColorShim.Color, new StringToColorConverter());
            });

            createnote_selectcolor_button = FindViewById<FrameLayout>(Resource.Id.createnote_selectcolor_button);
            createnote_selectcolor_button.Click += Createnote_selectcolor_button_Click;

            createnote_color_label = FindViewById<TextView>(Resource.Id.createnote_color_label);
            createnote_subtitle_label = FindViewById<TextView>(Resource.Id.createnote_subtitle_label);
            popup_shimmer = FindViewById<MobileCore.Droid.Controls.MCShimmerLayout>(Resource.Id.popup_shimmer);

            createnote_detail_textlayout = FindViewById<TextInputLayout>(Resource.Id.createnote_detail_textlayout);
            createnote_detail_textview = FindViewById<EditText>(Resource.Id.createnote_detail_textview);
            // The detail field reports the Done action, which OnEditorAction uses to drop focus.
            createnote_detail_textview.ImeOptions = ImeAction.Done;
            createnote_detail_textview.SetRawInputType(Android.Text.InputTypes.ClassText);
            createnote_detail_textview.SetOnEditorActionListener(this);
        }

        /// <summary>
        /// Reads the two view-model properties once, at call time, to choose which IsBusy streams
        /// to watch. With both present the flags are ORed, so adding=true and updating=false gives
        /// true. With both null nothing is subscribed and the form stays enabled.
        /// </summary>
        protected void SetupBusyHandler()
        {
            if (AddViewModel != null && UpdateViewModel != null)
            {
                this.WhenAnyValue(x => x.AddViewModel.IsBusy, y => y.UpdateViewModel.IsBusy, (adding, updating) => adding || updating).
                    Subscribe(x =>
                    {
                        UpdateIsBusy(x);
                    });
            }
            else if (AddViewModel != null)
            {
                this.WhenAnyValue(x => x.AddViewModel.IsBusy).Subscribe(x =>
                {
                    UpdateIsBusy(x);
                });
            }
            else if (UpdateViewModel != null)
            {
                this.WhenAnyValue(y => y.UpdateViewModel.IsBusy).Subscribe(x =>
                {
                    UpdateIsBusy(x);
                });
            }
        }

        /// <summary>
        /// Changes to Android views must run on the main thread, so the update is posted there.
        /// True disables every input and label and turns the shimmer on; false reverses both.
        /// </summary>
        public void UpdateIsBusy(bool isBusy)
        {
            mainThread.BeginInvokeOnMainThread(() =>
            {
                createnote_title_edittext.Enabled = !isBusy;
                createnote_detail_textview.Enabled = !isBusy;
                createnote_create_button.Enabled = !isBusy;

                createnote_selectcolor_button.Enabled = !isBusy;
                createnote_color_cardview.Enabled = !isBusy;
                createnote_color_label.Enabled = !isBusy;
                createnote_subtitle_label.Enabled = !isBusy;

                popup_shimmer.Shimmer = isBusy;
            });
        }

        /// <summary>
        /// The color popup receives this same ColorShim instance, so a color chosen there is seen
        /// by the subscription set up in the constructor.
        /// </summary>
        void Createnote_selectcolor_button_Click(object sender, EventArgs e)
        {
            var colorPopupWindow = new ColorPopupWindow(ColorShim, Activity,KeyboardHandler);
        }

        /// <summary>
        /// Clears focus only when the event comes from the detail field. Returning false leaves the
        /// event unconsumed, so Android still runs its default handling.
        /// </summary>
        public bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e)
        {
            if (v.Id == createnote_detail_textview.Id)
            {
                createnote_detail_textview.ClearFocus();
            }

            return false;
        }
    }
}
