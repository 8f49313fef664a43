/*
 * Starts the app on a splash page right away, while a background task registers the database,
 * settings, history, label, translation, TMDB and dialog services as singletons and builds the
 * flyout navigation. The `startUp` task exposes that work, so code that needs `TMDBService`,
 * `MasterDetail` or `MenuIsPresented` must wait for it, since they stay null or throw until it
 * finishes. Theme and display changes are handled on the UI side and broadcast through
 * `MessagingCenter`.
 */
using FreshMvvm;
using ScreenSearch.Persistence;
using ScreenSearch.Services;
using ScreenSearch.ViewModels;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static FreshMvvm.FreshIOC;
using Plugin.StoreReview;
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter;

namespace ScreenSearch {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application {

        /// <summary>
        /// Stays null until the startup task has registered and resolved the TMDB service.
        /// </summary>
        public static ITMDBService TMDBService;

        public static FreshMasterDetailNavigationContainer MasterDetail {
            get;
            set;
        }

        /// <summary>
        /// Reading or setting this before `startUp` completes throws, because `MasterDetail` is
        /// still null.
        /// </summary>
        public static bool MenuIsPresented { get { return MasterDetail.IsPresented; } set { MasterDetail.IsPresented = value; } }

        public static void ApplyTheme() {

            // The theme is stored as an int, and Unspecified means follow the system, so a missing
            // preference with the phone in dark mode gives Dark.
            OSAppTheme setTheme = (OSAppTheme)Preferences.Get("apptheme", (int)OSAppTheme.Unspecified);
            if(setTheme == OSAppTheme.Unspecified) {
                setTheme = Current.RequestedTheme;
            }
            Current.UserAppTheme = setTheme;
        }

        public static Task startUp { get; private set; }

        public App() {
            InitializeComponent();
            // The lambda returns true only so that `Task.Run` yields a task, and the constructor
            // does not wait for it.
            startUp = Task.Run(() =>
            {
                Container.Register<ISQLiteDb, SQLiteDb>().AsSingleton();
                Container.Register<ISettingsStore, SQLiteSettingsStore>().AsSingleton();
                Container.Register<ISearchHistoryStore, SQLiteSearchHistoryStore>().AsSingleton();
                Container.Register<ILabelTextStore, SQLiteLabelTextStore>().AsSingleton();
                Container.Register<ITranslationService, MSAzureTranslationService>().AsSingleton();
                Container.Register<ITMDBService, Services.TMDBService>().AsSingleton();
                Container.Register<IUserDialogs>(UserDialogs.Instance);

                // This must come after the registrations above, or resolving would fail.
                TMDBService = Container.Resolve<ITMDBService>();

                MasterDetail = new FreshMasterDetailNavigationContainer();
                MasterDetail.Master = FreshPageModelResolver.ResolvePageModel<MenuViewModel>();
                MasterDetail.FlyoutLayoutBehavior = FlyoutLayoutBehavior.Popover;
                MasterDetail.IsGestureEnabled = DeviceInfo.Platform == DevicePlatform.Android ? true : false;
                MasterDetail.Detail = new NavigationPage(FreshPageModelResolver.ResolvePageModel<SearchViewModel>());
                // Sends the flyout's open or closed state so subscribers can react to the menu.
                MasterDetail.IsPresentedChanged += (s, e) => {
                    MessagingCenter.Instance.Send(Current, Events.Flyout, MasterDetail.IsPresented);
                };
                // The name "Main" lets FreshMvvm switch to this container once startup is done.
                Container.Register<IFreshNavigationService>(MasterDetail, "Main");
                return true;
            });

            ApplyTheme();
            DeviceDisplay.MainDisplayInfoChanged += (s, e) => {
                MessagingCenter.Instance.Send(Current, Events.OrientationChanged, e.DisplayInfo);
            };

            var page = FreshPageModelResolver.ResolvePageModel<SplashViewModel>();
            NavigationPage.SetHasNavigationBar(page, false);
            // The splash page gets its own named container, separate from "Main".
            var container = new FreshNavigationContainer(page, "SplashContainer");
            MainPage = container;
        }

        protected override void OnStart() {
            // Starts App Center analytics and crash reporting, with a per-platform key in one
            // string.
            AppCenter.Start("ios=IOS_APP_SECRET_PLACEHOLDER;" +
                    "android=ANDROID_APP_SECRET_PLACEHOLDER;",
                    typeof(Analytics), typeof(Crashes));
        }

        protected override void OnSleep() {
        }

        protected override void OnResume() {
        }
    }
}
