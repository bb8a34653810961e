using System;

using MobileCore.Core.Services.Interfaces;

namespace MobileCore.Core.Routing
{
    public enum NavigationType {
        Push,
        Modal,
    }
    public interface IRouter
    {
        void NavigateTo(string screenName, IScreenPresentationHandler presenter, IParameters parameters, NavigationType navigationType);
        string GetInitialScreen();
        void ResetInitialScreen(string screenName);
        void DismissScreen(IScreenPresentationHandler presenter, Action completedAction = null);
    }
}
