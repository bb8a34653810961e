/*
 * Holds one entitlement identifier as a compile-time string constant.
 */
namespace ScatterNote.Core.Constants
{
    public static class CoreConstants
    {
        public const string EntitlementId = "ScatterNote_Subscription";
    }
}
