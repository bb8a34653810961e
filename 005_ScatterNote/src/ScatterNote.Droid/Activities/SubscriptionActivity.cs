/*
 * Offers subscription SKUs in a horizontal list and lets the user pick one and purchase it. The
 * view model's Skus collection feeds the adapter through Add events. Item taps set the view
 * model's selected SKU, and SelectedItem, passed through NullToBoolConverter, drives whether the
 * continue button is enabled. The continue button awaits PurchaseSelectedItem. IsBusy drives a
 * spinner created in code, Start runs once after creation on the UI thread, and the toolbar's left
 * button exits through the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq.Expressions;

using Android.App;
using Android.OS;
using Android.Views;

using AndroidX.RecyclerView.Widget;

using Google.Android.Material.Button;

using MobileCore.Core.Alerts;
using MobileCore.Core.Converters;
using MobileCore.Core.ViewModels;
using MobileCore.Data;
using MobileCore.Droid.Activities;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Controls.NavigationDrawer;
using MobileCore.Droid.Controls.Popups;
using MobileCore.Droid.Controls.RecyclerViews;

using ReactiveUI;

using ScatterNote.Droid.Controls.RecyclerViews.Subscriptions;

namespace ScatterNote.Droid.Activities
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme")]
    public class SubscriptionActivity : BaseActivity<SubscriptionViewModel>
    {
        private RecyclerViewManager<SubscriptionsAdapter> subscriptions;

        private View subscription_list_view;
        private MaterialButton subscription_continue_button;

        /// <summary>
        /// Built in code rather than found in the layout, and bound to IsBusy just below.
        /// </summary>
        private LoadingSpinner spinner;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SubscriptionLayout);

            Toolbar = FindViewById<MCToolbar>(Resource.Id.subscription_toolbar);
            Toolbar.LeftButton.Click += LeftButton_Click;

            spinner = new LoadingSpinner(this);
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.spinner.Spinning);

            subscription_list_view = FindViewById(Resource.Id.subscription_recyclerview);

            subscriptions =
            new RecyclerViewManager<SubscriptionsAdapter>();

            subscriptions.SetupView(this, subscription_list_view as ViewGroup, false);
            // Lays items out horizontally and not reversed.
            subscriptions.SetupAdapter(new SpanningLinearLayoutManager(this, LinearLayoutManager.Horizontal, false));

            subscriptions.Adapter.ItemClicked += Adapter_ItemClicked;

            subscription_continue_button = FindViewById<MaterialButton>(Resource.Id.subscription_continue_button);
            // Enabled follows SelectedItem through NullToBoolConverter, so the button updates
            // whenever the selection changes.
            this.OneWayBind(ViewModel, vm => vm.SelectedItem, v => v.subscription_continue_button.Enabled, null, new NullToBoolConverter());

            // Removing before adding keeps this activity's handler from being attached twice to
            // Skus.
            ViewModel.Skus.CollectionChanged -= Skus_CollectionChanged;
            ViewModel.Skus.CollectionChanged += Skus_CollectionChanged;

            subscription_continue_button.Click += Subscription_continue_button_Click;

            RunOnUiThread(async () =>
            {
                await ViewModel.Start();
                return;
            });
        }

        private async void Subscription_continue_button_Click(object sender, EventArgs e)
        {
            await ViewModel.PurchaseSelectedItem();
        }

        /// <summary>
        /// Checks the same popup and drawer IDs as the notebook screens and closes only the first
        /// one found. The base handler is never called, so back never leaves this screen; the
        /// toolbar's left button is the exit.
        /// </summary>
        public override void OnBackPressed()
        {
            var singleTapAddPopupWindow   = FindViewById<BasePopupWindow>(Resource.Id.notes_single_tap_add_popup);
            var multiTapAddPopupWindow  = FindViewById<BasePopupWindow>(Resource.Id.note_multi_tap_add_popup);
            var navDrawer = FindViewById<NavDrawer>(Resource.Id.notebooks_nav_drawer);

            if (singleTapAddPopupWindow != null)
            {
                singleTapAddPopupWindow.CloseWindow();
            }
            else if(multiTapAddPopupWindow != null)
            {
                multiTapAddPopupWindow.CloseWindow();
            }
            else if (navDrawer != null)
            {
                navDrawer.CloseNavDrawer();
            }
        }

        private void LeftButton_Click(object sender, EventArgs e)
        {
            ViewModel.ExitScreen();
        }

        private void Adapter_ItemClicked(object sender, SkuModel e)
        {
            ViewModel.SetSelectedItem(e);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Only Add is handled: new SKUs are wrapped and appended in one call. Removals,
        /// replacements and resets in Skus are not reflected in the list.
        /// </summary>
        private void Skus_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                var newList = new List<SubscriptionDelegate.SubscriptionItem>();

                foreach (var model in e.NewItems)
                {
                    var item = model as SkuModel;
                    newList.Add(new SubscriptionDelegate.SubscriptionItem(item));
                }

                subscriptions.Adapter.AddData(newList);
                break;
            }
        }
    }
}
