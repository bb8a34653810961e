/*
 * Per-type RecyclerView helper: Holder creates a view holder for a parent, Bind fills it from an
 * item, and a detach hook runs when a holder's view leaves the window.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace MobileCore.Droid.Controls.RecyclerViews {
    public interface IRecyclerViewDelegate<in T> where T : IRecyclerViewItem {
        void Bind(RecyclerView.ViewHolder holder, T item);
        RecyclerView.ViewHolder Holder(ViewGroup parent);
        void OnViewDetachedFromWindow(RecyclerView.ViewHolder holder);
    }
}
