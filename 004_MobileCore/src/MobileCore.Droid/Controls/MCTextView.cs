/*
 * TextView with two settable text color properties, one taking a Color directly and one taking a
 * color resource id, so either form can be bound.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace MobileCore.Droid.Controls
{
    public class MCTextView : TextView
    {
        public MCTextView(Context context) : base(context)
        {
        }

        public MCTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MCTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public MCTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected MCTextView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Color TextColor
        {
            get { return Color.White; }
            set { SetTextColor(value); }
        }

        /// <summary>
        /// The id is resolved through the context into a color state list, which keeps any
        /// state-dependent colors the resource defines; the getter returns a fixed white.
        /// </summary>
        public int TextColorResource
        {
            get { return (int)Color.White; }
            set { SetTextColor(Context.GetColorStateList(value)); }
        }
    }
}
