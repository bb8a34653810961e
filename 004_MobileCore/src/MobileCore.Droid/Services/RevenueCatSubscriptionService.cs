using System;
using System.Threading.Tasks;
using Android.App;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Data;
using RevenueCat.Android;
using Xamarin.RevenueCat.Android.Extensions;

namespace MobileCore.Droid.Services
{
    /// <summary>The subscription on RevenueCat's billing: the entitlement the app's subscription grants.</summary>
    public class RevenueCatSubscriptionService : ISubscriptionService
    {
        private string entitlement;

        public bool HasSubscription { get; private set; }
        public DateTime? PurchaseDate { get; private set; }
        public DateTime? ExpirationDate { get; private set; }
        public event EventHandler<SkusEventArgs> SkusReceived;

        public Task Init(Application app, string entitlement, string apiKey)
        {
            this.entitlement = entitlement;
            Purchases.Configure(app, apiKey);
            return Task.CompletedTask;
        }

        public async Task<bool> CheckSubscription()
        {
            var customer = await Purchases.SharedInstance.GetCustomerInfoAsync();
            customer.Entitlements.All.TryGetValue(entitlement, out var subscription);
            HasSubscription = subscription?.IsActive == true;
            PurchaseDate = subscription?.LatestPurchaseDate;
            ExpirationDate = subscription?.ExpirationDate;
            return HasSubscription;
        }

        // the offers and the purchase come with the subscription screen (step 11)
        public Task GetAvailableSkus() => throw new NotImplementedException();

        public Task<bool> Purchase(string id) => throw new NotImplementedException();
    }
}
