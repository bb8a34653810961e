/*
 * End-to-end tests that launch the app through Host and drive it with text commands such as
 * "back", "tap <view id>", "type <view id> <text>" and "alert <button>". After the commands they
 * read the device's state: the current activity's type name, view texts, field errors, open alerts
 * and browsed URIs. The constructor gives each test a fresh data folder. A Device.Reset followed
 * by Host.Launch inside a test acts as a restart, and the tests rely on what was stored before it
 * surviving. Dispose turns the offline flag back off, resets the device and restores the
 * main-thread scheduler.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.StandIn;
using Android.Widget;
using Firebase.Auth;
using Google.Android.Material.TextField;
using MobileCore.Core.Container;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Droid.Services;
using ReactiveUI;
using ScatterNote.Core.Services;
using ScatterNote.Example;
using SQLite;
using Xunit;

namespace ScatterNote.Tests
{
    /// <summary>The app as the device starts it, through the example's host, each test on a fresh device.</summary>
    public partial class AppTests : IDisposable
    {
        /// <summary>
        /// Captured when the test object is built, so Dispose can put back this scheduler whatever
        /// the app or test later leaves in RxApp.MainThreadScheduler.
        /// </summary>
        readonly IScheduler scheduler = RxApp.MainThreadScheduler;
        readonly AppNameService app = new AppNameService();

        public AppTests()
        {
            // xUnit builds a new instance for every test, so each test gets its own GUID-named
            // folder and starts with no stored account, intro flag or notes.
            Host.UseDataFolder(Path.Combine(Path.GetTempPath(), "scatternote-app-" + Guid.NewGuid().ToString("N")));
        }

        public void Dispose()
        {
            // Only the Theory turns the device offline, but it is switched back on here so a
            // failed assertion cannot leave later tests offline.
            Device.Offline = false;
            Device.Reset();
            RxApp.MainThreadScheduler = scheduler;
        }

        /// <summary>
        /// Errors are checked once, after all the commands, so a failure shows only that some
        /// command in the batch logged an error.
        /// </summary>
        static void Do(params string[] commands)
        {
            foreach (var command in commands)
                Host.Execute(command);
            Assert.Empty(Device.Errors);
        }

        /// <summary>
        /// The type name of the current activity, compared with literals such as "StartActivity".
        /// </summary>
        static string Screen => Device.Current.GetType().Name;

        static string Text(string view, int n = 0) => ((TextView)Device.Find(view, n)).Text;

        static string Error(string textLayout) => ((TextInputLayout)Device.Find(textLayout)).Error;

        /// <summary>
        /// All open alerts, each as "Title: Message", joined by ", "; with one alert this is a
        /// single string such as "Forgot Password: The reset password link has been sent."
        /// </summary>
        static string Alert => string.Join(", ", Device.Alerts.Select(a => $"{a.Title}: {a.Message}"));

        /// <summary>Launches the app on a device where frodo@shire.me (password ring123) has an account, signed in or out.</summary>
        static void LaunchWithAccount(bool signedIn = false)
        {
            // Creating the account leaves it signed in, which is why the signed-out case needs
            // SignOut before launching.
            FirebaseAuth.Instance.CreateUserWithEmailAndPasswordAsync("frodo@shire.me", "ring123");
            if (!signedIn)
                FirebaseAuth.Instance.SignOut();
            Host.Launch();
        }

        [Fact]
        public void TheFirstLaunchShowsTheIntroThenStartLaterLaunchesGoToStart()
        {
            Host.Launch();
            Assert.Equal("IntroActivity", Screen);

            // "back" dismisses the intro onto Start; each link tap adds its URI to Device.Browsed
            // in tap order.
            Do("back", "tap start_terms_button", "tap start_privacypolicy_button");
            Assert.Equal("StartActivity", Screen);
            Assert.Equal(new[] { new Uri(app.Terms), new Uri(app.PrivacyPolicy) }, Device.Browsed);

            Device.Reset();
            // The second launch goes straight to Start, so the app has stored that the intro was
            // already seen.
            Host.Launch();
            Assert.Equal("StartActivity", Screen);
        }

        [Fact]
        public void CreateAccountValidatesThenSignsInAndStaysSignedIn()
        {
            Host.Launch();
            // Submitting the empty form reports both field errors at once.
            Do("back", "tap start_create_account_button", "tap create_account_create_account");
            Assert.Equal(("Email address is a required field", "There is a problem with the password"),
                (Error("create_account_email_textlayout"), Error("create_account_password_textlayout")));

            // An address with no dot after the @, such as frodo@shire, passes the required check
            // but fails the format check.
            Do("type create_account_email_edittext frodo@shire", "tap create_account_create_account");
            Assert.Equal("Email address is invalid", Error("create_account_email_textlayout"));

            Do("type create_account_email_edittext frodo@shire.me", "type create_account_password_edittext ring123", "tap create_account_create_account");
            Assert.Equal("NotebooksActivity", Screen);
            // After sign-in the router's initial screen is "Main", and the relaunch below opens
            // Notebooks from it.
            Assert.Equal("Main", DependencyContainer.Get<MobileCore.Core.Routing.IRouter>().GetInitialScreen());

            Device.Reset();
            Host.Launch();
            Assert.Equal("NotebooksActivity", Screen);
        }

        [Fact]
        public void SignInRefusesAWrongPasswordAndOpensNotebooksWithTheRightOne()
        {
            LaunchWithAccount();
            // The password "ring" is wrong; the failure appears as an alert rather than as a field
            // error.
            Do("back", "tap start_signin_button", "type signin_email_edittext frodo@shire.me", "type signin_password_edittext ring", "tap login_sign_in_button");
            Assert.Equal("Unable to log in: The password is invalid or the user does not have a password.", Alert);

            Do("alert Ok", "type signin_password_edittext ring123", "tap login_sign_in_button");
            Assert.Equal("NotebooksActivity", Screen);
        }

        [Fact]
        public void ForgotPasswordSendsTheResetMailAndOkCloses()
        {
            LaunchWithAccount();
            Do("back", "tap start_signin_button", "tap login_forgot_password", "tap forgot_password_send_email");
            Assert.Equal("Email address is a required field", Error("forgot_password_email_textlayout"));

            Do("type forgot_password_email_edittext frodo@shire.me", "tap forgot_password_send_email");
            Assert.Equal("Forgot Password: The reset password link has been sent.", Alert);
            // Device.Reset never ran in this test, so the list holds only this request.
            Assert.Equal(new[] { "frodo@shire.me" }, FirebaseAuth.Instance.ResetMails);

            Do("alert Ok");
            Assert.Equal("LoginActivity", Screen);
        }

        [Fact]
        public void GoogleSignInSignsInTheDevicesAccount()
        {
            Host.Launch();
            Do("back");
            // the user backs out of Google's sign-in screen
            var start = Device.Current;
            // A plain Activity is started with the Google request code and "back" finishes it with
            // no result data. The app's result handler then gets no token, so
            // GetSignedInAccountFromIntentAsync fails and the app shows its message.
            Device.Run(() => start.StartActivityForResult(new Intent(start, typeof(Activity)), AuthService.GoogleSignInRequestCode));
            Do("back");
            Assert.Equal(("StartActivity", "Unable to log in: Google sign-in was cancelled"), (Screen, Alert));

            // This time the button opens the account chooser, which answers at once with the
            // device account's token.
            Do("alert Ok", "tap start_googlesignin_button");

            Assert.Equal("NotebooksActivity", Screen);
            Assert.Equal(SignInHubActivity.DeviceAccount, FirebaseAuth.Instance.CurrentUser.Email);
        }

        [Fact]
        public async Task AccountSettingsShowsNoDatesWhileUnpaidAndSignsOutClearingLocalData()
        {
            await SignedInWithANotebook();
            Do("tap toolbar_left_Button", "tap notebooksnavdrawer_accountsettings");
            Assert.Equal(("N/A", "N/A"), (Text("account_settings_purchase_text"), Text("account_settings_expiration_text")));

            Do("tap account_settings_terms", "tap account_settings_privacypolicy", "tap account_settings_logout");
            Assert.Equal(new[] { new Uri(app.Terms), new Uri(app.PrivacyPolicy) }, Device.Browsed);
            // Start, and this device's first Start shows the Intro over it
            Assert.Equal(new[] { "StartActivity", "IntroActivity" }, Device.Activities.Select(a => a.GetType().Name));
            Assert.Null(FirebaseAuth.Instance.CurrentUser);
            // GetTableInfo returns the table's columns, so an empty list means signing out removed
            // the Notebook table from the local database.
            Assert.Empty(new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ScatterNote.db")).GetTableInfo("Notebook"));
        }

        /// <summary>
        /// Three refusals: a login with an unknown account, a second account under an existing
        /// address, and a login while offline.
        /// </summary>
        [Theory]
        [InlineData("sam@shire.me", "potatoes", false, false, "There is no user record corresponding to this identifier. The user may have been deleted.")]
        [InlineData("frodo@shire.me", "ring123", true, false, "The email address is already in use by another account.")]
        [InlineData("frodo@shire.me", "ring123", false, true, "Connection Required")]
        public async Task AuthRefusesUnknownUsersDuplicateAccountsAndNoConnection(string email, string password, bool create, bool offline, string message)
        {
            LaunchWithAccount();
            var auth = DependencyContainer.Get<IAuthService>();
            // The device goes offline only after launch, so the app starts normally and only the
            // auth call below sees no connection.
            Device.Offline = offline;

            var refused = await Assert.ThrowsAnyAsync<Exception>(() => create ? auth.CreateAccount(email, password) : auth.Login(email, password, null));

            Assert.Equal(message, refused.Message);
            // The offline case must fail before Firebase is asked, with the app's own exception
            // type.
            Assert.IsType(offline ? typeof(NoInternetException) : typeof(FirebaseAuthException), refused);
            Assert.False(auth.IsLoggedIn);
        }
    }
}
