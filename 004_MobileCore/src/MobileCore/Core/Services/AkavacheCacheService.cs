using System.Threading.Tasks;
using Akavache;
using MobileCore.Core.Services.Interfaces;
using System;
using System.Reactive;
using MobileCore.Core.Container;
using System.Reactive.Threading.Tasks;
using Ninject;
using System.Collections.Generic;

namespace MobileCore.Core.Services
{
    /// <summary>
    /// Akavache "serializes objects and saves them to a SQLite database for persistence".
    /// </summary>
    public class AkavacheCacheService : BaseContainerModule, ICacheService
    {
        private readonly IBlobCache cache;
        private const string AppCacheFilename = "PridaVan.core.sqlite3";

        /// <summary>
        /// BlobCache settings are process-wide. ApplicationName must be assigned before the Secure
        /// cache is first read.
        /// </summary>
        public AkavacheCacheService(IAppNameService appNameProvider)
        {
            // Set application name for akavache to store data in an appropriately named directory.
            BlobCache.ApplicationName = appNameProvider.AppName;

            // Datetime offsets should be UTC
            BlobCache.ForcedDateTimeKind = DateTimeKind.Utc;
            // This is guaranteed to return the same instance every time the getter
            // is invoked
            this.cache = BlobCache.Secure;
        }

        /// <param name="key">cache key</param>
        /// <param name="value">what to insert</param>
        public void InsertObject<T>(string key, T value, DateTimeOffset? absoluteExpiration = default(DateTimeOffset?))
        {
            // Blocks until the write finishes. Failures surface as an AggregateException from
            // Wait.
            this.cache.InsertObject(key, value, absoluteExpiration).ToTask().Wait();
        }

        public void DeleteAll()
        {
            this.cache.InvalidateAll().ToTask().Wait();
        }

        public void Delete<T>(string key)
        {
            this.cache.InvalidateObject<T>(key).ToTask().Wait() ;
        }

        public T GetObject<T>(string key)
        {
            try
            {
                // Result wraps any failure in an AggregateException, which the catch below
                // unwraps.
                return cache.GetObject<T>(key).ToTask().Result;
            }
            catch (AggregateException e)
            {
                // A missing key yields default(T): null for reference types and zero for numbers.
                // Any other failure is rethrown.
                if (e.InnerExceptions.Count == 1 && e.InnerExceptions[0] is KeyNotFoundException)
                {
                    return default(T);
                    
                }
                throw e;
            }
            
        }

        public Task<T> GetOrFetchObject<T>(string key, Func<Task<T>> fetchFunc)
        {
            // Returns the cached value, or runs fetchFunc and caches its result. Unlike the other
            // members, this one does not block.
            return this.cache.GetOrFetchObject<T>(key, fetchFunc).ToTask();
        }

        public override void Load()
        {
            // used to Ninject requires a dependency
        }
    }
}
