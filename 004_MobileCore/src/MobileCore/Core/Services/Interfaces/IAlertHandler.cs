/*
 * Shows an alert or a confirmation; BaseActivity implements it and becomes its view model's
 * AlertHandler.
 */
using MobileCore.Core.Alerts;

namespace MobileCore.Core.Services.Interfaces
{
    public interface IAlertHandler {
        void DisplayAlert(AlertDisplay dialog);
        void DisplayConfirmation(AlertDisplay dialog);
    }
}
