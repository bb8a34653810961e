/*
 * Shows a user's subscription purchase and expiration dates: first from values saved in the cache,
 * then, after the base start-up check, from the subscription service. Any fresh date from the
 * service is written back to the cache so it is there on the next start. It also opens the privacy
 * policy and terms pages in a browser.
 */
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace MobileCore.Core.ViewModels
{
    public class AccountSettingsViewModel : BaseViewModel
    {
        const string PurchaseDateKey = "PurchaseDateKey";
        const string ExpirationDateKey = "ExpirationDateKey";
        private ICacheService cache => DependencyContainer.Get<ICacheService>();
        private IAppNameService appName => DependencyContainer.Get<IAppNameService>();
        private DateTime? purchaseDate;
        private DateTime? expirationDate;

        public DateTime? PurchaseDate
        {
            get => purchaseDate;
            set
            {
                SetProperty(ref purchaseDate, value);
            }
        }

        public DateTime? ExpirationDate
        {
            get => expirationDate;
            set
            {
                SetProperty(ref expirationDate, value);
            }
        }

        public override async Task Start()
        {
            try
            {
                // Cached dates are applied first; if a read throws, the catch ignores it and any
                // date not yet read stays as it was.
                PurchaseDate = cache.GetObject<DateTime?>(PurchaseDateKey);
                ExpirationDate = cache.GetObject<DateTime?>(ExpirationDateKey);
            }
            catch (Exception)
            {
            }

            await base.Start();
            // This runs after base.Start so the service values follow the subscription check; a
            // null service value keeps the cached date.
            if (subscriptionService.PurchaseDate.HasValue)
            {
                PurchaseDate = subscriptionService.PurchaseDate;
                CacheDateTime(PurchaseDateKey, PurchaseDate);
            }
            if (subscriptionService.ExpirationDate.HasValue)
            {
                ExpirationDate = subscriptionService.ExpirationDate;
                CacheDateTime(ExpirationDateKey, ExpirationDate);
            }
            End();
        }

        /// <summary>
        /// Null is skipped, so a missing date never overwrites an earlier cached one.
        /// </summary>
        void CacheDateTime(string cacheKey, DateTime? datetime)
        {
            if(datetime.HasValue)
            {
                cache.InsertObject<DateTime>(cacheKey, datetime.Value);
            }
        }

        public Task OpenPrivacyPolicy()
        {
            return OpenBrowser(new Uri(appName.PrivacyPolicy));
        }

        public Task OpenTerms()
        {
            return OpenBrowser(new Uri(appName.Terms));
        }
    }
}
