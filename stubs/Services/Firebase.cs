// Stand-in for Firebase app and auth (Xamarin.Firebase.Common, Xamarin.Firebase.Auth), a service not rebuilt
// here: a local account table in the device's data folder (firebase-auth.json) with the signed-in user, so a
// restart stays signed in; Firebase's refusals and their messages; password reset mails recorded and printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        static FirebaseApp instance;

        public static FirebaseApp InitializeApp(Context context) => instance ??= new FirebaseApp();
    }
}

namespace Firebase.Auth
{
    public class FirebaseAuthException : Exception
    {
        public FirebaseAuthException(string message) : base(message)
        {
        }
    }

    public class FirebaseUser
    {
        public string Uid { get; set; }
        public string Email { get; set; }
    }

    public class AuthCredential : Java.Lang.Object
    {
        internal string IdToken;
    }

    public static class GoogleAuthProvider
    {
        public static AuthCredential GetCredential(string idToken, string accessToken) => new AuthCredential { IdToken = idToken };
    }

    public class FirebaseAuth : Java.Lang.Object
    {
        class Table
        {
            public List<FirebaseUser> Users = new List<FirebaseUser>();
            public Dictionary<string, string> PasswordHashes = new Dictionary<string, string>();
            public string SignedIn;
            public List<string> ResetMails = new List<string>();
        }

        static readonly object fileLock = new object();

        public static FirebaseAuth Instance { get; } = new FirebaseAuth();

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "firebase-auth.json");

        /// <summary>Runs an action on the table; saves it (whole, so that an exit midway leaves the old file) unless only read.</summary>
        static T Use<T>(Func<Table, T> action, bool save = true)
        {
            lock (fileLock)
            {
                var table = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Table>(File.ReadAllText(FilePath)) : new Table();
                var result = action(table);
                if (save)
                {
                    File.WriteAllText(FilePath + ".new", JsonConvert.SerializeObject(table, Formatting.Indented));
                    File.Move(FilePath + ".new", FilePath, true);
                }
                return result;
            }
        }

        static string Hash(string uid, string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(uid + password)));

        static FirebaseUser Find(Table table, string email) =>
            table.Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));

        static FirebaseUser SignIn(Table table, FirebaseUser user)
        {
            table.SignedIn = user.Uid;
            return user;
        }

        static FirebaseUser Add(Table table, string email)
        {
            var user = new FirebaseUser { Uid = Guid.NewGuid().ToString("N").Substring(0, 28), Email = email };
            table.Users.Add(user);
            return user;
        }

        static FirebaseUser Existing(Table table, string email) => Find(table, email)
            ?? throw new FirebaseAuthException("There is no user record corresponding to this identifier. The user may have been deleted.");

        public FirebaseUser CurrentUser => Use(t => t.Users.FirstOrDefault(u => u.Uid == t.SignedIn), false);

        /// <summary>The addresses password reset mails were sent to (not Firebase's: what the host reads).</summary>
        public IReadOnlyList<string> ResetMails => Use(t => t.ResetMails, false);

        /// <summary>
        /// The work runs before the task is made, so a refusal throws from the call itself rather
        /// than faulting the returned task as Firebase's calls do.
        /// </summary>
        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password) => Task.FromResult(Use(t =>
        {
            // Neither the email's form nor the password's length is checked here, unlike Firebase,
            // which refuses malformed addresses and passwords shorter than six characters.
            if (Find(t, email) != null)
                throw new FirebaseAuthException("The email address is already in use by another account.");
            var user = Add(t, email);
            t.PasswordHashes[user.Uid] = Hash(user.Uid, password);
            return SignIn(t, user);
        }));

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password) => Task.FromResult(Use(t =>
        {
            var user = Existing(t, email);
            if (!t.PasswordHashes.TryGetValue(user.Uid, out var hash) || hash != Hash(user.Uid, password))
                throw new FirebaseAuthException("The password is invalid or the user does not have a password.");
            return SignIn(t, user);
        }));

        /// <summary>Signs in the Google account the id token names, adding it on its first sign-in.</summary>
        public Task<FirebaseUser> SignInWithCredentialAsync(AuthCredential credential) => Task.FromResult(Use(t =>
        {
            // The whole token is read here as Base64 JSON whose email field names the account,
            // with no signature check, whereas Firebase verifies a signed Google ID token.
            var email = (string)JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(credential.IdToken)))["email"];
            return SignIn(t, Find(t, email) ?? Add(t, email));
        }));

        public Task SendPasswordResetEmailAsync(string email) => Task.FromResult(Use(t =>
        {
            t.ResetMails.Add(Existing(t, email).Email);
            Console.WriteLine($"[firebase] password reset mail sent to {email}");
            return email;
        }));

        public void SignOut() => Use(t => t.SignedIn = null);
    }
}
