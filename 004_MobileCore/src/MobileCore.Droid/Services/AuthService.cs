using System;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Auth.Api.SignIn;
using Firebase.Auth;
using Microsoft.AppCenter;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using Xamarin.Essentials;

namespace MobileCore.Droid.Services
{
    /// <summary>Accounts on Firebase auth: email and password, or Google sign-in; Firebase keeps the signed-in user.</summary>
    public class AuthService : IAuthService
    {
        public const int GoogleSignInRequestCode = 9001;

        FirebaseAuth auth => FirebaseAuth.Instance;

        public event EventHandler OnLoggedIn;
        public event EventHandler OnLoggedOut;

        /// <summary>The web client id Google issues the id token for; set by the screen that starts Google sign-in.</summary>
        public string WebClientID { get; set; }

        /// <summary>The activity that starts Google sign-in and receives its result.</summary>
        public Activity Activity { get; set; }

        public string UserId => auth.CurrentUser?.Uid;

        public bool IsLoggedIn => auth.CurrentUser != null;

        public async Task Login(string email, string password, IAlertHandler alertHandler)
        {
            CheckConnection();
            await auth.SignInWithEmailAndPasswordAsync(email, password);
            OnLoggedIn?.Invoke(this, EventArgs.Empty);
        }

        public async Task CreateAccount(string email, string password)
        {
            CheckConnection();
            await auth.CreateUserWithEmailAndPasswordAsync(email, password);
            OnLoggedIn?.Invoke(this, EventArgs.Empty);
        }

        public Task ForgotPassword(string email)
        {
            CheckConnection();
            return auth.SendPasswordResetEmailAsync(email);
        }

        /// <summary>Starts Google's sign-in screen; its result comes to the Activity's OnActivityResult, which hands the id token to OnGoogleLogin.</summary>
        public Task GoogleLogin()
        {
            CheckConnection();
            var options = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
                .RequestIdToken(WebClientID)
                .RequestEmail()
                .Build();
            Activity.StartActivityForResult(GoogleSignIn.GetClient(Activity, options).SignInIntent, GoogleSignInRequestCode);
            return Task.CompletedTask;
        }

        public async Task OnGoogleLogin(string token)
        {
            CheckConnection();
            await auth.SignInWithCredentialAsync(GoogleAuthProvider.GetCredential(token, null));
            // the email screens' view models give AppCenter the user; the Google path's does not
            AppCenter.SetUserId(UserId);
            OnLoggedIn?.Invoke(this, EventArgs.Empty);
        }

        public void Logout()
        {
            auth.SignOut();
            OnLoggedOut?.Invoke(this, EventArgs.Empty);
        }

        static void CheckConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                throw new NoInternetException("Connection Required");
        }
    }
}
