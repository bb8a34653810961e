/*
 * Reports an active subscription unconditionally: checks and purchases complete immediately with
 * true, and both dates are fixed values.
 */
using MobileCore.Core.Services.Interfaces;
using MobileCore.Data;
using System;
using System.Threading.Tasks;

namespace MobileCore.Core.Services
{
    public class MockSubscriptionService : ISubscriptionService
    {
        public bool HasSubscription => true;

        public DateTime? PurchaseDate => new DateTime(1979, 1, 1);

        public DateTime? ExpirationDate => new DateTime(2030, 1, 1);

        public event EventHandler<SkusEventArgs> SkusReceived;

        public Task<bool> CheckSubscription()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Completes without raising SkusReceived, so SubscriptionViewModel's Skus list stays empty
        /// with this implementation.
        /// </summary>
        public Task GetAvailableSkus()
        {
            return Task.CompletedTask;
        }

        public Task LoggedIn()
        {
            return Task.CompletedTask;
        }

        public void LoggedOut()
        {
        }

        public Task<bool> Purchase(string id)
        {
            return Task.FromResult(true);
        }
    }
}
