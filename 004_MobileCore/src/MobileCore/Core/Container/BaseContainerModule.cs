/*
 * Abstract Ninject module base implementing IBaseContainerModule; it defines no bindings itself.
 */
using Ninject.Modules;

namespace MobileCore.Core.Container {
    public abstract class BaseContainerModule : NinjectModule, IBaseContainerModule {
        protected BaseContainerModule() {}
    }
}
