/*
 * Shows a palette of sixteen ColorItem swatches that share one colour selection. SetupColors
 * inflates the layout that holds the swatches and collects each one into ColorItems. Setting
 * ViewModel passes the same IColorable to every swatch. Each swatch writes its colour into that
 * view model when tapped and watches its Color, so one tap moves the check mark to the chosen
 * swatch. Color reports the current choice, or an empty string when there is no view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using ScatterNote.Data.Interfaces;

namespace ScatterNote.Droid.Controls
{
    public class ColorSelector : FrameLayout, INotifyPropertyChanged, IViewFor<IColorable>
    {
        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Derived from the view model, so it raises no PropertyChanged of its own; listeners see
        /// changes only through ViewModel.
        /// </summary>
        public string Color => ViewModel?.Color ?? string.Empty;

        private IColorable viewModel;
        public IColorable ViewModel
        {
            get => viewModel;
            set
            {
                // The same instance assigned again is not pushed to the swatches a second time.
                if (viewModel != value)
                {
                    viewModel = value;

                    // ColorItems is filled by the constructors, so only swatches found during
                    // setup receive the view model.
                    foreach (var item in ColorItems)
                    {
                        item.ViewModel = ViewModel;
                    }

                    NotifyPropertyChanged(nameof(ViewModel));
                }
            }
        }

        object IViewFor.ViewModel
        {
            get => viewModel;
            set => ViewModel = (IColorable)value;
        }

        /// <summary>
        /// Initialised inline so the list exists even when the JNI constructor skips SetupColors.
        /// </summary>
        private List<ColorItem> ColorItems { get; set; } = new List<ColorItem>();
        #endregion

        #region Constructors

        public ColorSelector(Context context) : base(context)
        {
            SetupColors(context);
        }

        public ColorSelector(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetupColors(context);
        }

        public ColorSelector(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            SetupColors(context);
        }

        protected ColorSelector(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Private Methods

        private void SetupColors(Context context)
        {
            // attachToRoot is true, so the FindViewById calls below find the swatches inside this
            // view.
            var view = LayoutInflater.From(context).Inflate(Resource.Layout.layout_colorselector, this, true);

            // The order of these calls is the order of ColorItems; each ID names one of the
            // sixteen swatches in layout_colorselector.
            SetColorItem(Resource.Id.colorselector_colorsblock_red);
            SetColorItem(Resource.Id.colorselector_colorsblock_orange);
            SetColorItem(Resource.Id.colorselector_colorsblock_green);
            SetColorItem(Resource.Id.colorselector_colorsblock_blue);

            SetColorItem(Resource.Id.colorselector_colorsblock_pink);
            SetColorItem(Resource.Id.colorselector_colorsblock_yellow);
            SetColorItem(Resource.Id.colorselector_colorsblock_lime);
            SetColorItem(Resource.Id.colorselector_colorsblock_lightblue);

            SetColorItem(Resource.Id.colorselector_colorsblock_purple);
            SetColorItem(Resource.Id.colorselector_colorsblock_teal);
            SetColorItem(Resource.Id.colorselector_colorsblock_brown);
            SetColorItem(Resource.Id.colorselector_colorsblock_white);

            SetColorItem(Resource.Id.colorselector_colorsblock_gray);
            SetColorItem(Resource.Id.colorselector_colorsblock_darkblue);
            SetColorItem(Resource.Id.colorselector_colorsblock_black);
            SetColorItem(Resource.Id.colorselector_colorsblock_default);
        }

        private void SetColorItem(int resourceId)
        {
            // Each found swatch was inflated with its XML attributes, so its colour and ColorText
            // are already set.
            var colorItem = FindViewById<ColorItem>(resourceId);
            ColorItems.Add(colorItem);
        }
        #endregion
    }
}
