/*
 * Holds an alert's optional title, message and two optional actions, confirm and deny.
 */
namespace MobileCore.Core.Alerts {
    public class AlertDisplay{
        public string? Title { get; set; }
        public string? Message { get; set; }
        public AlertAction? ConfirmAction { get; set; }
        public AlertAction? DenyAction { get; set; }
    }
}
