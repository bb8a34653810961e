/*
 * RecyclerView adapter that keeps a flat item list and hands creation and binding to delegates
 * keyed by each item's view type. Items report their type through ViewType, and the matching entry
 * in Delegates builds and fills the holder.
 */
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace MobileCore.Droid.Controls.RecyclerViews
{
    public  class SimpleAdapter<E, D> : RecyclerView.Adapter 
		where E: IRecyclerViewItem
		where D: IRecyclerViewDelegate<E>
    {
        protected readonly List<E> Items;
        /// <summary>
        /// Nothing here adds entries; every view type an item returns must be registered by a
        /// subclass, or lookups throw.
        /// </summary>
        protected readonly Dictionary<int,D> Delegates;

        public SimpleAdapter() : base()
        {
            Items = new List<E>();
            Delegates = new Dictionary<int, D>();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Uses the holder's current adapter position instead of the position argument.
            Delegates[GetItemViewType(holder.BindingAdapterPosition)].Bind(holder,Items[holder.BindingAdapterPosition]);
        }

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
            return Delegates[viewType].Holder(parent);
        }

 		public override int ItemCount {
			get { return Items.Count; }
		}

		public override int GetItemViewType(int position)
		{
            return Items[position].ViewType();
		}

		public void SwapData(IEnumerable<E> data)
		{
			Items.Clear();
			if (data != null) Items.AddRange(data);
			// Null data simply clears the list; both swap and append refresh the whole list.
			NotifyDataSetChanged();
		}

		public void AddData(IEnumerable<E> data)
		{
			if (data != null)Items.AddRange(data);
			NotifyDataSetChanged();
		}

        public E GetItemAt(int position)
        {
            return Items[position];
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            RecyclerView.ViewHolder rvholder = (RecyclerView.ViewHolder)holder;
            // Skips holders no longer bound to a position, and in that case returns before the
            // base call.
            if (rvholder.BindingAdapterPosition < 0) return;
            Delegates[GetItemViewType(rvholder.BindingAdapterPosition)].OnViewDetachedFromWindow(rvholder);
            base.OnViewDetachedFromWindow(rvholder);
        }
    }
}
