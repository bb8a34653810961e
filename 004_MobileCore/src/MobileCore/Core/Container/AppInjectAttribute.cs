/*
 * Derives from Ninject's InjectAttribute and adds no members or behavior.
 */
using Ninject;

namespace MobileCore.Core.Container {
    public class AppInjectAttribute : InjectAttribute {
        public AppInjectAttribute() { }
    }
}
