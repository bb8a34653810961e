/*
 * Shows the account's purchase and expiration dates and offers sign-out, terms and privacy-policy
 * actions, all driven by an AccountSettingsViewModel that BaseActivity supplies. OnCreate sets the
 * layout, looks up the views, wires one-way bindings from the view model to the views, attaches
 * click handlers, and only then asks the view model to start. IsBusy is the shared state: it
 * drives the loading spinner and, inverted, the enabled state of the four text views, so they grey
 * out while work is in progress. The toolbar's left button does not close the screen itself; it
 * passes the request to the view model.
 */
using System;
using System.Reactive.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using MobileCore.Core.Converters;
using MobileCore.Core.ViewModels;
using MobileCore.Droid.Activities;
using MobileCore.Droid.Controls;
using ReactiveUI;

namespace ScatterNote.Droid.Activities
{
    [Activity(Label = "Account Settings", Theme = "@style/AppTheme")]
    public class AccountSettingsActivity : BaseActivity<AccountSettingsViewModel>
    {
        // Member Variables
        protected TextView accountsettings_purchase_label;
        protected TextView accountsettings_purchase_text;
        protected TextView accountsettings_expiration_label;
        protected TextView accountsettings_expiration_text;
        protected Button accountsettings_logout_button;
        /// <summary>
        /// The spinner is built in code rather than found in the layout, and its Spinning flag
        /// follows IsBusy.
        /// </summary>
        protected LoadingSpinner spinner;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before the FindViewById calls below, otherwise every lookup
            // returns null.
            SetContentView(Resource.Layout.screen_account_settings);

            Toolbar = FindViewById<MCToolbar>(Resource.Id.toolbar);
            Toolbar.LeftButton.Click += LeftButton_Click;
            
            // Get our views
            accountsettings_purchase_label = FindViewById<TextView>(Resource.Id.account_settings_purchase_label);
            accountsettings_purchase_text = FindViewById<TextView>(Resource.Id.account_settings_purchase_text);
            accountsettings_expiration_label = FindViewById<TextView>(Resource.Id.account_settings_expiration_label);
            accountsettings_expiration_text = FindViewById<TextView>(Resource.Id.account_settings_expiration_text);
            accountsettings_logout_button = FindViewById<Button>(Resource.Id.account_settings_logout);
            spinner = new LoadingSpinner(this);
            
            // BINDING (ROW1)
            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.spinner.Spinning);
            
            // Dates pass through DateToStringConverter on the way to the views; the null argument
            // leaves the conversion hint unset so the converter override is used.
            this.OneWayBind(
                ViewModel,
                vm => vm.PurchaseDate,
                v => v.accountsettings_purchase_text.Text,
                null,
                new DateToStringConverter());
            
            this.OneWayBind(
                ViewModel,
                vm => vm.ExpirationDate,
                v => v.accountsettings_expiration_text.Text,
                null,
                new DateToStringConverter());
            
            // BINDING (UI STATE)
            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.accountsettings_purchase_label.Enabled,
                null,
                new InvertBoolConverter());
            
            // InvertBoolConverter flips IsBusy, e.g. IsBusy true gives Enabled false, so each
            // field is disabled only while the view model is busy.
            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.accountsettings_purchase_text.Enabled,
                null,
                new InvertBoolConverter());
            
            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.accountsettings_expiration_label.Enabled,
                null,
                new InvertBoolConverter());
            
            this.OneWayBind(
                ViewModel,
                vm => vm.IsBusy,
                v => v.accountsettings_expiration_text.Enabled,
                null,
                new InvertBoolConverter());

            // CLICK EVENTS
            accountsettings_logout_button.Click += ViewModel.SignOut;
            // Each tap runs the view model's async call through an async event lambda, so the UI
            // thread is not blocked while it completes.
            FindViewById(Resource.Id.account_settings_terms).Click += async (sender, e) => await ViewModel.OpenTerms();
            FindViewById(Resource.Id.account_settings_privacypolicy).Click += async (sender, e) => await ViewModel.OpenPrivacyPolicy();
            
            // Start is queued on the UI thread after all bindings exist, so any values it sets on
            // the view model reach the views.
            RunOnUiThread(async () => await ViewModel.Start());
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
