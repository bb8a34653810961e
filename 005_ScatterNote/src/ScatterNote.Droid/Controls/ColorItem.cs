/*
 * Shows one tappable colour swatch that ticks itself when a shared IColorable holds its colour.
 * The constructors inflate a card layout, then read the swatch colour from XML attributes and keep
 * it as text in ColorText. The ViewModel setter shows a check image while ViewModel.Color equals
 * ColorText. A tap writes ColorText into that same view model, so each swatch watching it updates
 * its check. SetupCard must run before SetupColorItem, which uses the card field. The check image
 * and ColorText are only set in SetupColorItem, which only the constructors taking attributes
 * call.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MobileCore.Core.Extensions;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Converters;
using MobileCore.Droid.Extensions;
using ReactiveUI;
using ScatterNote.Data.Interfaces;
using ScatterNote.Droid.Converters;

namespace ScatterNote.Droid.Controls
{
    public class ColorItem : FrameLayout, INotifyPropertyChanged, IViewFor<IColorable>
    {
        #region Private Fields

        private MCCardView coloritem_cardview;
        MCImageView coloritem_check_image;
        #endregion

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Text form of the swatch colour, produced by StringFromColor and compared with
        /// ViewModel.Color to decide whether the check shows.
        /// </summary>
        public string ColorText { get; private set; }

        private IColorable viewModel;
        public IColorable ViewModel
        {
            get => viewModel;
            set
            {
                // Reference comparison: assigning the same instance again adds no second binding
                // and raises no event.
                if (viewModel != value)
                {
                    viewModel = value;

                    // Sets the check from the current Color straight away; the binding below then
                    // keeps it in step as Color changes.
                    coloritem_check_image.Visibility = ViewModel.Color == ColorText ? ViewStates.Visible : ViewStates.Gone;

                    // The converter is built with this swatch's ColorText, so each swatch maps the
                    // shared Color to its own visibility.
                    this.OneWayBind(ViewModel, vm => vm.Color, v => v.coloritem_check_image.Visibility, null, new StringMatchToVisibilityConverter(ColorText));

                    NotifyPropertyChanged(nameof(ViewModel));
                }
            }
        }

        /// <summary>
        /// Untyped access for ReactiveUI forwards to the typed setter; a value that is not an
        /// IColorable makes the cast throw InvalidCastException.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => viewModel;
            set => ViewModel = (IColorable)value;
        }
        #endregion

        #region Constructors

        public ColorItem(Context context) : base(context)
        {
            SetupCard(context);
        }

        public ColorItem(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetupCard(context);
            SetupColorItem(context, attrs);
        }

        public ColorItem(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            SetupCard(context);
            SetupColorItem(context, attrs);
        }

        protected ColorItem(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Private Methods

        private void SetupCard(Context context)
        {
            // attachToRoot is true, so the layout becomes a child of this FrameLayout and
            // FindViewById searches start from it.
            var view = LayoutInflater.From(context).Inflate(Resource.Layout.layout_coloritem, this, true);

            coloritem_cardview = view.FindViewById<MCCardView>(Resource.Id.coloritem_cardview);
        }

        private void SetupColorItem(Context context, IAttributeSet attrs)
        {
            // Reads the ColorItem styleable set from the XML attributes; a missing color attribute
            // falls back to white.
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.ColorItem);

            var color = typedArray.GetColor(Resource.Styleable.ColorItem_color, Color.White);
            // The TypedArray is recycled once the colour is read, before any other use of it.
            typedArray.Recycle();

            coloritem_cardview.CardColor = color;

            ColorText = color.StringFromColor();

            coloritem_check_image = coloritem_cardview.FindViewById<MCImageView>(Resource.Id.coloritem_check_image);

            // Tints the check through NotebookTitleColorConverter: dark grey (32,32,32) on bright
            // swatches, white on the rest.
            coloritem_check_image.Color = ConverterHelper.Convert(ColorText, new NotebookTitleColorConverter());

            // A white swatch gets a one-pixel stroke so the card has an outline.
            if (ColorText.IsWhite())
            {
                coloritem_cardview.StrokeWidth = Resources.GetDimensionPixelSize(Resource.Dimension.one_pixel);
            }
            Click += ColorItem_Click;
        }

        private void ColorItem_Click(object sender, EventArgs e)
        {
            // An unbound swatch ignores taps.
            if (ViewModel != null)
                ViewModel.Color = ColorText;
        }
        #endregion
    }
}
