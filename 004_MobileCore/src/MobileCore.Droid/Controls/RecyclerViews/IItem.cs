/*
 * Gives IRecyclerViewItem this namespace's own name, adding no members.
 */
namespace MobileCore.Droid.Controls.RecyclerViews {
    public interface IItem : IRecyclerViewItem {
    }
}
