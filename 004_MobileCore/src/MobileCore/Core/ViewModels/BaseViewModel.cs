/*
 * Common base for screen view models: it resolves shared services from the dependency container on
 * each access, tracks busy and subscription state as change-notifying properties, and offers
 * navigation, sign-out, subscription prompts and browser launching. Derived models override Start,
 * await the base to run the subscription check, then call End to raise OnViewModelLoaded for
 * listeners.
 */
using MobileCore.Core.Alerts;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using System.Threading.Tasks;
using MobileCore.Core.Routing;
using System;
using MobileCore.Data;
using MobileCore.Core.Helpers;
using Xamarin.Essentials;

namespace MobileCore.Core.ViewModels
{
    public class BaseViewModel : BaseReactiveModel, IBusyHandler
    {
        /// <summary>
        /// Each of these getters asks the container again on every use instead of keeping the
        /// service in a field.
        /// </summary>
        protected IRouter router => DependencyContainer.Get<IRouter>();
        protected IToastService toast => DependencyContainer.Get<IToastService>();
        protected ICacheService cacheService => DependencyContainer.Get<ICacheService>();
        protected IAuthService authService => DependencyContainer.Get<IAuthService>();
        protected IErrorService errorService => DependencyContainer.Get<IErrorService>();
        protected ISubscriptionService subscriptionService => DependencyContainer.Get<ISubscriptionService>();
        public event EventHandler OnViewModelLoaded;
        /// <summary>
        /// These handlers are assigned from outside; methods that show alerts or navigate use them
        /// and expect them to be set first.
        /// </summary>
        public IAlertHandler AlertHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IScreenPresentationHandler ScreenPresentationHandler { get; set; }
        public int OperationCounter { get; set; }

        private bool _isBusy;
        private bool _hasSubscription;


        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                SetProperty(ref _isBusy, value);
            }
        }

        public bool HasSubscription
        {
            get => _hasSubscription;
            set
            {
                SetProperty(ref _hasSubscription, value);
            }
        }

        protected BaseViewModel()
        {
            
        }

        public virtual Task Start()
        {
            return CheckForSubscription();
        }

        /// <summary>
        /// Only logged-in users are checked; otherwise HasSubscription keeps its last value. Any
        /// exception, including one from the service, is passed to the error service instead of
        /// propagating to the caller.
        /// </summary>
        public async Task CheckForSubscription()
        {
            try
            {
                if (authService.IsLoggedIn)
                {
                    // The using block disposes the busy marker even when CheckSubscription throws.
                    using (new Busy(this, "BaseViewModel.Start"))
                    {

                        HasSubscription = await subscriptionService.CheckSubscription();
                    }
                }
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        public virtual void End()
        {
            // Signals that loading has finished; derived Start overrides call this last.
            OnViewModelLoaded?.Invoke(this, new EventArgs());
        }

        public virtual Task Resume()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Logout and cache clearing both run before navigation is reset to the Start screen.
        /// </summary>
        public async void SignOut(object sender, EventArgs args)
        {
            authService.Logout();
            cacheService.DeleteAll();
            router.ResetInitialScreen("Start");
        }

        public void Navigate(string screen)
        {
            router.NavigateTo(screen, ScreenPresentationHandler, null, NavigationType.Modal);
        }

        /// <summary>
        /// Shows a confirmation with two buttons: confirming opens the Subscription screen modally,
        /// and declining has no action.
        /// </summary>
        protected virtual void ShowSubscriptionMessage(string message)
        {
            AlertHandler.DisplayConfirmation(new AlertDisplay()
            {
                Title = "Subscription Required",
                Message = message,
                ConfirmAction = new AlertAction()
                {
                    ButtonTitle = "View Subscription Offers",
                    Action = GetSubscription
                },
                DenyAction = new AlertAction()
                {
                    ButtonTitle = "Maybe Later",
                    Action = null
                }
            });
        }

        void GetSubscription()
        {
            router.NavigateTo("Subscription", ScreenPresentationHandler, null, NavigationType.Modal);
        }

        public virtual void ExitScreen(Action completedAction = null)
        {
            router.DismissScreen(ScreenPresentationHandler, completedAction);
        }

        /// <summary>
        /// Opens the URI in the system's preferred browser; any failure is caught here, so the
        /// returned task completes without error.
        /// </summary>
        protected async Task OpenBrowser(Uri uri)
        {
            try
            {
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }
    }
}
