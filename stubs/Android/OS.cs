// Stand-in for Android.OS (Mono.Android): bundles (values by key) and window tokens.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutString(string key, string value) => values[key] = value;

        public void PutInt(string key, int value) => values[key] = value;

        public string GetString(string key) => values.GetValueOrDefault(key) as string;

        public int GetInt(string key) => values.GetValueOrDefault(key) is int value ? value : 0;
    }

    public class PersistableBundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }
}
