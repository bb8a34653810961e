/*
 * Backs the subscription purchase screen. Start subscribes to SkusReceived and requests the
 * available products inside a Busy scope, and the handler appends the received SkuModel items to
 * Skus. The user picks an item with SetSelectedItem, and PurchaseSelectedItem buys it; on success,
 * an alert's Ok action dismisses the screen. Connectivity errors show a "No Connection" alert,
 * cancellations are ignored, and other errors are reported without an alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MobileCore.Core.Alerts;
using MobileCore.Core.Container;
using MobileCore.Core.Helpers;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Data;

namespace MobileCore.Core.ViewModels
{
    public class SubscriptionViewModel : BaseViewModel
    {
        protected IAppNameService appName => DependencyContainer.Get<IAppNameService>();

        SkuModel selectedItem;
        public SkuModel SelectedItem
        {
            get => this.selectedItem;
            private set => this.SetProperty(ref this.selectedItem, value);
        }

        public ObservableCollection<SkuModel> Skus { get; private set; } = new ObservableCollection<SkuModel>();

        public async override Task Start()
        {
            await base.Start();

            // Removing the handler before adding it keeps a single subscription even if Start runs
            // again, so one event never appends its items twice.
            this.subscriptionService.SkusReceived -= SubscriptionManager_SkusReceived;
            this.subscriptionService.SkusReceived += SubscriptionManager_SkusReceived;
            try
            {
                using (new Busy(this, "SubscriptionViewModel.Start"))
                {
                    await this.subscriptionService.GetAvailableSkus();
                }
            }
            catch (NoInternetException ex)
            {
                DisplayError(ex);
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            this.End();
        }

        private void SubscriptionManager_SkusReceived(object sender, SkusEventArgs e)
        {
            // The handler unsubscribes on first delivery, so each Start takes one batch of SKUs;
            // nothing here clears Skus, so a later Start appends to the existing items.
            this.subscriptionService.SkusReceived -= SubscriptionManager_SkusReceived;
            foreach (var item in e.Skus)
            {
                this.Skus.Add(item);
            }
        }

        public void SetSelectedItem(SkuModel sku)
        {
            // Clears the previous item's flag so only one SKU is marked Selected; a null sku
            // throws right after.
            if (this.SelectedItem != null)
            {
                this.SelectedItem.Selected = false;
            }
            sku.Selected = true;
            this.SelectedItem = sku;
        }

        public async Task PurchaseSelectedItem()
        {
            // With no selection there is no purchase attempt and no busy indicator.
            if (this.SelectedItem == null)
            {
                return;
            }

            try
            {
                using (new Busy(this, "SubscriptionViewModel.PurchaseSelectedItem"))
                {
                    var success = await this.subscriptionService.Purchase(this.SelectedItem.Id);
                    // A false result from Purchase ends quietly, with no alert.
                    if (success)
                    {
                        this.AlertHandler.DisplayAlert(new AlertDisplay
                        {
                            Title = "Subscription activated",
                            Message = $"Thank you for purchasing {appName.AppName}!",
                            ConfirmAction = new AlertAction
                            {
                                ButtonTitle = "Ok",
                                Action = () => { router.DismissScreen(this.ScreenPresentationHandler); }
                            }
                        });
                    }
                }
            }
            catch (NoInternetException ex)
            {
                DisplayError(ex);
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        private void DisplayError(Exception ex)
        {
            this.AlertHandler.DisplayAlert(new AlertDisplay { Title = "No Connection", Message = ex.Message });
        }
    }
}
