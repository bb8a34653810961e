/*
 * Typed key-value cache registered as a container module, built on Akavache. It inserts with an
 * optional absolute expiry, reads, and deletes by key or all at once. GetOrFetchObject also takes
 * a function that fetches the value asynchronously.
 */
using System;
using System.Threading.Tasks;
using Akavache;
using MobileCore.Core.Container;

namespace MobileCore.Core.Services.Interfaces
{
    public interface ICacheService : IBaseContainerModule
    {
        void InsertObject<T>(String key, T value, DateTimeOffset? absoluteExpiration = null);
        void DeleteAll();
        void Delete<T>(String key);
        T GetObject<T>(String key);
        Task<T> GetOrFetchObject<T>(String key, Func<Task<T>> fetchFunc);
    }
}
