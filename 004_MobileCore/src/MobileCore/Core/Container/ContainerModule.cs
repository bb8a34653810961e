/*
 * Ninject module that aligns the formatting culture with the UI culture and registers the core
 * services, most as singletons, plus an app-name service supplied by the caller.
 */
using MobileCore.Core.Helpers;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;

namespace MobileCore.Core.Container {
    public class ContainerModule : BaseContainerModule {
        readonly IAppNameService appName;

        #region cons
        public ContainerModule(IAppNameService appName) {
            this.appName = appName;
        }
        #endregion

        #region public
        public override void Load() {
            // Rebuilds CurrentCulture from the UI culture's name so number and date formatting
            // follow the UI language, applied when the module loads.
            System.Globalization.CultureInfo.CurrentCulture=new System.Globalization.CultureInfo(
                System.Globalization.CultureInfo.CurrentUICulture.Name
            );


            // InSingletonScope gives one instance per kernel, created on first resolve.
            Bind<ICacheService>()
                .To<AkavacheCacheService>()
                .InSingletonScope();

            Bind<IErrorService>()
                .To<ErrorService>()
                .InSingletonScope();

            Bind<IMainThreadService>()
                .To<MainThreadService>()
                .InSingletonScope();

            // ToConstant returns the exact instance passed to the constructor, so the caller owns
            // its lifetime.
            Bind<IAppNameService>()
                .ToConstant(appName);

            Bind<IEmailVerificationService>()
                .To<EmailVerificationService>()
                .InSingletonScope();
        }
        #endregion
    }
}
