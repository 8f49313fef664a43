using System;
using System.Threading.Tasks;
using FFImageLoading.Forms.Svg;
using FreshMvvm;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using ScreenSearch.Constants;
using ScreenSearch.Managers;
using ScreenSearch.Models;
using ScreenSearch.Resources;
using ScreenSearch.Services;
using ScreenSearch.ViewModels;
using ScreenSearch.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    public partial class App : Application
    {
        public static double ScreenHeight;
        public static double ScreenWidth;
        public static int CurrentFilterIndex = 0;

        public static TMDBService TMDBService { get; } = new TMDBService();

        // For first time running the app, create default about text, ad search text to sql
        public async Task CreateDefaultLabelTextAsync()
        {
            // Reads the stored label texts; only an empty table triggers seeding, so an existing
            // translation is never overwritten here.
            var labelTexts = await SQLiteHelper.GetLabelTextsAsync();

            if (labelTexts.Count == 0)
            {
                // The variable names are swapped relative to the property names they seed; each
                // row is keyed by its PropertyName, so the stored data is what counts.
                var aboutDesc = new LabelText { PropertyName = PropertyNames.SearchPlaceholderText, English = AppResources.SearchPlaceholderText, ToTranslate = AppResources.SearchPlaceholderText };
                var search = new LabelText { PropertyName = PropertyNames.AboutDescription, English = AppResources.AboutDescription, ToTranslate = AppResources.AboutDescription };

                await SQLiteHelper.UpdateLabelTextAsync(aboutDesc);
                await SQLiteHelper.UpdateLabelTextAsync(search);
                // Reloads the list so the manager picks up the rows just seeded.
                await GetLabelTextListAsync();
            }
        }

        // Load the label text list
        public async Task GetLabelTextListAsync()
        {
            await LabelTextManager.LoadLabelTextListAsync();
        }

        // By Default it's english
        public static async Task CreateDefaultSettingsAsync()
        {
            // Settings is a single row; a null result means none has been saved yet.
            var settings = await SQLiteHelper.GetSettingsAsync();
            if (settings == null)
            {
                // A Settings with default property values is what gets stored as the first row.
                settings = new Settings { };
                await SQLiteHelper.UpdateSettingsAsync(settings);
            }
        }

        public App()
        {
            InitializeComponent();

            // Fire-and-forget: the constructor returns before the data loads, so MainPage is
            // assigned later, after both awaits finish.
            AsyncData();
        }

        protected override void OnStart()
        {
            AppCenter.Start("android={android-app-secret};" +
                "uwp={uwp-app-secret};" +
                "ios={ios-app-secret}",
                typeof(Analytics), typeof(Crashes));
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {            
        }

        /// <summary>
        /// async void, so an exception thrown here cannot be awaited or caught by the caller.
        /// </summary>
        public async void AsyncData()
        {
            await GetLabelTextListAsync();
            // MainPage is created only after label texts and settings exist, so the page can read
            // them on construction.
            await CreateDefaultSettingsAsync();            
            MainPage = new MainPage();
        }
    }
}
