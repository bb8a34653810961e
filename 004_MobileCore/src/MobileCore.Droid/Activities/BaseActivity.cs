/*
 * Base Android activity that ties a ReactiveUI view model to its screen. OnCreate starts
 * Xamarin.Essentials, gets the view model from the dependency container and makes this activity
 * its alert and keyboard handler. OnResume records the activity as the app's top presenter, then
 * resumes the view model. ViewModel is null until OnCreate runs, so OnResume relies on Android
 * calling OnCreate first.
 */
using System;
using System.ComponentModel;
using System.Runtime;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

using MobileCore.Core.Alerts;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Extensions;
using ReactiveUI;
using MobileCore.Core.ViewModels;
using MobileCore.Core.Routing;
using MobileCore.Core.Container;
using Android.Views.InputMethods;

namespace MobileCore.Droid.Activities {
    public abstract class BaseActivity<TViewModel>
        : Activity,
          IKeyboardHandler,
          IScreenPresentationHandler,
          IAlertHandler,
          INotifyPropertyChanged,
          IViewFor<TViewModel>,
          IActivatableView
          where TViewModel : BaseViewModel {
        /// <summary>
        /// Looked up in the container on every access, not cached in a field.
        /// </summary>
        protected IMainThreadService mainThread => DependencyContainer.Get<IMainThreadService>();
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Resolved by the concrete view model type; OnCreate calls it once and stores the result
        /// in ViewModel.
        /// </summary>
        protected TViewModel CreateViewModel() {
            return DependencyContainer.Get<TViewModel>();
        }

        protected MCToolbar Toolbar;

        TViewModel viewModel;
        /// <summary>
        /// PropertyChanged fires only when the reference changes, so assigning the same instance
        /// again raises nothing.
        /// </summary>
        public TViewModel ViewModel {
            get => viewModel;
            set {
                if (viewModel != value) {
                    viewModel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The non-generic setter casts, so a value of another type throws InvalidCastException;
        /// null passes through.
        /// </summary>
        object IViewFor.ViewModel {
            get => viewModel;
            set => ViewModel = (TViewModel) value;
        }

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // Essentials is started before the view model exists, so it is already set up while
            // the view model is being built.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            
            ViewModel = CreateViewModel();
            // Set right after creation, so the view model can show alerts and hide the keyboard
            // from then on.
            ViewModel.AlertHandler = this;
            ViewModel.KeyboardHandler = this;
        }
        protected override void OnResume() {
            base.OnResume();
            (this.ApplicationContext as IApp).SetTopPresenter(this);
            // Runs on every return to the foreground, not only the first time the screen is shown.
            ViewModel.Resume();
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) {
            // Essentials gets the result first so its pending permission requests can complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public void DisplayAlert(AlertDisplay alertDisplay) {
            this.DisplayAlertDialog(alertDisplay);
        }
        public void DisplayConfirmation(AlertDisplay dialog) {
            this.DisplayConfirmationDialog(dialog);
        }
        public void Present(IScreenPresentationHandler screen, NavigationType navigationType) {
        }

        public void HideKeyboard() {
            var inputMethodManager = GetSystemService(InputMethodService) as InputMethodManager;
            // Does nothing when no view has focus or the input method is not taking text.
            if (CurrentFocus != null && inputMethodManager.IsAcceptingText) {
                inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }
    }
}
