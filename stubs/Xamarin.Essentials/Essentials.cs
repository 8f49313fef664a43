// Stand-in for Xamarin.Essentials: the served package's portable build throws for these calls,
// and the half that the device supplies cannot be had. Each call is answered by the device
// stand-in: its settings come from the environment, its output is the console, and preferences
// are kept in the app's data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "preferences.txt");

        public static int Get(string key, int defaultValue) => Read(key, out var value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static DateTime Get(string key, DateTime defaultValue) => Read(key, out var value) ? DateTime.FromBinary(long.Parse(value, CultureInfo.InvariantCulture)) : defaultValue;

        public static void Set(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, DateTime value) => Write(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Preferences live as key=value lines in one text file that is read whole on every get and
        /// rewritten on every set. Xamarin.Essentials on Android keeps them in the app's shared
        /// preferences instead.
        /// </summary>
        static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        static bool Read(string key, out string value)
        {
            lock (gate)
            {
                return Load().TryGetValue(key, out value);
            }
        }

        static void Write(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet,
    }

    public static class Connectivity
    {
        /// <summary>
        /// Internet unless the device is set offline (DEVICE_OFFLINE=1).
        /// </summary>
        public static NetworkAccess NetworkAccess => Environment.GetEnvironmentVariable("DEVICE_OFFLINE") == "1" ? NetworkAccess.None : NetworkAccess.Internet;
    }

    public struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => name == other.name;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// This is always Android here, whatever the host is, whereas Xamarin.Essentials reports
        /// the platform it actually runs on.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;

        /// <summary>
        /// The Android version the device is set to (DEVICE_ANDROID_VERSION, 13 by default).
        /// </summary>
        public static Version Version => Version.Parse(AndroidVersion.Contains(".") ? AndroidVersion : AndroidVersion + ".0");

        static string AndroidVersion => Environment.GetEnvironmentVariable("DEVICE_ANDROID_VERSION") ?? "13";
    }

    public static class MainThread
    {
        /// <summary>
        /// This forwards to Xamarin.Forms, so Forms.Init must have installed the platform services
        /// first. Xamarin.Essentials posts to the Android main looper without needing Forms.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => Xamarin.Forms.Device.InvokeOnMainThreadAsync(funcTask);
    }

    /// <summary>
    /// The installed app's version and package, from the head's manifest beside the app.
    /// </summary>
    static class Manifest
    {
        static readonly Lazy<XElement> root = new Lazy<XElement>(() => XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")));

        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public static string Package => (string)root.Value.Attribute("package");

        public static string VersionName => (string)root.Value.Attribute(android + "versionName");
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => Manifest.VersionName;
    }

    public static class AppInfo
    {
        public static string PackageName => Manifest.Package;
    }

    public enum DisplayOrientation
    {
        Unknown,
        Portrait,
        Landscape,
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }

        public DisplayOrientation Orientation { get; }
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo)
        {
            DisplayInfo = displayInfo;
        }

        public DisplayInfo DisplayInfo { get; }
    }

    public static class DeviceDisplay
    {
        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

        /// <summary>
        /// The device reports a rotation.
        /// </summary>
        internal static void OnMainDisplayInfoChanged(DisplayInfo displayInfo)
        {
            MainDisplayInfoChanged?.Invoke(null, new DisplayInfoChangedEventArgs(displayInfo));
        }
    }

    public static class Launcher
    {
        /// <summary>
        /// The address is only written to the console and the task completes at once, whereas
        /// Xamarin.Essentials hands the address to the system to open.
        /// </summary>
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"[open] {uri}");
            return Task.CompletedTask;
        }
    }
}
