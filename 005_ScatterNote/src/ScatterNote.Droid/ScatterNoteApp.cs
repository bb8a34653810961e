/*
 * Android application object that prepares shared services when the process starts. It also holds
 * a static handle to itself and a weak reference to the current top screen presenter. OnCreate
 * sets the storage context and fills the dependency container before starting analytics and crash
 * reporting. It then awaits subscription setup and finally initialises Xamarin.Essentials. The
 * service properties resolve from DependencyContainer on every read, so they only work after
 * Bootstrap has run.
 */
using System;
using System.Collections.Generic;
using MobileCore.Core.Container;
using Android.App;
using Android.OS;
using Android.Runtime;
using MobileCore.Core.Services.Interfaces;
using System.Reactive.Concurrency;
using System.Reactive;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter;
using Plugin.GoogleClient;
using Splat;
using MobileCore.Core.Routing;
using Android.Content;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using PerpetualEngine.Storage;
using MobileCore.Core.Helpers;
using RevenueCat.Android;
using MobileCore.Droid.Services;
using Xamarin.Essentials;
using ScatterNote.Core.Services;
using Newtonsoft.Json;
using Square.LeakCanary;
using MobileCore.Core.ViewModels;

namespace ScatterNote.Droid
{
    //You can specify additional application information in this attribute
    [Application(Label= "ScatterNote")]
    public class ScatterNoteApp : Application, MobileCore.Droid.IApp, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Held weakly so the application object does not keep a presenter alive after its screen
        /// is gone. GetTopPresenter returns null until SetTopPresenter has been called.
        /// </summary>
        private WeakReference<IScreenPresentationHandler> topPresenter;
        /// <summary>
        /// Resolved on every access rather than cached, so reading this before Bootstrap in
        /// OnCreate depends on an empty container.
        /// </summary>
        IAuthService authService => DependencyContainer.Get<IAuthService>();
        ICacheService cacheService => DependencyContainer.Get<ICacheService>();
        IRouter router => DependencyContainer.Get<IRouter>();
        IAppNameService appNameService => DependencyContainer.Get<IAppNameService>();

        protected ISubscriptionService subscriptionService => DependencyContainer.Get<ISubscriptionService>();
        /// <summary>
        /// Assigned in OnCreate, so it is null until the application has been created.
        /// </summary>
        public static ScatterNoteApp Instance
        {
            get; private set;
        }
        private RefWatcher _refWatcher;
        /// <summary>
        /// Xamarin.Android uses this constructor to wrap the existing Java object. Setup work is
        /// left to OnCreate.
        /// </summary>
        public ScatterNoteApp(IntPtr handle, JniHandleOwnership ownerShip): base(handle, ownerShip)
        {
        }

        /// <summary>
        /// Because this is async void, Android sees OnCreate return at the await.
        /// Xamarin.Essentials.Platform.Init only runs once the subscription Init has completed.
        /// </summary>
        public async override void OnCreate()
        { 
            base.OnCreate();
            SimpleStorage.SetContext(this.ApplicationContext);
            SetupLeakCanary();
            ScatterNote.Droid.ScatterNoteApp.Instance = this;
            Bootstrap();
            RegisterActivityLifecycleCallbacks(this);
            RegisterComponentCallbacks(this);

            AppCenter.Start("YOUR_APPCENTER_SECRET",
                   typeof(Analytics), typeof(Crashes));

            // Init exists only on RevenueCatSubscriptionService, so the resolved service is cast
            // to it. The as-cast gives null for any other registered implementation.
            var service = subscriptionService as RevenueCatSubscriptionService;
            await service.Init(this,
                "ScatterNote_Subscription",
                "YOUR_REVENUECAT_API_KEY");
            Xamarin.Essentials.Platform.Init(this);
        }

        private void Bootstrap()
        {
            // The shared core module gets the app name service and the Android module gets the
            // application context. Both are handed to BootStrapper together.
            List<IBaseContainerModule> modules = new List<IBaseContainerModule>
            {
                new MobileCore.Core.Container.ContainerModule(new Core.Services.AppNameService()),
                new ScatterNote.Droid.Container.ContainerModule(ApplicationContext)
            };

            BootStrapper.Initialize(modules, "ScatterNote");

        }

        public WeakReference<IScreenPresentationHandler> GetTopPresenter()
        {
            return topPresenter;
        }

        public void SetTopPresenter(IScreenPresentationHandler topPresenter)
        {
            // Each call replaces the earlier reference.
            this.topPresenter = new WeakReference<IScreenPresentationHandler>(topPresenter);
        }


        protected void SetupLeakCanary()
        {

        }

        
        /// <summary>
        /// Registered in OnCreate, these callbacks take no action.
        /// </summary>
        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
