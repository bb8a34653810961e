/*
 * Linear layout manager that divides the available width or height equally among all items instead
 * of scrolling. SpanLayoutSize resizes each generated layout params object, and scrolling is
 * switched off in both directions.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace MobileCore.Droid.Controls
{
    public class SpanningLinearLayoutManager : LinearLayoutManager
    {
        public SpanningLinearLayoutManager(Context context) : base(context)
        {
        }

        public SpanningLinearLayoutManager(Context context, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
        {
        }

        public SpanningLinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams()
        {
            return SpanLayoutSize(base.GenerateDefaultLayoutParams());
        }

        public override RecyclerView.LayoutParams GenerateLayoutParams(Context c, IAttributeSet attrs)
        {
            return SpanLayoutSize(base.GenerateLayoutParams(c, attrs));
        }

        public override RecyclerView.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams lp)
        {
            return SpanLayoutSize(base.GenerateLayoutParams(lp));
        }

        /// <summary>
        /// Space is the view size minus padding, shared by ItemCount: a 1000 px wide horizontal
        /// list with 20 px padding on each side and 3 items gives each item round(960 / 3) = 320
        /// px.
        /// </summary>
        private RecyclerView.LayoutParams SpanLayoutSize(RecyclerView.LayoutParams layoutParams)
        {
            if (Orientation == Horizontal)
            {
                // Only the main-axis dimension changes; the other keeps what the base class
                // produced.
                layoutParams.Width = (int)Math.Round(((double)HorizontalSpace() / ItemCount));
            }
            else if (Orientation == Vertical)
            {
                layoutParams.Height = (int)Math.Round(((double)VerticalSpace() / ItemCount));
            }
            return layoutParams;
        }

        /// <summary>
        /// Both scroll directions are disabled, since the items are sized to fit.
        /// </summary>
        public override bool CanScrollVertically()
        {
            return false;
        }

        public override bool CanScrollHorizontally()
        {
            return false;
        }

        private int HorizontalSpace()
        {
            return Width - PaddingRight - PaddingLeft;
        }

        private int VerticalSpace()
        {
            return Height - PaddingBottom - PaddingTop;
        }
    }
}
