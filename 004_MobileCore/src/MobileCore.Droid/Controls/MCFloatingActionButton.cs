/*
 * Material floating action button with a settable BackgroundColor that takes a color resource id
 * and applies it as the background tint.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace MobileCore.Droid.Controls
{
    public class MCFloatingActionButton : Google.Android.Material.FloatingActionButton.FloatingActionButton
    {
        public MCFloatingActionButton(Context context) : base(context)
        {
        }

        public MCFloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MCFloatingActionButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected MCFloatingActionButton(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Only the setter affects the button: it resolves the id through the context into a color
        /// state list, while the getter returns a fixed white.
        /// </summary>
        public int BackgroundColor
        {
            get { return (int)Color.White; }
            set { BackgroundTintList = this.Context.GetColorStateList(value); }
        }
    }
}
