/*
 * Pairs a button caption with an optional callback for an alert.
 */
using System;

namespace MobileCore.Core.Alerts {
    public class AlertAction{
        public string ButtonTitle;
        public Action? Action;
    }
}
