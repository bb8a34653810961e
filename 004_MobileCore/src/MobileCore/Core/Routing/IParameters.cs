/*
 * Navigation parameters passed to NavigateTo that can store themselves in a cache.
 */
namespace MobileCore.Core.Routing
{
    public interface IParameters
    {
        void AddToCache();
    }
}
