// Stand-in for the AndroidX libraries (CardView, ConstraintLayout, RecyclerView, Fragment, Core): plain
// views; a RecyclerView creates and binds a view holder for each of its adapter's items, as it would on
// screen, and again when the adapter says its data changed.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.GetColor(id);
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected CardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ColorStateList CardBackgroundColor { get; private set; } = ColorStateList.ValueOf(Color.White);

        public void SetCardBackgroundColor(int color) => CardBackgroundColor = ColorStateList.ValueOf(new Color(color));
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        /// <summary>What the fragment is made with; kept when Android makes the fragment anew.</summary>
        public Bundle Arguments { get; set; }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        readonly List<ViewHolder> holders = new List<ViewHolder>();
        Adapter adapter;
        LayoutManager layout;

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetLayoutManager(LayoutManager layout)
        {
            this.layout = layout;
            layout.RecyclerView = this;
            Layout();
        }

        public void SetAdapter(Adapter adapter)
        {
            this.adapter?.Views.Remove(this);
            this.adapter = adapter;
            adapter?.Views.Add(this);
            Layout();
        }

        /// <summary>Replaces the item views: the old holders lose their position and are detached, a new
        /// holder is created and bound for each item.</summary>
        void Layout()
        {
            foreach (var holder in holders)
            {
                holder.Position = NoPosition;
                adapter.OnViewDetachedFromWindow(holder);
            }
            holders.Clear();
            RemoveAllViews();
            if (adapter == null || layout == null)
                return;
            // Unlike RecyclerView, which creates holders only for items in view and recycles them,
            // this stub creates and binds a new holder for every item on each layout, detaching
            // all old ones first.
            for (var position = 0; position < adapter.ItemCount; position++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(position));
                holder.Position = position;
                holder.ItemView.LayoutParameters ??= layout.GenerateDefaultLayoutParams();
                adapter.OnBindViewHolder(holder, position);
                holders.Add(holder);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Views = new List<RecyclerView>();

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position) => 0;

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder)
            {
            }

            public void NotifyDataSetChanged()
            {
                // Lays out again at once on each attached view, where RecyclerView only requests a
                // new layout pass and binds later.
                foreach (var view in Views.ToArray())
                    view.Layout();
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            internal int Position = NoPosition;

            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }

            public int BindingAdapterPosition => Position;
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView;

            public abstract LayoutParams GenerateDefaultLayoutParams();

            public virtual LayoutParams GenerateLayoutParams(Context c, IAttributeSet attrs) => GenerateDefaultLayoutParams();

            public virtual LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams lp) => new LayoutParams(lp.Width, lp.Height);

            public virtual bool CanScrollHorizontally() => false;

            public virtual bool CanScrollVertically() => false;

            public int ItemCount => RecyclerView?.adapter?.ItemCount ?? 0;

            // the stand-in screen lays nothing out: no size, no padding
            public int Width => 0;
            public int Height => 0;
            public int PaddingLeft => 0;
            public int PaddingRight => 0;
            public int PaddingTop => 0;
            public int PaddingBottom => 0;
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }

        /// <summary>
        /// Context and reverseLayout are ignored here; LinearLayoutManager lays items out from the
        /// end when reverseLayout is true.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
        }

        /// <summary>
        /// The attributes are ignored and the manager is always vertical, whereas
        /// LinearLayoutManager reads its orientation and reverse layout from them.
        /// </summary>
        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }

        public int Orientation { get; }

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams() =>
            new RecyclerView.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public override bool CanScrollHorizontally() => Orientation == Horizontal;

        public override bool CanScrollVertically() => Orientation == Vertical;
    }
}
