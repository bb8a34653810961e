// Stand-in for Microsoft AppCenter (analytics and crash reports, a service not rebuilt here): it prints
// what it is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services) =>
            Console.WriteLine($"[AppCenter] started: {string.Join(", ", services.Select(s => s.Name))}");

        public static void SetUserId(string userId) => Console.WriteLine($"[AppCenter] user id: {userId}");
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            Console.WriteLine($"[AppCenter] event: {name} {string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => $"{p.Key}={p.Value}"))}");
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        /// <summary>
        /// This stub drops the properties and prints only the exception, whereas AppCenter sends
        /// them with the error report.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            Console.WriteLine($"[AppCenter] error: {exception}");
    }
}
