/*
 * ShimmerLayout whose Shimmer flag starts or stops the shimmer animation when assigned, so a
 * binding can drive the loading effect with a single bool.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace MobileCore.Droid.Controls
{
    public class MCShimmerLayout : Supercharge.ShimmerLayout
    {
        private bool _shimmer = false;

        public bool Shimmer 
        {
            get { return _shimmer; }
            // Unlike LoadingSpinner.Spinning, each assignment calls start or stop even when the
            // value is unchanged, and the field is stored before that call.
            set 
            { 
                _shimmer = value; 
                if (_shimmer)
                {
                    StartShimmerAnimation();
                }
                else
                {
                    StopShimmerAnimation();
                }
            } 
        }

        public MCShimmerLayout(Context p0) : base(p0)
        {
        }

        public MCShimmerLayout(Context p0, IAttributeSet p1) : base(p0, p1)
        {
        }

        public MCShimmerLayout(Context p0, IAttributeSet p1, int p2) : base(p0, p1, p2)
        {
        }

        protected MCShimmerLayout(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
