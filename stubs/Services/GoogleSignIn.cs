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

        internal string ServerClientId;

        public class Builder : Java.Lang.Object
        {
            readonly GoogleSignInOptions options = new GoogleSignInOptions();

            public Builder(GoogleSignInOptions options)
            {
            }

            public Builder RequestIdToken(string serverClientId)
            {
                options.ServerClientId = serverClientId;
                return this;
            }

            public Builder RequestEmail() => this;

            public GoogleSignInOptions Build() => options;
        }
    }

    public class GoogleSignInClient : Java.Lang.Object
    {
        internal GoogleSignInClient(Activity activity, GoogleSignInOptions options)
        {
            SignInIntent = new Intent(activity, typeof(SignInHubActivity)).PutExtra(SignInHubActivity.ClientId, options.ServerClientId);
        }

        public Intent SignInIntent { get; }
    }

    public class GoogleSignInAccount : Java.Lang.Object
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string IdToken { get; set; }
    }

    public static class GoogleSignIn
    {
        public static GoogleSignInClient GetClient(Activity activity, GoogleSignInOptions options) => new GoogleSignInClient(activity, options);

        public static Task<GoogleSignInAccount> GetSignedInAccountFromIntentAsync(Intent data) =>
            Task.FromResult(JsonConvert.DeserializeObject<GoogleSignInAccount>(data.GetStringExtra(SignInHubActivity.Account)));
    }

    /// <summary>Google's account chooser: the device has one Google account, which it signs in with and returns.</summary>
    public class SignInHubActivity : Activity
    {
        internal const string ClientId = "client_id", Account = "googleSignInAccount";
        public const string DeviceAccount = "scatternote.user@gmail.com", DeviceAccountId = "110248495921238986420";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var token = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(
                new { sub = DeviceAccountId, email = DeviceAccount, aud = Intent.GetStringExtra(ClientId) })));
            var account = new GoogleSignInAccount { Id = DeviceAccountId, Email = DeviceAccount, IdToken = token };
            Console.WriteLine($"[google] signed in as {DeviceAccount}");
            SetResult(Result.Ok, new Intent().PutExtra(Account, JsonConvert.SerializeObject(account)));
            Finish();
        }
    }
}

namespace Plugin.GoogleClient
{
    public static class GoogleClientManager
    {
        /// <summary>Completes a login the plugin started itself; the app signs in through GoogleSignIn's client,
        /// so nothing of the plugin's is waiting.</summary>
        public static void OnAuthCompleted(int requestCode, Result resultCode, Intent data)
        {
        }
    }
}

namespace Plugin.GoogleClient.Shared
{
    public class GoogleUser
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string IdToken { get; set; }
    }
}
