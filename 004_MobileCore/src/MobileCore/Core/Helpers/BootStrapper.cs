/*
 * Startup entry point that builds the shared dependency container from the app's container
 * modules.
 */
using System.Collections.Generic;
using MobileCore.Core.Container;

namespace MobileCore.Core.Helpers
{
    public static class BootStrapper
    {
        public static void Initialize(List<IBaseContainerModule> appContainerModules, string appName)
        {
            DependencyContainer.Build(appContainerModules);
        }
    }
}
