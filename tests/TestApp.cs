using System;
using System.IO;
using System.Linq;
using DeviceHost;
using WebStandIn;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScreenSearch.Tests
{
    /// <summary>
    /// Starts the app as a user would: the web stand-in on a free loopback port, the app pointed
    /// at it, and the device launching MainActivity with a fresh data folder.
    /// </summary>
    public static class TestApp
    {
        static readonly StandInServer Server = StandInServer.Start();

        static readonly StringWriter Written = new StringWriter();

        static TestApp()
        {
            Console.SetOut(TextWriter.Synchronized(Written));
        }

        /// <summary>
        /// What the device has written since the last launch: pages, alerts, toasts, addresses.
        /// </summary>
        public static string Output => Written.ToString();

        public static AndroidDevice Launch(string idiom = "Phone", string dataFolder = null, string locale = "en-US")
        {
            Written.GetStringBuilder().Clear();
            Environment.SetEnvironmentVariable("TMDB_API_URL", Server.ApiUrl);
            Environment.SetEnvironmentVariable("TRANSLATOR_URL", Server.TranslatorUrl);
            Environment.SetEnvironmentVariable("DEVICE_IDIOM", idiom);
            Environment.SetEnvironmentVariable("DEVICE_OFFLINE", null);
            Environment.SetEnvironmentVariable("DEVICE_ALERT_ANSWER", null);
            Environment.SetEnvironmentVariable("DEVICE_LOCALE", locale);
            Environment.SetEnvironmentVariable("STANDIN_FAIL", null);
            Environment.SetEnvironmentVariable("DEVICE_DATA", dataFolder ?? NewDataFolder());
            var device = AndroidDevice.Start();
            device.WaitFor(() => Output.Contains("[page] SearchPage"));
            return device;
        }

        public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "screensearch-tests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The view model of the page on the screen.
        /// </summary>
        public static T Model<T>(this AndroidDevice device) where T : class => device.Run(() => (T)device.VisiblePage.BindingContext);

        /// <summary>
        /// Searches for the query and opens the result with the name; returns the opened page's
        /// view model.
        /// </summary>
        public static TModel OpenFromSearch<TModel>(this AndroidDevice device, string query, string name) where TModel : class
        {
            var search = device.Model<ViewModels.SearchViewModel>();
            device.Type(query);
            device.PressSearch();
            device.WaitFor(() => search.SearchResults.Any(r => r.MainText == name));
            device.Tap(name);
            device.WaitFor(() => device.VisiblePage.BindingContext is TModel);
            return device.Model<TModel>();
        }

        /// <summary>
        /// Taps the first thing on the screen whose description contains the text.
        /// </summary>
        public static void Tap(this AndroidDevice device, string text)
        {
            device.Act(device.Tappables().First(t => t.Text.Contains(text)).Tap);
        }
    }
}
