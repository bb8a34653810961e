/*
 * Shows a color picker over a shared IColorable and closes after the first change to that object's
 * Color. The constructor hides the keyboard, gives the same object to the ColorSelector, and
 * subscribes to its Color. The subscription is disposed when the view detaches, so later changes
 * no longer reach a closed popup.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Controls.Popups;
using MobileCore.Droid.Converters;
using ReactiveUI;
using ScatterNote.Data.Interfaces;

namespace ScatterNote.Droid.Controls.Popups
{
    public class ColorPopupWindow : BasePopupWindow,INotifyPropertyChanged, IViewFor<IColorable>
    {
        ColorSelector colorpopup_color_selector;
        readonly IDisposable colorChanged;

        IColorable viewModel;
        /// <summary>
        /// Raises PropertyChanged only when a different instance is assigned, so WhenAnyValue paths
        /// that go through ViewModel see the swap.
        /// </summary>
        public IColorable ViewModel
        {
            get => viewModel;
            set
            {
                if (viewModel != value)
                {
                    viewModel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        object IViewFor.ViewModel
        {
            get => viewModel;
            // A value that is not an IColorable throws InvalidCastException here.
            set => ViewModel = (IColorable)value;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ColorPopupWindow(IColorable viewModel, Activity activity, IKeyboardHandler keyboardHandler)
            : base(activity, Resource.Layout.popup_color)
        {
            ViewModel = viewModel;

            keyboardHandler.HideKeyboard();

            Id = Resource.Id.colorpopup_popup;

            colorpopup_color_selector = FindViewById<ColorSelector>(Resource.Id.colorpopup_color_selector);
            colorpopup_color_selector.ViewModel = viewModel;

            // WhenAnyValue emits the current value as soon as it is subscribed. Skip(1) drops that
            // value so the popup does not close as soon as it opens; only a real change closes it.
            colorChanged = this.WhenAnyValue(x => x.ViewModel.Color).Skip(1)
                  .Subscribe(x =>
                  {
                      ChangeColor(x);
                  });

            Title = "Select Color";
        }

        /// <summary>
        /// Announces the change under the path name "ViewModel.BackgroundColor", then closes the
        /// popup.
        /// </summary>
        protected void ChangeColor(string color)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ViewModel.BackgroundColor"));
            CloseWindow();
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            // closed: the shared colour holder lets go of this popup
            colorChanged.Dispose();
        }
    }
}
