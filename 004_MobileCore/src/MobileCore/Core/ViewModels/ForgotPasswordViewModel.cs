/*
 * Backs a forgot-password form with one email field, validated the same way as account creation:
 * the error flag and message stay clear until the first submit sets HasValidated. A valid submit
 * asks the auth service to send the reset email. Success shows a confirmation whose Ok button
 * dismisses the screen, and failure shows an error alert.
 */
using MobileCore.Core.Alerts;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using ReactiveUI;
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using MobileCore.Core.Services;
using MobileCore.Core.Helpers;

namespace MobileCore.Core.ViewModels
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        private IEmailVerificationService emailVerification => DependencyContainer.Get<IEmailVerificationService>();

        private string emailAddress;

        /// <summary>
        /// Resolves a ForgotPasswordViewModel from the dependency container each time it is read.
        /// </summary>
        public static ForgotPasswordViewModel Instance => DependencyContainer.Get<ForgotPasswordViewModel>();
        public string EmailAddress
        {
            get => emailAddress;
            set
            {
                SetProperty(ref emailAddress, value);
            }
        }

        readonly ObservableAsPropertyHelper<bool> emailHasError;
        public bool EmailHasError => emailHasError.Value;

        readonly ObservableAsPropertyHelper<string> emailErrorMessage;
        public string EmailErrorMessage => emailErrorMessage.Value;

        private bool hasValidated;
        public bool HasValidated
        {
            get => hasValidated;
            private set => SetProperty(ref hasValidated, value);
        }

        /// <summary>
        /// Only the email is checked, so submission depends on EmailHasError alone.
        /// </summary>
        public bool CanSubmit => !EmailHasError;

        public ForgotPasswordViewModel()
        {
            emailAddress = string.Empty;

            // Example: an empty string with HasValidated true gives true; any address the
            // verification service accepts gives false.
            this.WhenAnyValue(x => x.EmailAddress, x => x.HasValidated, (email, validated) => validated && (string.IsNullOrEmpty(email) || !IsValidEmail(email)))
                .ToProperty(this, x => x.EmailHasError, out emailHasError, scheduler: null);

            // Produces the required-field or invalid-address message, or an empty string when
            // there is no error or before the first submit.
            this.WhenAnyValue(x => x.EmailAddress, x => x.HasValidated, (email, validated) => GetEmailErrorMessage(validated, email))
                .ToProperty(this, x => x.EmailErrorMessage, out emailErrorMessage, scheduler: null);

            //Handle exceptions
            emailHasError.ThrownExceptions.Subscribe(ex => Console.WriteLine(ex.Message));
            emailErrorMessage.ThrownExceptions.Subscribe(ex => Console.WriteLine(ex.Message));
        }

        public override async Task Start()
        {
            await base.Start();
            End();
        }

        public async void SendForgotPassword(object sender, EventArgs args)
        {
            // Set first so the error properties are computed for the current email before
            // CanSubmit is checked; a failed check returns without calling the service.
            HasValidated = true;
            if (CanSubmit)
            {
                bool errorOccurred = false;
                try
                {
                    // The using block keeps the busy marker scoped to the request and disposes it
                    // even when the request throws.
                    using (new Busy(this, "ForgotPasswordViewModel.SendForgotPassword"))
                    {
                        await authService.ForgotPassword(EmailAddress);
                    }
                }
                catch (NoInternetException e)
                {
                    // No-internet errors are only shown; other exceptions are also sent to the
                    // error service. Either way, the success message is skipped.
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
                    ShowMessage();
                }
            }
        }

        private void DisplayError(Exception ex)
        {
            AlertHandler.DisplayAlert(new AlertDisplay() { Title = "Error sending forgot password email", Message = ex.Message });
        }

        bool IsValidEmail(string email)
        {
            return emailVerification.VerifyEmail(email);
        }

        protected string GetEmailErrorMessage(bool validated, string email)
        {
            var errorMessage = string.Empty;

            if (validated)
            {
                // The empty check comes first, so the verification service is never called with an
                // empty or null address.
                if (string.IsNullOrEmpty(email))
                    errorMessage = "Email address is a required field";
                else if (!IsValidEmail(email))
                    errorMessage = "Email address is invalid";
            }

            return errorMessage;
        }

        void ShowMessage()
        {
            var alertDisplay = new AlertDisplay()
            {
                Title = "Forgot Password",
                Message = "The reset password link has been sent.",
                ConfirmAction = new AlertAction()
                {
                    ButtonTitle = "Ok",
                    Action = ConfirmShowMessage
                }
            };
            AlertHandler.DisplayAlert(alertDisplay);
        }

        /// <summary>
        /// Runs when Ok is tapped, closing the screen only after the user has seen the
        /// confirmation.
        /// </summary>
        void ConfirmShowMessage()
        {
            router.DismissScreen();
        }
    }
}
