/*
 * Backs the login screen: validation errors stay hidden until the first sign-in attempt sets
 * HasValidated, and after that the derived error properties recompute on every edit. Sign-in calls
 * the auth service's Login inside a Busy scope. If the user is then logged in, it tags App Center
 * with the user id and resets the initial screen to "Main". Every error shows an alert, and only
 * errors other than NoInternetException are also reported.
 */
using System;
using ReactiveUI;
using System.Threading.Tasks;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using System.Reactive.Linq;
using Microsoft.AppCenter;
using MobileCore.Core.Services;
using MobileCore.Core.Helpers;
using MobileCore.Core.Alerts;
using MobileCore.Core.Routing;

namespace MobileCore.Core.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the container on each access rather than held in a field.
        /// </summary>
        private IEmailVerificationService emailVerification => DependencyContainer.Get<IEmailVerificationService>();
        string emailAddress;
        public string EmailAddress
        {
            get { return this.emailAddress; }
            set { this.SetProperty(ref this.emailAddress, value); }
        }

        readonly ObservableAsPropertyHelper<bool> emailHasError;
        public bool EmailHasError => this.emailHasError.Value;

        readonly ObservableAsPropertyHelper<string> emailErrorMessage;
        public string EmailErrorMessage => this.emailErrorMessage.Value;

        string password;
        public string Password
        {
            get { return this.password; }
            set { this.SetProperty(ref this.password, value); }
        }

        readonly ObservableAsPropertyHelper<bool> passwordHasError;
        public bool PasswordHasError => this.passwordHasError.Value;

        bool hasValidated;
        public bool HasValidated
        {
            get { return this.hasValidated; }
            private set { this.SetProperty(ref this.hasValidated, value); }
        }

        /// <summary>
        /// Computed on each read from the two error flags, and raises no change notification of its
        /// own.
        /// </summary>
        public bool CanSubmit => !this.EmailHasError && !this.PasswordHasError;

        public LoginViewModel()
        {
            // The backing fields start empty instead of null, and the pipelines below pick these
            // values up when they subscribe.
            this.emailAddress = string.Empty;
            this.password = string.Empty;

            this.emailHasError = this
                .WhenAnyValue(
                    x => x.EmailAddress,
                    x => x.HasValidated,
                    (email, validated) =>
                    {
                        // Before the first submit, validated is false, so the flag stays false
                        // whatever is typed; afterwards "" or "a@b" sets it.
                        return validated && (string.IsNullOrEmpty(email) || !this.IsValidEmail(email));
                    })
                .ToProperty(this, x => x.EmailHasError);

            this.emailErrorMessage = this
                .WhenAnyValue(
                    x => x.EmailAddress,
                    x => x.HasValidated,
                    (email, validated) =>
                    {
                        // Applies the same email rules as EmailHasError, so the message is empty
                        // exactly when that flag is false.
                        return this.GetEmailErrorMessage(validated, email);
                    })
                .ToProperty(this, x => x.EmailErrorMessage);

            this.passwordHasError = this
                .WhenAnyValue(
                    x => x.Password,
                    x => x.HasValidated,
                    (pass, validated) =>
                    {
                        return validated && string.IsNullOrEmpty(pass);
                    })
                .ToProperty(this, x => x.PasswordHasError);

            // Errors thrown inside the pipelines, such as from the email verifier, go to the
            // console; without these subscriptions ReactiveUI would send them to its default
            // exception handler.
            this.emailHasError.ThrownExceptions.Subscribe(ex => { Console.WriteLine($"{ex.Message}"); });
            this.emailErrorMessage.ThrownExceptions.Subscribe(ex => { Console.WriteLine($"{ex.Message}"); });
            this.passwordHasError.ThrownExceptions.Subscribe(ex => { Console.WriteLine($"{ex.Message}"); });
        }

        public async override Task Start()
        {
            await base.Start();
            this.End();
        }

        private bool IsValidEmail(string email)
        {
            return emailVerification.VerifyEmail(email);
        }

        protected string GetEmailErrorMessage(bool validated, string email)
        {
            var msg = string.Empty;
            if (validated)
            {
                if (string.IsNullOrEmpty(email))
                {
                    msg = "Email address is a required field";
                }
                else if (!this.IsValidEmail(email))
                {
                    msg = "Email address is invalid";
                }
            }
            return msg;
        }

        public void ForgotPasswordTapEventHandler(object sender, EventArgs args)
        {
            // Navigates by screen name using this view model's presentation handler.
            router.NavigateTo("ForgotPassword", this.ScreenPresentationHandler);
        }

        public void CreateAccountTapEventHandler(object sender, EventArgs args)
        {
            router.NavigateTo("CreateAccount", this.ScreenPresentationHandler);
        }

        public async void SignInTapEventHandler()
        {
            // Setting this first turns validation on, so a failed check shows its errors and no
            // login request is sent.
            this.HasValidated = true;
            if (this.CanSubmit)
            {
                try
                {
                    // The Busy scope ends before the login check below, so the busy indicator
                    // clears before any navigation.
                    using (new Busy(this, "LoginViewModel.SignInTapEventHandler"))
                    {
                        await this.authService.Login(this.EmailAddress, this.Password, AlertHandler);
                    }
                }
                catch (NoInternetException ex)
                {
                    DisplayError(ex);
                }
                catch (Exception ex)
                {
                    DisplayError(ex);
                    errorService.ReportError(ex);
                }

                try
                {
                    // Every Login failure is caught above, so this block always runs, and
                    // navigation depends only on IsLoggedIn, not on whether Login threw.
                    if (this.authService.IsLoggedIn)
                    {
                        // Tags later App Center reports with the signed-in user before resetting
                        // the initial screen to "Main".
                        AppCenter.SetUserId(this.authService.UserId);
                        router.ResetInitialScreen("Main");
                    }
                }
                catch (NoInternetException ex)
                {
                    DisplayError(ex);
                }
                catch (Exception ex)
                {
                    DisplayError(ex);
                    this.errorService.ReportError(ex);
                }
            }
        }

        private void DisplayError(Exception ex)
        {
            this.AlertHandler.DisplayAlert(new AlertDisplay { Title = "Unable to log in", Message = ex.Message });
        }

        public async override Task Resume()
        {
            await base.Resume();
            // If the user is already logged in when this screen resumes, it dismisses itself and
            // resets to the router's initial screen.
            if (this.authService.IsLoggedIn)
            {
                router.DismissScreen();
                router.ResetInitialScreen(this.router.GetInitialScreen());
            }
        }
    }
}
