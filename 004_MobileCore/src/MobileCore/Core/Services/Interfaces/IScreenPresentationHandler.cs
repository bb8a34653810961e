/*
 * Presents another screen by navigation type; activities implement it, and IApp tracks the top
 * one.
 */
using MobileCore.Core.Routing;

namespace MobileCore.Core.Services.Interfaces
{
    public interface IScreenPresentationHandler
    {
        void Present(IScreenPresentationHandler screen, NavigationType navigationType);
    }
}
