/*
 * Lets the user create an account from an email and password, with a CreateAccountViewModel doing
 * the work. Email and password are bound both ways, so typing updates the view model and
 * view-model changes refill the fields. IsBusy runs the spinner and, inverted, disables both input
 * layouts and the create button while work is pending, which also blocks a second tap. Validation
 * feedback flows from the view model: EmailErrorMessage appears under the email field, and
 * PasswordHasError becomes a fixed message under the password field. The create button hands its
 * tap straight to the view model's handler.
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
    [Activity(Label = "Create Account", Theme = "@style/AppTheme")]
    public class CreateAccountActivity : BaseActivity<CreateAccountViewModel>
    {
        // Member Variables
        protected TextInputLayout create_account_email_textlayout;
        protected TextInputLayout create_account_password_textlayout;
        protected EditText create_account_email_editText;
        protected EditText create_account_password_editText;
        protected Button create_account_createaccount_button;
        protected LoadingSpinner spinner;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The toolbar and every view below come from this layout, so it has to be set before
            // any lookup.
            SetContentView(Resource.Layout.screen_create_account);

            Toolbar = FindViewById<MCToolbar>(Resource.Id.toolbar);
            Toolbar.LeftButton.Click += LeftButton_Click;
            
            // Get our views
            create_account_email_textlayout = FindViewById<TextInputLayout>(Resource.Id.create_account_email_textlayout);
            create_account_password_textlayout = FindViewById<TextInputLayout>(Resource.Id.create_account_password_textlayout);
            create_account_email_editText = FindViewById<EditText>(Resource.Id.create_account_email_edittext);
            create_account_password_editText = FindViewById<EditText>(Resource.Id.create_account_password_edittext);
            create_account_createaccount_button = FindViewById<Button>(Resource.Id.create_account_create_account);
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
                v => v.create_account_email_editText.Text);

            // BINDING (PASSWORD)
            this.Bind(
                ViewModel,
                vm => vm.Password,
                v => v.create_account_password_editText.Text);

            // BINDING (UI STATE)
            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.create_account_email_textlayout.Enabled,
                null,
                new InvertBoolConverter());

            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.create_account_password_textlayout.Enabled,
                null,
                new InvertBoolConverter());

            // Disabling the button while IsBusy is true keeps CreateAccountButtonTapEventHandler
            // from firing again until the current attempt ends.
            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.create_account_createaccount_button.Enabled,
                null,
                new InvertBoolConverter());

            // BINDING (EMAIL ERROR)
            this.OneWayBind(
                ViewModel,
                vm => vm.EmailErrorMessage,
                v => v.create_account_email_textlayout.Error);

            // BoolToStringConverter picks its first string when PasswordHasError is true and its
            // second when false; e.g. true puts "There is a problem with the password" into the
            // layout's Error.
            this.OneWayBind(
                ViewModel,
                vm => vm.PasswordHasError,
                v => v.create_account_password_textlayout.Error,
                null,
                new BoolToStringConverter("There is a problem with the password", ""));
            
            // CLICK EVENTS
            create_account_createaccount_button.Click += ViewModel.CreateAccountButtonTapEventHandler;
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
