// Stand-in for RevenueCat's billing (Xamarin.RevenueCat.Android), a service not rebuilt here: it offers the store's
// products (monthly, six months, yearly) and answers every purchase unpaid; only a test's own call (AnswerPaid) pays.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using RevenueCat.Android;

namespace RevenueCat.Android
{
    public class Purchases : Java.Lang.Object
    {
        public static Purchases SharedInstance { get; private set; }

        /// <summary>
        /// Each Configure starts with a new, empty customer, so a paid entitlement lasts only as
        /// long as the instance, whereas RevenueCat fetches the customer's purchases from its
        /// server.
        /// </summary>
        internal CustomerInfo Customer { get; } = new CustomerInfo();

        /// <summary>
        /// This offering is fixed here, whereas RevenueCat loads the offerings set up for the app
        /// from its server.
        /// </summary>
        internal Offerings Offerings { get; } = new Offerings
        {
            Current = new Offering
            {
                AvailablePackages =
                {
                    Package.Of("scatternote_monthly", "$2.99", 2990000, 1, Period.PeriodUnit.Month),
                    Package.Of("scatternote_sixmonths", "$14.99", 14990000, 6, Period.PeriodUnit.Month),
                    Package.Of("scatternote_yearly", "$24.99", 24990000, 1, Period.PeriodUnit.Year),
                },
            },
        };

        /// <summary>The entitlement a paid purchase unlocks; none: the store answers unpaid.</summary>
        string paidEntitlement;

        /// <summary>Each start of the app configures a new instance, as a new process would.</summary>
        public static void Configure(Context context, string apiKey) => SharedInstance = new Purchases();

        /// <summary>For tests only: from now on purchases are paid and unlock the entitlement.</summary>
        internal void AnswerPaid(string entitlement) => paidEntitlement = entitlement;

        internal CustomerInfo Purchase(Package package)
        {
            Console.WriteLine($"[RevenueCat] purchase {package.Product.Id}: {(paidEntitlement == null ? "not paid" : "paid")}");
            if (paidEntitlement != null)
            {
                var now = DateTime.Now;
                var period = package.Product.Period;
                // In this stub, the end date is set here one product period after now and never
                // renewed, whereas RevenueCat takes expiry from the store's receipts.
                Customer.Entitlements.All[paidEntitlement] = new EntitlementInfo
                {
                    LatestPurchaseDate = now,
                    ExpirationDate = period.Unit == Period.PeriodUnit.Year ? now.AddYears(period.Value) : now.AddMonths(period.Value),
                };
            }
            return Customer;
        }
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
        public bool IsActive => ExpirationDate == null || ExpirationDate > DateTime.Now;
        public DateTime? LatestPurchaseDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
    }

    public class Offerings : Java.Lang.Object
    {
        public Offering Current { get; set; }
    }

    public class Offering : Java.Lang.Object
    {
        public IList<Package> AvailablePackages { get; } = new List<Package>();
    }

    public class Package : Java.Lang.Object
    {
        public StoreProduct Product { get; set; }

        internal static Package Of(string id, string formatted, long micros, int length, Period.PeriodUnit unit) => new Package
        {
            Product = new StoreProduct { Id = id, Price = new Price { Formatted = formatted, AmountMicros = micros }, Period = new Period { Value = length, Unit = unit } },
        };
    }

    public class StoreProduct : Java.Lang.Object
    {
        public string Id { get; set; }
        public Price Price { get; set; }
        public Period Period { get; set; }
    }

    public class Price : Java.Lang.Object
    {
        public string Formatted { get; set; }
        public long AmountMicros { get; set; }
    }

    public class Period : Java.Lang.Object
    {
        public enum PeriodUnit { Day, Week, Month, Year }

        public int Value { get; set; }
        public PeriodUnit Unit { get; set; }
    }

    public class PurchaseSuccessInfo : Java.Lang.Object
    {
        public CustomerInfo CustomerInfo { get; set; }
    }
}

namespace Xamarin.RevenueCat.Android.Extensions
{
    public static class PurchasesExtensions
    {
        public static Task<CustomerInfo> GetCustomerInfoAsync(this Purchases purchases) => Task.FromResult(purchases.Customer);

        public static Task<Offerings> GetOfferingsAsync(this Purchases purchases) => Task.FromResult(purchases.Offerings);

        public static Task<PurchaseSuccessInfo> PurchasePackageAsync(this Purchases purchases, Activity activity, Package package) =>
            Task.FromResult(new PurchaseSuccessInfo { CustomerInfo = purchases.Purchase(package) });
    }
}
