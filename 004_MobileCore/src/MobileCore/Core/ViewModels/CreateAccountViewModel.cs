/*
 * Backs an account sign-up form. Email and password fields feed ReactiveUI pipelines that compute
 * error flags and an email message, but only after the first submit attempt sets HasValidated. If
 * no error remains, the tap handler creates the account through the auth service, records the user
 * id with App Center and resets navigation to the main screen. Any failure is shown in an alert.
 */
using MobileCore.Core.Alerts;
using MobileCore.Core.Container;
using MobileCore.Core.Helpers;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using System;
using ReactiveUI;
using Microsoft.AppCenter;

namespace MobileCore.Core.ViewModels
{
    public class CreateAccountViewModel : BaseViewModel
    {
        private IEmailVerificationService emailVerification => DependencyContainer.Get<IEmailVerificationService>();

        private string emailAddress;
        public string EmailAddress
        {
            get => emailAddress;
            set
            {
                SetProperty(ref emailAddress, value);
            }
        }

        /// <summary>
        /// Read-only outputs of the pipelines built in the constructor, recomputed whenever the
        /// email, password or HasValidated changes.
        /// </summary>
        readonly ObservableAsPropertyHelper<bool> emailHasError;
        public bool EmailHasError => emailHasError.Value;

        readonly ObservableAsPropertyHelper<string> emailErrorMessage;
        public string EmailErrorMessage => emailErrorMessage.Value;

        private string password;
        public string Password
        {
            get => password;
            set
            {
                SetProperty(ref password, value);
            }
        }

        readonly ObservableAsPropertyHelper<bool> passwordHasError;
        public bool PasswordHasError => passwordHasError.Value;

        private bool hasValidated;
        public bool HasValidated
        {
            get => hasValidated;
            private set => SetProperty(ref hasValidated, value);
        }

        /// <summary>
        /// Computed on each read from the current error flags; before the first submit both flags
        /// are false, so this is true.
        /// </summary>
        public bool CanSubmit => !EmailHasError && !PasswordHasError;

        public CreateAccountViewModel()
        {
            emailAddress = string.Empty;
            password = string.Empty;

            // Example: while HasValidated is false, every input gives false; once it is true, an
            // empty email or one the verification service rejects gives true.
            this.WhenAnyValue(x => x.EmailAddress, x => x.HasValidated, (email, validated) => validated && (string.IsNullOrEmpty(email) || !IsValidEmail(email)))
                .ToProperty(this, x => x.EmailHasError, out emailHasError, scheduler: null);

            // Same inputs as above, mapped to the text shown for the field; empty text means no
            // error.
            this.WhenAnyValue(x => x.EmailAddress, x => x.HasValidated, (email, validated) => GetEmailErrorMessage(validated, email))
                .ToProperty(this, x => x.EmailErrorMessage, out emailErrorMessage, scheduler: null);

            this.WhenAnyValue(x => x.Password, x => x.HasValidated, (pass, validated) => validated && string.IsNullOrEmpty(pass))
                .ToProperty(this, x => x.PasswordHasError, out passwordHasError, scheduler: null);


            //Handle exceptions
            emailHasError.ThrownExceptions.Subscribe(ex => Console.WriteLine(ex.Message));
            // Exceptions thrown inside a pipeline are written to the console here.
            emailErrorMessage.ThrownExceptions.Subscribe(ex => Console.WriteLine(ex.Message));
            passwordHasError.ThrownExceptions.Subscribe(ex => Console.WriteLine(ex.Message));
        }

        public override async System.Threading.Tasks.Task Start()
        {
            await base.Start();
            End();
        }

        bool IsValidEmail(string email)
        {
            return emailVerification.VerifyEmail(email);
        }

        /// <summary>
        /// Emptiness is checked before the verification service is called, so the service never
        /// receives an empty or null address; before validation this returns an empty string.
        /// </summary>
        protected string GetEmailErrorMessage(bool validated, string email)
        {
            var errorMessage = string.Empty;

            if (validated)
            {
                if (string.IsNullOrEmpty(email))
                    errorMessage = "Email address is a required field";
                else if (!IsValidEmail(email))
                    errorMessage = "Email address is invalid";
            }

            return errorMessage;
        }

        public async void CreateAccountButtonTapEventHandler(object sender, EventArgs args)
        {
            // Turning validation on first makes the error properties reflect the current input
            // before CanSubmit is read.
            HasValidated = true;
            if (CanSubmit)
            {
                bool errorOccurred = false;
                try
                {
                    using (new Busy(this, "CreateAccountViewModel.CreateAccountButtonTapEventHandler"))
                    {
                        await authService.CreateAccount(EmailAddress, Password);
                        // If CreateAccount returns without throwing but no user is logged in, no
                        // screen reset happens, yet the screen is still dismissed below.
                        if (authService.IsLoggedIn)
                        {
                            AppCenter.SetUserId(authService.UserId);
                            router.ResetInitialScreen("Main");
                        }
                    }
                }
                catch (NoInternetException e)
                {
                    // Connectivity failures are only shown to the user; every other exception is
                    // also reported to the error service.
                    errorOccurred = true;
                    DisplayError(e);
                }
                catch (Exception ex)
                {
                    errorOccurred = true;
                    DisplayError(ex);
                    errorService.ReportError(ex);
                }

                if (!errorOccurred)
                {
                    router.DismissScreen();
                }
            }
        }

        private void DisplayError(Exception ex)
        {
            AlertHandler.DisplayAlert(new AlertDisplay() { Title = "Error Creating Account", Message = ex.Message });
        }
    }
}
