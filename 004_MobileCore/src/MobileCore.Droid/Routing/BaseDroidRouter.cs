/*
 * Base for Android routers. Subclasses do the navigating, and this class picks the first screen by
 * login state, closes screens and builds intents for activity types. The auth service is fetched
 * from DependencyContainer on each access, so it must be registered before GetInitialScreen is
 * called.
 */
using System;
using Android.App;
using Android.Content;
using MobileCore.Core.Container;
using MobileCore.Core.Routing;
using MobileCore.Core.Services.Interfaces;

namespace MobileCore.Droid.Routing
{
    public abstract class BaseDroidRouter : IRouter
    {
        protected readonly Context context;
        protected IAuthService authService => DependencyContainer.Get<IAuthService>();

        protected BaseDroidRouter(Context context)
        {
            this.context = context;
        }

        public abstract void NavigateTo(string screen, IScreenPresentationHandler presenter = null, IParameters parameters = null, NavigationType navigationType = NavigationType.Undefined);

        public abstract void ResetInitialScreen(string screen);

        public string GetInitialScreen()
        {
            return authService.IsLoggedIn ? "Main" : "Start";
        }

        /// <summary>Finishes the presenting activity, or the one on top when none is given.</summary>
        public void DismissScreen(IScreenPresentationHandler presenter = null, Action completedAction = null)
        {
            // When no presenter is passed, the app's top presenter is read from a weak reference.
            // Nothing is finished if the application is no IApp, the reference is cleared or the
            // handler is not an Activity, but completedAction still runs.
            IScreenPresentationHandler top = null;
            (context.ApplicationContext as IApp)?.GetTopPresenter()?.TryGetTarget(out top);
            ((presenter ?? top) as Activity)?.Finish();
            completedAction?.Invoke();
        }

        /// <summary>An intent for the screen, started from the application's context; clearTask makes it the only screen.</summary>
        protected Intent GetIntent(Type type, bool clearTask)
        {
            var intent = new Intent(context, type);
            intent.AddFlags(clearTask ? ActivityFlags.NewTask | ActivityFlags.ClearTask : ActivityFlags.NewTask);
            return intent;
        }
    }
}
