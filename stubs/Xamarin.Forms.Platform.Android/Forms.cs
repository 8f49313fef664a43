// Stand-in for the Xamarin.Forms Android platform: Forms.Init installs the platform services on
// the device's main thread, and LoadApplication starts the app and does for the page lifecycle,
// alerts and action sheets what the renderers would. Views are not drawn; the device's output is
// the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    /// <summary>
    /// Registers a renderer for an element type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        /// <summary>
        /// Must run on the device's main thread: its synchronization context becomes the app's
        /// main thread. DEVICE_IDIOM=Tablet makes a tablet, anything else a phone.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            var density = activity.Resources.DisplayMetrics.Density;
            var tablet = Environment.GetEnvironmentVariable("DEVICE_IDIOM") == "Tablet";
            Device.PlatformServices = new AndroidPlatformServices(SynchronizationContext.Current ?? throw new InvalidOperationException("Forms.Init runs on the main thread"));
            // Animations tick on this main thread from now on.
            Ticker.SetDefault(null);
            Device.SetIdiom(tablet ? TargetIdiom.Tablet : TargetIdiom.Phone);
            // This is a fixed screen rather than the real display. Its scaled size divides by
            // density, so a phone at density 2.625 measures 1080/2.625 by 2340/2.625, about 411 by
            // 891.
            Device.Info = new AndroidDeviceInfo(tablet ? new Size(1600, 2560) : new Size(1080, 2340), density);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            // Only labels, search bars and renderers exported by attribute get renderers, whereas
            // Xamarin.Forms registers its own renderer for every built-in view.
            Registrar.Registered.Register(typeof(Label), typeof(LabelRenderer));
            Registrar.Registered.Register(typeof(SearchBar), typeof(SearchBarRenderer));
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// This is an empty dictionary, so the device styles that Xamarin.Forms supplies from
            /// Android resources are absent here.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class AndroidDeviceInfo : DeviceInfo
        {
            readonly Size pixels;
            readonly double density;

            public AndroidDeviceInfo(Size pixels, double density)
            {
                this.pixels = pixels;
                this.density = density;
            }

            public override Size PixelScreenSize => pixels;

            public override Size ScaledScreenSize => new Size(pixels.Width / density, pixels.Height / density);

            public override double ScalingFactor => density;
        }

        class AndroidPlatformServices : IPlatformServices
        {
            readonly SynchronizationContext mainThread;
            readonly List<Timer> timers = new List<Timer>();
            readonly int mainThreadId = Thread.CurrentThread.ManagedThreadId;

            public AndroidPlatformServices(SynchronizationContext mainThread)
            {
                this.mainThread = mainThread;
            }

            public bool IsInvokeRequired => Thread.CurrentThread.ManagedThreadId != mainThreadId;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// The theme is dark only when DEVICE_THEME=Dark and light otherwise, whereas
            /// Xamarin.Forms reads it from the Android configuration.
            /// </summary>
            public OSAppTheme RequestedTheme => Environment.GetEnvironmentVariable("DEVICE_THEME") == "Dark" ? OSAppTheme.Dark : OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => mainThread.Post(_ => action(), null);

            public Ticker CreateTicker() => new MainThreadTicker(this);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
                }
            }

            /// <summary>
            /// These sizes are fixed and ignore both the element type and useOldSizes, whereas
            /// Xamarin.Forms on Android varies them by both.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    default: return 14;
                }
            }

            /// <summary>
            /// Every name gives Color.Default, whereas Xamarin.Forms looks the name up among
            /// Android's colors.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("The device stand-in loads no images");

            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

            /// <summary>
            /// The address is written to the console and no activity is started.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine($"[open] {uri}");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => BeginInvokeOnMainThread(() =>
                {
                    if (!callback())
                    {
                        lock (timers)
                        {
                            timers.Remove(timer);
                        }
                        timer.Dispose();
                    }
                }), null, Timeout.Infinite, Timeout.Infinite);
                // A running timer is kept, or the collector would stop it.
                lock (timers)
                {
                    timers.Add(timer);
                }
                timer.Change(interval, interval);
            }

            /// <summary>
            /// This only writes a line and the app keeps running, whereas Xamarin.Forms would
            /// finish the activity.
            /// </summary>
            public void QuitApplication() => Console.WriteLine("[quit]");

            /// <summary>
            /// This is always zero for any view, whereas Xamarin.Forms asks the view's renderer to
            /// measure it.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        }

        /// <summary>
        /// The app's own storage: a folder in its data folder.
        /// </summary>
        class AppStorage : IIsolatedStorageFile
        {
            static string FullPath(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), ".storage", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(FullPath(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(FullPath(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(FullPath(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(FullPath(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(FullPath(path), mode, access, share));
        }

        /// <summary>
        /// Animation frames every 16 ms on the main thread.
        /// </summary>
        class MainThreadTicker : Ticker
        {
            readonly AndroidPlatformServices services;
            Timer timer;

            public MainThreadTicker(AndroidPlatformServices services)
            {
                this.services = services;
            }

            protected override void EnableTimer()
            {
                timer = new Timer(_ => services.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        static readonly object Subscriber = new object();

        Page visiblePage;
        bool menuShown;

        /// <summary>
        /// Starts the app and watches which page is shown, as the renderers would: the page that
        /// becomes visible gets its views' registered renderers and Appearing, and the one it
        /// covers Disappearing. Alerts and action
        /// sheets are written out and answered (DEVICE_ALERT_ANSWER=cancel declines them).
        /// </summary>
        protected void LoadApplication(Application application)
        {
            // One app runs at a time: an earlier start's activity answers nothing any more.
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, alert) =>
            {
                var accept = alert.Accept != null && Environment.GetEnvironmentVariable("DEVICE_ALERT_ANSWER") != "cancel";
                Console.WriteLine($"[alert] {alert.Title}: {alert.Message} -> {(accept ? alert.Accept : alert.Cancel)}");
                // The user answers after the alert has shown.
                Device.BeginInvokeOnMainThread(() => alert.SetResult(accept));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, sheet) =>
            {
                Console.WriteLine($"[sheet] {sheet.Title}: {string.Join(", ", sheet.Buttons)} -> {sheet.Cancel}");
                // Every action sheet is answered with its cancel text, whatever
                // DEVICE_ALERT_ANSWER says and even when that text is null.
                Device.BeginInvokeOnMainThread(() => sheet.SetResult(sheet.Cancel));
            });
            application.SendStart();
            ShowVisiblePage();
            // Page changes are found by polling every 20 ms on the main thread. The polling stops
            // once another application has become Application.Current.
            Device.StartTimer(TimeSpan.FromMilliseconds(20), () =>
            {
                ShowVisiblePage();
                return Application.Current == application;
            });
        }

        void ShowVisiblePage()
        {
            var mainPage = Application.Current?.MainPage;
            if (mainPage == null)
            {
                return;
            }
            var page = Shown(mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage);
            if (page != visiblePage)
            {
                visiblePage?.SendDisappearing();
                visiblePage = page;
                Platform.CreateRenderers(page, this);
                Console.WriteLine($"[page] {page.GetType().Name} \"{page.Title}\"");
                page.SendAppearing();
            }
            if (mainPage is FlyoutPage flyout && flyout.IsPresented != menuShown)
            {
                menuShown = flyout.IsPresented;
                Console.WriteLine($"[menu] {(menuShown ? "open" : "closed")}");
                if (menuShown)
                {
                    flyout.Flyout.IsPlatformEnabled = true;
                    flyout.Flyout.SendAppearing();
                }
                else
                {
                    flyout.Flyout.SendDisappearing();
                }
            }
        }

        /// <summary>
        /// The page a container shows; each page on the way is on the platform now, so that its
        /// alerts are shown.
        /// </summary>
        static Page Shown(Page page)
        {
            page.IsPlatformEnabled = true;
            switch (page)
            {
                case FlyoutPage flyout:
                    return Shown(flyout.Detail);
                case NavigationPage navigation:
                    return Shown(navigation.CurrentPage);
                case IPageContainer<Page> container when container.CurrentPage != null:
                    return Shown(container.CurrentPage);
                default:
                    return page;
            }
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color)
        {
            return new global::Android.Graphics.Color((int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), (int)(color.A * 255));
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);

        SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint);
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IVisualElementRenderer where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TView Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public TNativeView Control { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        /// <summary>
        /// The element's own request, else a line of text at its font size.
        /// </summary>
        public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
        {
            var fontSize = Element is Label label && label.FontSize > 0 ? label.FontSize : 14;
            var text = (Element as Label)?.Text ?? string.Empty;
            // Instead of measuring a native view, this estimates from the text. A Label with text
            // "Hello" at font size 14 asks for ceil(14 * 1.2) = 17 high and ceil(5 * 14 * 0.6) =
            // 42 wide. Other views have no text, so their width is 0 unless one is requested.
            var height = Element.HeightRequest > 0 ? Element.HeightRequest : Math.Ceiling(fontSize * 1.2);
            var width = Element.WidthRequest > 0 ? Element.WidthRequest : Math.Ceiling(text.Length * fontSize * 0.6);
            return new SizeRequest(new Size(width, height));
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                SetNativeControl(new global::Android.Widget.TextView(Context));
            }
        }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, global::Android.Widget.SearchView>
    {
        public SearchBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                SetNativeControl(new global::Android.Widget.SearchView(Context));
            }
        }
    }

    public static class Platform
    {
        internal static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement bindable) => (IVisualElementRenderer)bindable.GetValue(RendererProperty);

        /// <summary>
        /// Gives each view in the element's tree, shown or hidden, that has a registered renderer
        /// and none yet, its renderer; the tree is taken as it is now.
        /// </summary>
        internal static void CreateRenderers(Element element, Context context)
        {
            if (element is VisualElement visual && GetRenderer(visual) == null && Registrar.Registered.GetHandlerType(visual.GetType()) != null)
            {
                visual.SetValue(RendererProperty, CreateRendererWithContext(visual, context));
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                CreateRenderers(child, context);
            }
        }

        /// <summary>
        /// The renderer registered for the element's type, bound to the element.
        /// </summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context);
            renderer.SetElement(element);
            return renderer;
        }
    }
}
