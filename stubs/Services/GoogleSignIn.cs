// Stand-in for Google sign-in (Xamarin.GooglePlayServices.Auth's Android.Gms.Auth.Api.SignIn, and
// Plugin.GoogleClient), a sign-in service not rebuilt here: the sign-in screen answers at once with the
// device's Google account and an id token that the Firebase auth stand-in accepts.
using System;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Newtonsoft.Json;

namespace Android.Gms.Auth.Api.SignIn
{
    public class GoogleSignInOptions : Java.Lang.Object
    {
        public static GoogleSignInOptions DefaultSignIn { get; } = new GoogleSignInOptions();

        public class Builder : Java.Lang.Object
        {
            public Builder(GoogleSignInOptions options)
            {
            }

            /// <summary>
            /// The server client id is ignored here and Build gives default options, unlike
            /// Google's builder, which keeps the id token and email requests.
            /// </summary>
            public Builder RequestIdToken(string serverClientId) => this;

            public Builder RequestEmail() => this;

            public GoogleSignInOptions Build() => new GoogleSignInOptions();
        }
    }

    public class GoogleSignInClient : Java.Lang.Object
    {
        internal GoogleSignInClient(Activity activity)
        {
            SignInIntent = new Intent(activity, typeof(SignInHubActivity));
        }

        public Intent SignInIntent { get; }
    }

    public class GoogleSignInAccount : Java.Lang.Object
    {
        public string IdToken { get; set; }
    }

    public static class GoogleSignIn
    {
        public static GoogleSignInClient GetClient(Activity activity, GoogleSignInOptions options) => new GoogleSignInClient(activity);

        /// <summary>The account the sign-in screen handed back; with none (the user backed out) the task fails.</summary>
        public static Task<GoogleSignInAccount> GetSignedInAccountFromIntentAsync(Intent data) =>
            data?.GetStringExtra(SignInHubActivity.IdToken) is string token
                ? Task.FromResult(new GoogleSignInAccount { IdToken = token })
                : Task.FromException<GoogleSignInAccount>(new Java.Lang.Throwable("Google sign-in was cancelled"));
    }

    /// <summary>Google's account chooser: the device has one Google account, which it signs in with and returns.</summary>
    public class SignInHubActivity : Activity
    {
        internal const string IdToken = "idToken";
        public const string DeviceAccount = "scatternote.user@gmail.com";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var token = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { email = DeviceAccount })));
            Console.WriteLine($"[google] signed in as {DeviceAccount}");
            SetResult(Result.Ok, new Intent().PutExtra(IdToken, token));
            Finish();
        }
    }
}

namespace Plugin.GoogleClient
{
    public static class GoogleClientManager
    {
        /// <summary>The app signs in through GoogleSignIn's client, so no login of the plugin's is waiting.</summary>
        public static void OnAuthCompleted(int requestCode, Result resultCode, Intent data)
        {
        }
    }
}

namespace Plugin.GoogleClient.Shared
{
    // MemAuthService names this namespace and none of its types
    public class GoogleUser
    {
    }
}
