/*
 * Navigation by screen name on an optional presenter, with optional parameters and push or modal
 * style. Undefined is the default style. The router also keeps a resettable initial screen and
 * dismisses screens with an optional completion callback.
 */
using System;

using MobileCore.Core.Services.Interfaces;

namespace MobileCore.Core.Routing
{
    public enum NavigationType {
        Push,
        Modal,
        Undefined,
    }
    public interface IRouter
    {
        void NavigateTo(string screenName, IScreenPresentationHandler presenter = null, IParameters parameters = null, NavigationType navigationType = NavigationType.Undefined);
        string GetInitialScreen();
        void ResetInitialScreen(string screenName);
        void DismissScreen(IScreenPresentationHandler presenter = null, Action completedAction = null);
    }
}
