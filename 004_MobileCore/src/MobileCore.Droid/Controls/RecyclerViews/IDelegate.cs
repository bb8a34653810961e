/*
 * Fixes the recycler-view delegate contract to IItem items, adding no members.
 */
namespace MobileCore.Droid.Controls.RecyclerViews {
    public interface IDelegate : IRecyclerViewDelegate<IItem> {
    }
}
