/*
 * Creates and binds the rows of the subscription list. Holder inflates a row layout and wires a
 * click that reports the holder's current adapter position. Bind passes a SubscriptionItem to the
 * view holder. The holder sets the SkuModel as its ViewModel and binds the row with ReactiveUI
 * one-way bindings: length and price texts, best-deal markers and colours for the selected state.
 * SubscriptionItem wraps a SkuModel with view type 1 and a span of one column.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MobileCore.Data;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Controls.RecyclerViews;
using MobileCore.Droid.Converters;
using ReactiveUI;

namespace ScatterNote.Droid.Controls.RecyclerViews.Subscriptions
{
    public class SubscriptionDelegate : IDelegate
    {
        #region Privated Fields

        /// <summary>
        /// Receives BindingAdapterPosition, which can be RecyclerView.NoPosition; the adapter
        /// checks for that.
        /// </summary>
        private readonly Action<int> onItemClicked;
        #endregion

        #region Constructor

        public SubscriptionDelegate(Action<int> onItemClicked)
        {
            this.onItemClicked = onItemClicked;
        }
        #endregion

        #region IRecyclerViewDelegate implementation

        public void Bind(RecyclerView.ViewHolder holder, IItem item)
        {
            // The cast comes before the item check, so a foreign holder throws
            // InvalidCastException, while an item of another type just leaves the row as it was.
            var itemHolder = (SubscriptionViewHolder)holder;

            if (!(item is SubscriptionItem subscription))
            {
                return;
            }

            itemHolder.Bind(subscription);
        }

        public RecyclerView.ViewHolder Holder(ViewGroup parent)
        {
            // attachToRoot is false because RecyclerView attaches rows itself; parent is passed
            // only for layout parameters.
            var itemholder = new SubscriptionViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_subscriptionitem, parent, false));

            // Wired once per holder, not per bind; the position is read at click time, so a
            // recycled holder reports the row it shows now.
            itemholder.ItemView.Click += (_, __) =>
            {
                onItemClicked?.Invoke(itemholder.BindingAdapterPosition);
            };

            return itemholder;
        }

        /// <summary>
        /// Holds nothing to release when a row leaves the window.
        /// </summary>
        public void OnViewDetachedFromWindow(RecyclerView.ViewHolder holder)
        {
        }
        #endregion

        #region IItem implementation

        public class SubscriptionItem : IItem
        {
            public SkuModel Subscription { get; set; }

            public SubscriptionItem(SkuModel subscription)
            {
                Subscription = subscription;
            }

            /// <summary>
            /// 1 equals SubscriptionsAdapter.Item, the key this delegate is registered under.
            /// </summary>
            public int ViewType() { return 1; }

            /// <summary>
            /// Each row fills a single column.
            /// </summary>
            public int ColumnSpan() { return 1; }
        }
        #endregion

        #region ViewHolder

        private class SubscriptionViewHolder : ReactiveViewHolder<SkuModel>
        {
            #region Private Fields

            MCCardView subscription_card;
            MCTextView subscription_length;
            MCTextView subscription_lengthperiod;
            MCTextView subscription_price;
            MCTextView subscription_pricepermonth;

            MCImageView subscription_bestdeal_image;
            MCTextView subscription_bestdeal_best;
            MCTextView subscription_bestdeal_deal;
            #endregion

            #region Constructor

            /// <summary>
            /// Views are looked up once per holder, so Bind works only with the stored fields.
            /// </summary>
            public SubscriptionViewHolder(View itemView) : base(itemView)
            {
                subscription_card = itemView.FindViewById<MCCardView>(Resource.Id.subscription_card);
                subscription_length = itemView.FindViewById<MCTextView>(Resource.Id.subscription_length);
                subscription_lengthperiod = itemView.FindViewById<MCTextView>(Resource.Id.subscription_lengthperiod);
                subscription_price = itemView.FindViewById<MCTextView>(Resource.Id.subscription_price);
                subscription_pricepermonth = itemView.FindViewById<MCTextView>(Resource.Id.subscription_pricepermonth);

                subscription_bestdeal_image = itemView.FindViewById<MCImageView>(Resource.Id.subscription_bestdeal_image);
                subscription_bestdeal_best = itemView.FindViewById<MCTextView>(Resource.Id.subscription_bestdeal_best);
                subscription_bestdeal_deal = itemView.FindViewById<MCTextView>(Resource.Id.subscription_bestdeal_deal);
            }
            #endregion

            #region IRecyclerViewHolder imeplementation

            public override void Bind(IItem rowItem)
            {
                // ViewModel is set before the bindings, which read their source from it.
                ViewModel = ((SubscriptionItem)rowItem).Subscription;

                // Length, period, price and monthly price are copied to the row's text views as
                // the model changes.
                this.OneWayBind(ViewModel, vm => vm.Length, v => v.subscription_length.Text);
                this.OneWayBind(ViewModel, vm => vm.LengthPeriod, v => v.subscription_lengthperiod.Text);
                this.OneWayBind(ViewModel, vm => vm.Price, v => v.subscription_price.Text);
                this.OneWayBind(ViewModel, vm => vm.PricePerMonth, v => v.subscription_pricepermonth.Text);

                var boolToVisibilityConverter = new BoolToVisibilityConverter();

                // All three best-deal parts follow the same BestDeal flag and share one converter
                // instance.
                this.OneWayBind(ViewModel, vm => vm.BestDeal, v => v.subscription_bestdeal_best.Visibility, null, boolToVisibilityConverter);
                this.OneWayBind(ViewModel, vm => vm.BestDeal, v => v.subscription_bestdeal_deal.Visibility, null, boolToVisibilityConverter);
                this.OneWayBind(ViewModel, vm => vm.BestDeal, v => v.subscription_bestdeal_image.Visibility, null, boolToVisibilityConverter);

                // Selected chooses between the two colour resources for the card background.
                var boolToColorConverterSelected = new BoolToColorConverter(Resource.Color.darkprimarybackground, Resource.Color.accent);

                this.OneWayBind(ViewModel, vm => vm.Selected, v => v.subscription_card.CardColorResource, null, boolToColorConverterSelected);

                // The text colours switch on the same Selected flag as the card, so the text keeps
                // in step with the card background.
                var boolToColorConverterSubscritionText = new BoolToColorConverter(Resource.Color.lightprimarytext, Resource.Color.darkprimarytext);

                this.OneWayBind(ViewModel, vm => vm.Selected, v => v.subscription_length.TextColorResource, null, boolToColorConverterSubscritionText);
                this.OneWayBind(ViewModel, vm => vm.Selected, v => v.subscription_lengthperiod.TextColorResource, null, boolToColorConverterSubscritionText);
                this.OneWayBind(ViewModel, vm => vm.Selected, v => v.subscription_price.TextColorResource, null, boolToColorConverterSubscritionText);
                this.OneWayBind(ViewModel, vm => vm.Selected, v => v.subscription_pricepermonth.TextColorResource, null, boolToColorConverterSubscritionText);
            }
            #endregion
        }
        #endregion
    }
}
