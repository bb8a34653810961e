/*
 * Drives the start screen: on first use it sends the user to the intro, and it offers Google
 * login, account creation and the privacy and terms pages. Login failures are shown in an alert.
 * Errors other than NoInternetException are also reported. When the screen resumes with a
 * logged-in user, it is dismissed and navigation restarts from the initial screen.
 */
using System;
using System.Threading.Tasks;
using MobileCore.Core.Routing;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Core.Alerts;
using MobileCore.Core.Services;
using MobileCore.Core.ViewModels;
using PerpetualEngine.Storage;
using MobileCore.Core.Container;
using MobileCore.Core.Helpers;
using ScatterNote.Core.Routing;

namespace ScatterNote.Core.ViewModels
{
    public class StartViewModel : BaseViewModel
    {
        private IAppNameService appName => DependencyContainer.Get<IAppNameService>();
        private IAuthService auth => DependencyContainer.Get<IAuthService>();

        public StartViewModel()
        {
        }

        public override async Task Start()
        {
            await base.Start();

            var simpleStorage = SimpleStorage.EditGroup("ScatterNote");
            // Defaults to true when the key has never been stored, so only the very first launch
            // sees the intro.
            var firstUse = simpleStorage.Get("FirstUse", true);
            if (firstUse)
            {
                // Cleared before navigating so the intro is not shown again on later starts.
                simpleStorage.Put("FirstUse", false);
                router.NavigateTo(Screen.Intro.ToString(), ScreenPresentationHandler);
            }

            End();
        }

        public async Task LoginWithGoogle()
        {
            try
            {
                using (new Busy(this , $"{nameof(StartViewModel)}.{nameof(LoginWithGoogle)}"))
                    await auth.GoogleLogin();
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
        }

        public async Task OnGoogleLogin(string token)
        {
            try
            {
                using (new Busy(this, $"{nameof(StartViewModel)}.{nameof(LoginWithGoogle)}"))
                    await auth.OnGoogleLogin(token);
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
        }

        /// <summary>
        /// Shows the exception message as is under a fixed title.
        /// </summary>
        private void DisplayError(Exception ex)
        {
            AlertHandler.DisplayAlert(new AlertDisplay()
            {
                Title = "Unable to log in",
                Message = ex.Message,
            });
        }

        public void LoginTapEventHandler()
        {
            router.NavigateTo(Screen.Login.ToString(), ScreenPresentationHandler);
        }

        public void CreateAccountTapEventHandler()
        {
            router.NavigateTo(Screen.CreateAccount.ToString(), ScreenPresentationHandler);
        }

        public Task OpenPrivacyPolicy()
        {
            // The Uri constructor throws if the configured address is not a valid absolute URI.
            return OpenBrowser(new Uri(appName.PrivacyPolicy));
        }

        public Task OpenTerms()
        {
            return OpenBrowser(new Uri(appName.Terms));
        }

        public override async Task Resume()
        {
            await base.Resume();

            // Covers returning from a login flow: once logged in, the start screen closes and the
            // initial screen is reset.
            if (authService.IsLoggedIn)
            {
                router.DismissScreen();
                router.ResetInitialScreen(router.GetInitialScreen());
            }
        }
    }
}
