// Stand-in for RevenueCat's billing (Xamarin.RevenueCat.Android), a service not rebuilt here: the customer
// has no entitlement, so the subscription is always unpaid.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using RevenueCat.Android;

namespace RevenueCat.Android
{
    public class Purchases : Java.Lang.Object
    {
        public static Purchases SharedInstance { get; private set; }

        internal CustomerInfo Customer { get; } = new CustomerInfo();

        public static void Configure(Context context, string apiKey) => SharedInstance ??= new Purchases();
    }

    public class CustomerInfo : Java.Lang.Object
    {
        public EntitlementInfos Entitlements { get; } = new EntitlementInfos();
    }

    public class EntitlementInfos : Java.Lang.Object
    {
        public IDictionary<string, EntitlementInfo> All { get; } = new Dictionary<string, EntitlementInfo>();
    }

    public class EntitlementInfo : Java.Lang.Object
    {
        public bool IsActive { get; set; }
        public DateTime? LatestPurchaseDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
    }
}

namespace Xamarin.RevenueCat.Android.Extensions
{
    public static class PurchasesExtensions
    {
        public static Task<CustomerInfo> GetCustomerInfoAsync(this Purchases purchases) => Task.FromResult(purchases.Customer);
    }
}
