/*
 * Feeds subscription rows to a RecyclerView. The constructor registers a SubscriptionDelegate
 * under view type Item. Row-position clicks become ItemClicked events carrying that row's
 * SkuModel.
 */
using System;
using MobileCore.Data;
using MobileCore.Droid.Controls.RecyclerViews;
using ReactiveUI;
using AndroidX.RecyclerView.Widget;

namespace ScatterNote.Droid.Controls.RecyclerViews.Subscriptions
{
    public class SubscriptionsAdapter : SimpleAdapter<IItem, IDelegate>
    {
        #region Public Fields

        /// <summary>
        /// Equals the 1 returned by SubscriptionItem.ViewType.
        /// </summary>
        public const int Item = 1;
        #endregion

        #region Public Events

        public event EventHandler<SkuModel> ItemClicked;
        #endregion

        #region Constructor

        public SubscriptionsAdapter()
        {
            Delegates.Add(Item, new SubscriptionDelegate(OnItemClick));
        }
        #endregion

        #region Implementation

        private void OnItemClick(int position)
        {
            // A row being removed or rebound reports NoPosition (-1), which would be an invalid
            // index into Items.
            if (position == RecyclerView.NoPosition)
                return;

            // The cast assumes every entry in Items is a SubscriptionItem.
            ItemClicked?.Invoke(this, ((SubscriptionDelegate.SubscriptionItem)Items[position]).Subscription);
        }
        #endregion
    }
}
