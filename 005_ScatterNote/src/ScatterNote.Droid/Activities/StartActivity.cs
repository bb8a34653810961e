/*
 * Holds three activities that forward taps to their view models and reflect busy state in the UI.
 * StartActivity is the entry screen: its Google button puts the web client id and the activity
 * onto the concrete AuthService before LoginWithGoogle, and the sign-in result comes back through
 * OnActivityResult, which hands the account's id token to OnGoogleLogin. LoginActivity binds email
 * and password both ways, disables every input while IsBusy is true, and shows field errors from
 * the view model. TextGeneratorActivity shows generated text, hides its share button while busy,
 * opens a navigation drawer from the toolbar, and on back closes popups or the drawer before
 * leaving.
 */
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using Google.Android.Material.TextField;
using MobileCore.Core.Alerts;
using MobileCore.Core.Container;
using MobileCore.Core.Converters;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Core.ViewModels;
using MobileCore.Droid.Activities;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Controls.NavigationDrawer;
using MobileCore.Droid.Controls.Popups;
using MobileCore.Droid.Services;
using Plugin.GoogleClient;
using ReactiveUI;
using ScatterNote.Core.ViewModels;
using System;

namespace ScatterNote.Droid.Activities
{
    /// <summary>
    /// Entry screen, locked to portrait.
    /// </summary>
    [Activity(Label = "@string/app_name",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        Theme = "@style/AppTheme")]
    public class StartActivity : BaseActivity<StartViewModel>
    {
        /// <summary>
        /// Resolved from the dependency container on every access rather than stored.
        /// </summary>
        private IAuthService auth => DependencyContainer.Get<IAuthService>();

        // Start

        private LoadingSpinner spinner;

        private TextView start_sign_in_button;
        private TextView start_create_account_button;
        private TextView start_terms_button;
        private TextView start_privacy_policy_button;

        /// <summary>
        /// The Google sign-in button is a CardView, so only its Click is used.
        /// </summary>
        private CardView start_google_button;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The spinner is created before the layout is set.
            spinner = new LoadingSpinner(this);

            SetContentView(Resource.Layout.start_screen);

            start_google_button = FindViewById<CardView>(Resource.Id.start_googlesignin_button);

            start_sign_in_button = FindViewById<TextView>(Resource.Id.start_signin_button);
            start_create_account_button = FindViewById<TextView>(Resource.Id.start_create_account_button);
            start_terms_button = FindViewById<TextView>(Resource.Id.start_terms_button);
            start_privacy_policy_button = FindViewById<TextView>(Resource.Id.start_privacypolicy_button);

            start_google_button.Click += Start_google_button_Click;

            start_sign_in_button.Click += Start_sign_in_button_Click;
            start_create_account_button.Click += Start_create_account_button_Click;
            start_terms_button.Click += Start_terms_button_Click;
            start_privacy_policy_button.Click += Start_privacy_policy_button_Click;

            // Shows the spinner while the view model is busy.
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.spinner.Spinning);
        }

        /// <summary>
        /// The auth service must be set up here, before LoginWithGoogle, because it needs this
        /// activity and the web client id to start sign-in.
        /// </summary>
        private async void Start_google_button_Click(object sender, EventArgs e)
        {
            // Setup Auth Service
            var service = (auth as AuthService);

            // The registered IAuthService must be the concrete AuthService; the as cast otherwise
            // yields null.
            service.WebClientID = GetString(Resource.String.default_web_client_id);
            service.Activity = this;

            await ViewModel.LoginWithGoogle();
        }

        private void Start_privacy_policy_button_Click(object sender, EventArgs e)
        {
            ViewModel.OpenPrivacyPolicy();
        }

        private void Start_terms_button_Click(object sender, EventArgs e)
        {
            ViewModel.OpenTerms();
        }

        /// <summary>
        /// Start runs on every resume, not only on first creation, so returning to this screen
        /// restarts the view model's start logic.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();

            await ViewModel.Start();
        }

        /// <summary>
        /// Email sign-in and account creation are left entirely to the view model.
        /// </summary>
        private void Start_sign_in_button_Click(object sender, EventArgs e)
        {
            ViewModel.LoginTapEventHandler();
        }

        private void Start_create_account_button_Click(object sender, EventArgs e)
        {
            ViewModel.CreateAccountTapEventHandler();
        }

        /// <summary>
        /// Receives results from activities started by this one, including Google's sign-in screen.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The Google client manager sees every result, before the request code is checked.
            GoogleClientManager.OnAuthCompleted(requestCode, resultCode, data);

            // Results with any other request code stop here after the manager has seen them.
            if (requestCode != AuthService.GoogleSignInRequestCode)
                return;

            try
            {
                // Reads the signed-in account from the returned intent.
                var account = await GoogleSignIn.GetSignedInAccountFromIntentAsync(data);

                // pass token to vm...
                await ViewModel.OnGoogleLogin(account.IdToken);
            }
            catch (Exception ex)
            {
                // cancelled or failed: Google's sign-in screen hands back no account
                DisplayAlert(new AlertDisplay { Title = "Unable to log in", Message = ex.Message });
            }
        }
    }

    /// <summary>
    /// Email and password sign-in screen, locked to portrait.
    /// </summary>
    [Activity(Label = "@string/app_name",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
        Theme = "@style/AppTheme")]
    public class LoginActivity : BaseActivity<LoginViewModel>
    {
        // Sign In

        private LoadingSpinner spinner;

        /// <summary>
        /// The text layouts carry error messages; the edit texts inside them carry the values.
        /// </summary>
        private TextInputLayout login_email_textLayout;
        private TextInputLayout login_password_textlayout;

        private EditText login_email_editText;
        private EditText login_password_editText;

        private Button login_sign_in_button;

        private TextView login_forgot_password;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.login_screen);

            // private accessors...
            Toolbar = FindViewById<MCToolbar>(Resource.Id.login_mc_toolbar);
            // The toolbar's left button leaves the screen through the view model.
            Toolbar.LeftButton.Click += LeftButton_Click;

            spinner = new LoadingSpinner(this);

            login_email_textLayout = FindViewById<TextInputLayout>(Resource.Id.login_email_textlayout);
            login_password_textlayout = FindViewById<TextInputLayout>(Resource.Id.login_password_textlayout);

            login_email_editText = FindViewById<EditText>(Resource.Id.signin_email_edittext);
            login_password_editText = FindViewById<EditText>(Resource.Id.signin_password_edittext);

            login_sign_in_button = FindViewById<Button>(Resource.Id.login_sign_in_button);

            login_forgot_password = FindViewById<TextView>(Resource.Id.login_forgot_password);

            // Two-way bindings, so the view model reads what the user typed without reading the
            // views.
            this.Bind(ViewModel, vm => vm.EmailAddress, v => v.login_email_editText.Text);
            this.Bind(ViewModel, vm => vm.Password, v => v.login_password_editText.Text);

            // InvertBoolConverter turns IsBusy true into Enabled false, locking the fields and
            // buttons during a sign-in attempt.
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.login_email_editText.Enabled, null, new InvertBoolConverter());
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.login_password_editText.Enabled, null, new InvertBoolConverter());
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.login_sign_in_button.Enabled, null, new InvertBoolConverter());
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.login_forgot_password.Enabled, null, new InvertBoolConverter());
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.spinner.Spinning);

            // A non-empty EmailErrorMessage appears under the email field.
            this.OneWayBind(ViewModel, vm => vm.EmailErrorMessage, v => v.login_email_textLayout.Error);
            // PasswordHasError true shows the fixed message; false sets the second string given to
            // the converter.
            this.OneWayBind(ViewModel, vm => vm.PasswordHasError, v => v.login_password_textlayout.Error, null, new BoolToStringConverter("There is a problem with the password", ""));

            login_sign_in_button.Click += SignInButtonTap;
            // The forgot-password tap is wired straight to the view model's handler, which must
            // therefore have an EventHandler signature.
            login_forgot_password.Click += ViewModel.ForgotPasswordTapEventHandler;
        }

        private void SignInButtonTap(object sender, EventArgs args)
        {
            ViewModel.SignInTapEventHandler();
        }

        private void LeftButton_Click(object sender, EventArgs e)
        {
            ViewModel.ExitScreen();
        }
    }

    /// <summary>
    /// Screen that shows text from TextGeneratorViewModel and lets the user share it.
    /// </summary>
    [Activity(Label = "@string/app_name",
        Theme = "@style/AppTheme")]
    public class TextGeneratorActivity : BaseActivity<TextGeneratorViewModel>
    {
        private EditText textgenerator_text_textlayout;

        private Google.Android.Material.FloatingActionButton.FloatingActionButton textgenerator_share_button;

        private LoadingSpinner spinner;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.textgenerator_screen);

            // GeneratedText is written into this EditText by a one-way binding.
            textgenerator_text_textlayout = FindViewById<EditText>(Resource.Id.textgenerator_text_textlayout);

            Toolbar = FindViewById<MCToolbar>(Resource.Id.textgenerator_mc_toolbar);
            Toolbar.LeftButton.Click += LeftButton_Click;
            Toolbar.RightButton.Click += RightButton_Click;

            // The field named share is bound to the textgenerator_new_button view; tapping it
            // calls ShareText.
            textgenerator_share_button = FindViewById<Google.Android.Material.FloatingActionButton.FloatingActionButton>(Resource.Id.textgenerator_new_button);

            textgenerator_share_button.Click += Textgenerator_share_button_Click;

            spinner = new LoadingSpinner(this);

            // Each new GeneratedText value replaces the field's contents.
            this.OneWayBind(ViewModel, vm => vm.GeneratedText, v => v.textgenerator_text_textlayout.Text);

            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.spinner.Spinning);

            // The button is hidden while IsBusy is true, so sharing cannot start during
            // generation.
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.textgenerator_share_button.Visibility, null, new MobileCore.Droid.Converters.InvertToVisibilityConverter());

            // Start runs only after the bindings are in place, so its results show up in the view.
            RunOnUiThread(async () =>
            {
                await ViewModel.Start();
            });
        }

        private async void Textgenerator_share_button_Click(object sender, EventArgs e)
        {
            await ViewModel.ShareText();
        }

        /// <summary>
        /// Same toggle as the connection screen, including the connection_drawer_layout id, which
        /// every lookup in this activity relies on.
        /// </summary>
        private void RightButton_Click(object sender, EventArgs e)
        {
            var exists = FindViewById<NavDrawer>(Resource.Id.connection_drawer_layout);

            if (exists != null)
            {
                exists.CloseNavDrawer();
            }
            else
            {
                // Hides the keyboard before the drawer opens over the screen.
                HideKeyboard();

                var container = FindViewById(Resource.Id.textgenerator_container);

                var drawer = new NavDrawer(false, Resource.Layout.textgenerator_nav_drawer_content, container, BaseContext, new Color(AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.mcgray)));
                // Must match the id used by the lookups in the item handlers and OnBackPressed, or
                // an open drawer would not be found.
                drawer.Id = Resource.Id.connection_drawer_layout;

                var help = drawer.FindViewById(Resource.Id.textgenerationnavdrawer_help_button);
                help.Click += textgenerationnavdrawer_help_Click;

                var appSettings = drawer.FindViewById(Resource.Id.textgenerationnavdrawer_appsettings_button);
                appSettings.Click += textgenerationnavdrawer_appsettings_Click;

                (container as ViewGroup).AddView(drawer, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            }
        }

        /// <summary>
        /// Each drawer item closes the drawer before navigating.
        /// </summary>
        private void textgenerationnavdrawer_help_Click(object sender, EventArgs e)
        {
            var exists = FindViewById<NavDrawer>(Resource.Id.connection_drawer_layout);
            if (exists != null)
            {
                exists.CloseNavDrawer();
            }

            ViewModel.Navigate("TextGeneratorHelp");
        }

        private void textgenerationnavdrawer_appsettings_Click(object sender, EventArgs e)
        {
            var exists = FindViewById<NavDrawer>(Resource.Id.connection_drawer_layout);
            if (exists != null)
            {
                exists.CloseNavDrawer();
            }

            ViewModel.Navigate("AccountSettings");
        }

        /// <summary>
        /// Leaves without saving anything; the screen holds only generated text.
        /// </summary>
        private void LeftButton_Click(object sender, EventArgs e)
        {
            ViewModel.ExitScreen();
        }

        // back button happens...

        public override void OnBackPressed()
        {
            #region back button ordering

            // Popups are looked up by fixed ids; a null result means that popup is not showing.
            var note_child_popup = FindViewById<BasePopupWindow>(Resource.Id.scatternote_child_popup);

            var note_confirm_popup = FindViewById<BasePopupWindow>(Resource.Id.scatternote_confirmation_popup);

            var note_nav_drawer = FindViewById<NavDrawer>(Resource.Id.connection_drawer_layout);

            // check these in order...

            if (note_child_popup != null)
            {
                // Only the topmost layer closes on each press; later checks are skipped.
                note_child_popup.CloseWindow();
            }
            else if (note_confirm_popup != null)
            {
                note_confirm_popup.CloseWindow();
            }
            else if (note_nav_drawer != null)
            {
                note_nav_drawer.CloseNavDrawer();
            }
            else
            {
                // With nothing open, back leaves the screen through the view model, the same path
                // as the toolbar's left button.
                ViewModel.ExitScreen();
            }
            #endregion
        }
    }
}
