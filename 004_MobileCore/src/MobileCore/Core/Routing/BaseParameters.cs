/*
 * Base for navigation parameter objects; subclasses may override the no-op AddToCache, and
 * cacheService is resolved from the container on each access.
 */
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;

namespace MobileCore.Core.Routing
{
    public class BaseParameters : IParameters
    {
        protected ICacheService cacheService => DependencyContainer.Get<ICacheService>();

        public BaseParameters()
        {}

        public virtual void AddToCache()
        {}
    }
}
