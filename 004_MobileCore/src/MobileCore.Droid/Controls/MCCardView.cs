/*
 * Material card view with extra properties that set the card background from a color string, a
 * Color or a color resource id, so bindings can target any of the three forms.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using MobileCore.Droid.Extensions;

namespace MobileCore.Droid.Controls
{
    public class MCCardView : Google.Android.Material.Card.MaterialCardView
    {
        public MCCardView(Context context) : base(context)
        {
        }

        public MCCardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MCCardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected MCCardView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The setter parses the string with the ToColor extension; the getter returns the current
        /// background's default color as a decimal integer string, not in the input format.
        /// </summary>
        public string CardTextColor { get => CardBackgroundColor.DefaultColor.ToString(); set => SetCardBackgroundColor((int)value.ToColor()); }

        public Color CardColor { get => Color.White; set => SetCardBackgroundColor((int)value); }

        public int CardColorResource { get => (int)Color.White; set => SetCardBackgroundColor(this.Context.GetColor(value)); }
    }
}
