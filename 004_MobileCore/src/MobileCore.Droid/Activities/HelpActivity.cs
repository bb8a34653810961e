/*
 * Onboarding screen built on AppIntro that takes its slides from a help view model resolved from
 * the container. In OnCreate each slide description becomes a HelpSlide fragment: its color text
 * is converted with ToColor and its image name is looked up as a drawable resource id. Done, Skip
 * and GetStarted all close the activity.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using AppIntro;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;
using MobileCore.Core.Container;
using MobileCore.Core.ViewModels;
using MobileCore.Droid.Extensions;
using ReactiveUI;

namespace MobileCore.Droid.Activities {
    public class HelpActivity<TViewModel> : AppIntro.AppIntro, INotifyPropertyChanged, IViewFor<TViewModel>, IActivatableView where TViewModel : BaseHelpViewModel {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        protected TViewModel CreateViewModel() {
            return DependencyContainer.Get<TViewModel>();
        }

        TViewModel viewModel;
        public TViewModel ViewModel {
            get => viewModel;
            set {
                if (viewModel != value) {
                    viewModel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        object IViewFor.ViewModel {
            get => viewModel;
            set => ViewModel = (TViewModel)value;
        }

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            ViewModel = CreateViewModel();

            foreach(var slide in ViewModel.Slides) {
                var color = slide.Color.ToColor();
                var context = this.BaseContext;
                // GetIdentifier returns 0 when the package has no drawable with that name.
                var imageResource = context.Resources.GetIdentifier(slide.Image, "drawable", context.PackageName);
                AddSlide(new HelpSlide(slide.Title, slide.Message, color, imageResource));
            }
        }
        /// <summary>
        /// The public void method taking a View fits a layout onClick attribute; it closes the
        /// screen like Done and Skip do.
        /// </summary>
        public void GetStarted(View v) {
            Finish();
        }
        public override void OnDonePressed() {
            // AppIntro's own handling runs before Finish closes the activity.
            base.OnDonePressed();
            Finish();
        }
        public override void OnSkipPressed() {
            base.OnSkipPressed();
            Finish();
        }
    }
}
