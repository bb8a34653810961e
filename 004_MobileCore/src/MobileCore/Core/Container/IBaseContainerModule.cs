/*
 * Gives a Ninject module contract this project's name; adds no members.
 */
using Ninject.Modules;

namespace MobileCore.Core.Container {
    public interface IBaseContainerModule : INinjectModule {
    }
}
