// Stand-in for Microsoft.AppCenter, .Analytics and .Crashes: no such service is here, so start
// and tracked errors are written to the device's output.
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.WriteLine($"[appcenter] started: {string.Join(", ", services.Select(s => s.Name))}");
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception)
        {
            Console.WriteLine($"[crashes] {exception.GetType().Name}: {exception.Message}");
        }
    }
}
