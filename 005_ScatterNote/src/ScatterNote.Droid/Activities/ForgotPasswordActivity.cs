/*
 * Collects an email address and passes it to ForgotPasswordViewModel, whose SendForgotPassword
 * runs when the send button is tapped. The email field is bound both ways and its error text
 * follows EmailErrorMessage, so validation results set in the view model show under the field.
 * IsBusy drives the spinner and, inverted, the enabled state of the input layouts and the send
 * button, so the user cannot resend while a request is in progress.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using MobileCore.Core.Converters;
using MobileCore.Core.ViewModels;
using MobileCore.Droid.Activities;
using MobileCore.Droid.Controls;
using ReactiveUI;

namespace ScatterNote.Droid.Activities
{
    [Activity(Label = "Forgot Password", Theme = "@style/AppTheme")]
    public class ForgotPasswordActivity : BaseActivity<ForgotPasswordViewModel>
    {
        // Member Variables
        protected TextInputLayout forgotpassword_email_textlayout;
        protected TextInputLayout forgotpassword_password_textlayout;
        protected EditText forgotpassword_email_editText;
        protected EditText forgotpassword_password_editText;
        protected Button forgotpassword_sendemail_button;
        protected LoadingSpinner spinner;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before the toolbar and view lookups below, otherwise they
            // return null.
            SetContentView(Resource.Layout.screen_forgot_password);

            Toolbar = FindViewById<MCToolbar>(Resource.Id.toolbar);
            Toolbar.LeftButton.Click += LeftButton_Click;
            
            // Get our views
            forgotpassword_email_textlayout = FindViewById<TextInputLayout>(Resource.Id.forgot_password_email_textlayout);
            forgotpassword_email_editText = FindViewById<EditText>(Resource.Id.forgot_password_email_edittext);
            forgotpassword_sendemail_button = FindViewById<Button>(Resource.Id.forgot_password_send_email);
            // Created in code rather than found in the layout; its Spinning flag follows IsBusy.
            spinner = new LoadingSpinner(this);
            
            // BINDING (LOADING)
            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.spinner.Spinning);
            
            // BINDING (EMAIL)
            this.Bind(
                ViewModel,
                vm => vm.EmailAddress,
                v => v.forgotpassword_email_editText.Text);
            
            // EmailErrorMessage goes straight into the layout's Error text with no converter.
            this.OneWayBind(
                ViewModel,
                vm => vm.EmailErrorMessage,
                v => v.forgotpassword_email_textlayout.Error);

            // BINDING (UI STATE)
            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.forgotpassword_email_textlayout.Enabled,
                null,
                new InvertBoolConverter());

            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.forgotpassword_password_textlayout.Enabled,
                null,
                new InvertBoolConverter());

            // Disabled while busy, so SendForgotPassword cannot be triggered again until the view
            // model clears IsBusy.
            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.forgotpassword_sendemail_button.Enabled,
                null,
                new InvertBoolConverter());
            
            // CLICK EVENTS
            forgotpassword_sendemail_button.Click += ViewModel.SendForgotPassword;
        }

        /// <summary>
        /// Wired to the toolbar's left button in OnCreate; it does not finish the activity but
        /// hands the request to ExitScreen.
        /// </summary>
        private void LeftButton_Click(object sender, EventArgs e)
        {
            // Tell the ViewModel that we want to leave the screen
            ViewModel.ExitScreen();
        }
    }
}
