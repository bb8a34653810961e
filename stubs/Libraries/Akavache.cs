// Stand-in for Akavache (not served here): the object cache the project calls, kept as JSON in a file
// in the device's data folder so that a restart sees it; GetObject of a missing key fails with
// KeyNotFoundException, as Akavache does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Akavache
{
    public interface IBlobCache
    {
        IObservable<Unit> InsertObject<T>(string key, T value, DateTimeOffset? absoluteExpiration = null);
        IObservable<T> GetObject<T>(string key);
        IObservable<Unit> InvalidateObject<T>(string key);
        IObservable<Unit> InvalidateAll();
        IObservable<T> GetOrFetchObject<T>(string key, Func<Task<T>> fetchFunc, DateTimeOffset? absoluteExpiration = null);
    }

    public static class BlobCache
    {
        static FileBlobCache secure;

        public static string ApplicationName { get; set; } = "Akavache";

        public static DateTimeKind? ForcedDateTimeKind { get; set; }

        /// <summary>The same instance every time, for the device's data folder (which only tests change).</summary>
        public static IBlobCache Secure
        {
            get
            {
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ApplicationName, "secret.json");
                // Entries are kept as plain JSON, unlike Akavache's Secure cache, which encrypts
                // what it stores.
                return secure?.path == path ? secure : secure = new FileBlobCache(path);
            }
        }
    }

    class FileBlobCache : IBlobCache
    {
        class Entry
        {
            public string Json;
            public DateTimeOffset? Expiration;
        }

        internal readonly string path;
        readonly Dictionary<string, Entry> entries;

        JsonSerializerSettings Settings => new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            DateTimeZoneHandling = BlobCache.ForcedDateTimeKind == DateTimeKind.Utc ? DateTimeZoneHandling.Utc : DateTimeZoneHandling.RoundtripKind,
        };

        public FileBlobCache(string path)
        {
            this.path = path;
            entries = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(path))
                : new Dictionary<string, Entry>();
        }

        void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(entries));
        }

        public IObservable<Unit> InsertObject<T>(string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            lock (entries)
            {
                // The whole file is written before the observable is returned, so a write error
                // throws here rather than coming through the observable as in Akavache.
                entries[key] = new Entry { Json = JsonConvert.SerializeObject(value, typeof(T), Settings), Expiration = absoluteExpiration };
                Save();
            }
            return Observable.Return(Unit.Default);
        }

        public IObservable<T> GetObject<T>(string key)
        {
            lock (entries)
            {
                if (!entries.TryGetValue(key, out var entry) || entry.Expiration < DateTimeOffset.Now)
                    return Observable.Throw<T>(new KeyNotFoundException($"The given key '{key}' was not present in the cache."));
                return Observable.Return(JsonConvert.DeserializeObject<T>(entry.Json, Settings));
            }
        }

        public IObservable<Unit> InvalidateObject<T>(string key)
        {
            lock (entries)
            {
                entries.Remove(key);
                Save();
            }
            return Observable.Return(Unit.Default);
        }

        public IObservable<Unit> InvalidateAll()
        {
            lock (entries)
            {
                entries.Clear();
                Save();
            }
            return Observable.Return(Unit.Default);
        }

        public IObservable<T> GetOrFetchObject<T>(string key, Func<Task<T>> fetchFunc, DateTimeOffset? absoluteExpiration = null) =>
            GetObject<T>(key).Catch<T, KeyNotFoundException>(_ => Observable.FromAsync(fetchFunc)
                .Do(value => InsertObject(key, value, absoluteExpiration)));
    }
}
