/*
 * Shared enums for an item's selection state and the subscription lengths on offer.
 */
namespace MobileCore.Data
{
    public enum SelectionState
    {
        Unselected,
        Primary,
        Secondary,
        Unselectable,
    }

    public enum SubscriptionLength
    {
        OneMonth,
        SixMonths,
        OneYear
    }
}
