/*
 * ImageView with ImageResource and Color properties, so a drawable id and a tint can be assigned
 * as plain property values, as MCToolbar does for its buttons.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace MobileCore.Droid.Controls
{
    public class MCImageView : ImageView
    {
        public MCImageView(Context context) : base(context)
        {
        }

        public MCImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MCImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public MCImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected MCImageView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The setter only loads the drawable; the getter returns 0 and does not reflect it.
        /// </summary>
        public int ImageResource
        {
            get { return 0; }
            set { SetImageResource(value); }
        }

        /// <summary>
        /// Tints the image through SetColorFilter; reading the property gives white whatever was
        /// set.
        /// </summary>
        public Color Color
        {
            get { return Color.White; }
            set { SetColorFilter(value); }
        }
    }
}
