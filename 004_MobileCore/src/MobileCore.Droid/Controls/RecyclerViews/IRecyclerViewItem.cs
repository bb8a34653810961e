/*
 * An item that reports its view type and its column span.
 */
namespace MobileCore.Droid.Controls.RecyclerViews {
    public interface IRecyclerViewItem {
        int ViewType();
        int ColumnSpan();
    }
}
