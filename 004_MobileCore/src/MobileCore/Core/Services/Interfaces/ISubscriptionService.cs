/*
 * In-app subscriptions: whether one is active, its purchase and expiry dates, a check, and a
 * purchase by id. GetAvailableSkus returns no value, so the SKUs arrive through SkusReceived.
 */
using System;
using System.Threading.Tasks;
using MobileCore.Data;

namespace MobileCore.Core.Services.Interfaces
{
    public interface ISubscriptionService {
        bool HasSubscription { get; }
        DateTime? PurchaseDate { get; }
        DateTime? ExpirationDate { get; }
        event EventHandler<SkusEventArgs> SkusReceived;

        Task<Boolean> CheckSubscription();
        Task GetAvailableSkus();
        Task<Boolean> Purchase(String id);
    }
}
