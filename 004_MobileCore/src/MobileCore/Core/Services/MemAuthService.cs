/*
 * Implements IAuthService with no backend: every task completes at once, and the login methods
 * only set IsLoggedIn and raise OnLoggedIn. Logout clears the flag and raises OnLoggedOut, so
 * LoginViewModel sees a successful login for any credentials.
 */
using MobileCore.Core.Services.Interfaces;
using System;
using System.Threading.Tasks;
using Plugin.GoogleClient;
using Plugin.GoogleClient.Shared;
using MobileCore.Core.Container;

namespace MobileCore.Core.Services
{
    /* used to test UI */
    public class MemAuthService : IAuthService
    {
        protected ISubscriptionService subscriptionManager => DependencyContainer.Get<ISubscriptionService>();

        public MemAuthService()
        {
        }


        /// <summary>
        /// Both events are raised synchronously inside the calls, before the returned task, so
        /// handlers run on the caller's thread.
        /// </summary>
        public event EventHandler OnLoggedIn;
        public event EventHandler OnLoggedOut;

        public string UserId => "bruh";

        public Task CreateAccount(string email, string password)
        {
            return Task.CompletedTask;
        }

        public Task ForgotPassword(string email)
        {
            return Task.CompletedTask;
        }

        public Task Login(string email, string password, IAlertHandler alertHandler)
        {
            this.IsLoggedIn = true;
            OnLoggedIn?.Invoke(this, new EventArgs());
            return Task.CompletedTask;
        }

        public void Logout()
        {
            this.IsLoggedIn = false;
            OnLoggedOut?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Completes without changing login state; only the OnGoogleLogin overloads mark the user
        /// logged in.
        /// </summary>
        public Task GoogleLogin()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Starts true, so a fresh instance already reports a signed-in user until Logout runs.
        /// </summary>
        public bool IsLoggedIn { get; set; } = true;

        public Task OnGoogleLogin()
        {
            this.IsLoggedIn = true;
            OnLoggedIn?.Invoke(this, new EventArgs());
            return Task.CompletedTask;
        }

        public Task OnGoogleLogin(string token)
        {
            this.IsLoggedIn = true;
            OnLoggedIn?.Invoke(this, new EventArgs());
            return Task.CompletedTask;
        }
    }
}
