/*
 * Builds alert and confirmation dialogs from an AlertDisplay and shows them through RunOnUiThread,
 * so callers on any thread can use them. Each button runs its action when pressed.
 */
using Android.App;
using MobileCore.Core.Alerts;

namespace MobileCore.Droid.Extensions
{
    public static class ActivityExtensions
    {
        public static void DisplayAlertDialog(this Activity activity, AlertDisplay alertDisplay)
        {
            // Without a ConfirmAction, the single button reads Ok and does nothing when pressed.
            activity.RunOnUiThread(() => new AlertDialog.Builder(activity)
                .SetTitle(alertDisplay.Title)
                .SetMessage(alertDisplay.Message)
                .SetPositiveButton(alertDisplay.ConfirmAction?.ButtonTitle ?? "Ok", (sender, args) => alertDisplay.ConfirmAction?.Action?.Invoke())
                .Show());
        }

        public static void DisplayConfirmationDialog(this Activity activity, AlertDisplay alertDisplay)
        {
            // ConfirmAction and DenyAction must both be set here, and only their Action may be
            // null.
            activity.RunOnUiThread(() => new AlertDialog.Builder(activity)
                .SetTitle(alertDisplay.Title)
                .SetMessage(alertDisplay.Message)
                .SetPositiveButton(alertDisplay.ConfirmAction.ButtonTitle, (sender, args) => alertDisplay.ConfirmAction.Action?.Invoke())
                .SetNegativeButton(alertDisplay.DenyAction.ButtonTitle, (sender, args) => alertDisplay.DenyAction.Action?.Invoke())
                .Show());
        }
    }
}
