/*
 * Tracks one RevenueCat entitlement for the user, and lists and buys the packages of the current
 * offering. Init must run first, because it stores the entitlement id and configures Purchases,
 * whose shared instance every other call uses. CheckSubscription and Purchase both end in Read,
 * which refreshes HasSubscription and the two dates from the returned customer info. The product
 * list is delivered through SkusReceived, not returned.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Data;
using RevenueCat.Android;
using Xamarin.Essentials;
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

        public async Task<bool> CheckSubscription() => Read(await Purchases.SharedInstance.GetCustomerInfoAsync());

        /// <summary>Raises SkusReceived with the current offering's products; the cheapest per month is the best deal.</summary>
        public async Task GetAvailableSkus()
        {
            CheckConnection();
            var packages = (await Purchases.SharedInstance.GetOfferingsAsync()).Current.AvailablePackages;
            // Price per month for each package. For example, a yearly price of 47,990,000 micros
            // is 47.99 / 12 ≈ 3.999, and a one-month 4.99 stays 4.99.
            var perMonth = packages.ToDictionary(p => p, p => p.Product.Price.AmountMicros / 1e6 / Months(p.Product.Period));
            // PricePerMonth replaces the two-decimal amount inside the formatted price, so
            // "$47.99" becomes "$4.00/month". If Formatted writes the number otherwise, for
            // example with a decimal comma, nothing is replaced. BestDeal marks every package tied
            // at the lowest monthly price, and none when only one package is offered.
            SkusReceived?.Invoke(this, new SkusEventArgs(packages.Select(p => new SkuModel
            {
                Id = p.Product.Id,
                Length = p.Product.Period.Value.ToString(),
                LengthPeriod = p.Product.Period.Unit + (p.Product.Period.Value > 1 ? "s" : ""),
                Price = p.Product.Price.Formatted,
                PricePerMonth = p.Product.Price.Formatted.Replace(Amount(p.Product.Price.AmountMicros / 1e6), Amount(perMonth[p])) + "/month",
                BestDeal = packages.Count > 1 && perMonth[p] == perMonth.Values.Min(),
            }).ToList()));
        }

        public async Task<bool> Purchase(string id)
        {
            CheckConnection();
            var package = (await Purchases.SharedInstance.GetOfferingsAsync()).Current.AvailablePackages.First(p => p.Product.Id == id);
            return Read((await Purchases.SharedInstance.PurchasePackageAsync(Platform.CurrentActivity, package)).CustomerInfo);
        }

        bool Read(CustomerInfo customer)
        {
            // A missing entitlement leaves subscription null, so HasSubscription is false and both
            // dates are null.
            customer.Entitlements.All.TryGetValue(entitlement, out var subscription);
            HasSubscription = subscription?.IsActive == true;
            PurchaseDate = subscription?.LatestPurchaseDate;
            ExpirationDate = subscription?.ExpirationDate;
            return HasSubscription;
        }

        /// <summary>
        /// Only Year is converted. Any other unit counts its value as months, so a 3-month period
        /// gives 3.
        /// </summary>
        static int Months(Period period) => period.Unit == Period.PeriodUnit.Year ? period.Value * 12 : period.Value;

        /// <summary>
        /// Two decimals with a point, which is the text searched for in the formatted price.
        /// </summary>
        static string Amount(double amount) => amount.ToString("0.00", CultureInfo.InvariantCulture);

        static void CheckConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                throw new NoInternetException("Connection Required");
        }
    }
}
