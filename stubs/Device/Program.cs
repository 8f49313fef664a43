// Stand-in for the Android device (see AndroidDevice.cs): starts the web stand-in unless the app
// is pointed elsewhere, then runs the app and takes the user's commands from input.
using System;
using WebStandIn;

namespace DeviceHost
{
    public static class Program
    {
        public static void Main()
        {
            StandInServer server = null;
            if (Environment.GetEnvironmentVariable("TMDB_API_URL") == null)
            {
                server = StandInServer.Start();
                Environment.SetEnvironmentVariable("TMDB_API_URL", server.ApiUrl);
                Environment.SetEnvironmentVariable("TRANSLATOR_URL", server.TranslatorUrl);
                Console.WriteLine($"[device] web stand-in at {server.ApiUrl}");
            }
            AndroidDevice.RunInteractive(Console.In);
            server?.Dispose();
        }
    }
}
