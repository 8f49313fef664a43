/*
 * Tests the settings form: choosing a language and theme, seeing the search page relabelled, and
 * having both survive a restart. Choose opens the form from the menu and waits until the current
 * language and theme are filled in before picking. It then picks the entries, saves, and waits for
 * the return to search. In these runs translated labels carry a bracketed language prefix, which
 * the tests use to tell which translation is on screen. Stored label texts are read from the
 * container to check that a language change drops older translations.
 */
using System;
using System.Linq;
using FreshMvvm;
using ScreenSearch.Pages;
using ScreenSearch.Persistence;
using Xamarin.Forms;
using Xunit;

namespace ScreenSearch.Tests
{
    public class SettingsTests
    {
        static void Choose(DeviceHost.AndroidDevice device, string language, string theme = null)
        {
            device.ToggleMenu();
            device.Tap("Settings");
            device.WaitFor(() => device.VisiblePage is SettingsFormPage);
            var settings = device.Model<ViewModels.SettingsFormViewModel>();
            device.WaitFor(() => settings.SelectedLanguage != null && settings.SelectedTheme != null);
            device.Pick(language);
            if (theme != null)
            {
                device.Pick(theme);
            }
            device.Tap("button");
            device.WaitFor(() => device.VisiblePage is SearchPage);
        }

        [Fact]
        public void LanguageAndThemeChangeTheSearchPageAndStay()
        {
            var data = TestApp.NewDataFolder();
            // English (World) has no LCID of its own and is not in the list, so en-US is taken.
            using (var device = TestApp.Launch(dataFolder: data, locale: "en-001"))
            {
                device.ToggleMenu();
                device.Tap("Settings");
                // Before anything is picked, the form shows the resolved language and the System
                // theme as current values.
                device.WaitFor(() => device.Texts().Contains("(English (en-US))") && device.Texts().Contains("(System)"));
                device.Tap("toolbar");
                Choose(device, "Français (fr-FR)", "Dark");
                device.WaitFor(() => device.Texts().Contains("[Fr] Movies"));
                // The theme applies to the whole app and is read from the application's user theme
                // on the UI thread.
                Assert.Equal(OSAppTheme.Dark, device.Run(() => Application.Current.UserAppTheme));

                // The French overview is empty, so the English one shows; the revenue is above the
                // 32-bit range.
                var film = device.OpenFromSearch<ViewModels.MovieTabbedViewModel>("inception", "Inception");
                device.WaitFor(() => film.MovieLoaded);
                device.WaitFor(() => device.Texts().Contains("A thief who steals secrets through dreams is asked to plant an idea instead."));
                Assert.Contains(device.Texts(), t => t.StartsWith("[Fr] Summary | [Fr] Credits"));
            }

            // A second launch on the same data folder, without the locale, still comes up in
            // French and dark, so both choices were stored.
            using (var device = TestApp.Launch(dataFolder: data))
            {
                device.WaitFor(() => device.Texts().Contains("[Fr] Movies"));
                Assert.Equal(OSAppTheme.Dark, device.Run(() => Application.Current.UserAppTheme));
            }
        }

        [Fact]
        public void LanguageChangeClearsCachedTranslationsAndEnglishNeedsNone()
        {
            using var device = TestApp.Launch();
            Choose(device, "Français (fr-FR)");
            device.WaitFor(() => device.Texts().Contains("[Fr] Movies"));
            Choose(device, "Deutsch (de-DE)");
            device.WaitFor(() => device.Texts().Contains("[De] Movies"));
            var stored = device.Run(() => FreshIOC.Container.Resolve<ILabelTextStore>().GetLabelTextsAsync()).Result;
            // After switching from French to German, no stored translation keeps the French
            // prefix, so the change cleared the earlier cache.
            Assert.DoesNotContain(stored, l => l.Translation != null && l.Translation.StartsWith("[Fr]"));

            // English is not translated: with no translator to be had, nothing fails.
            Environment.SetEnvironmentVariable("TRANSLATOR_URL", "http://127.0.0.1:9/");
            Choose(device, "English (en-GB)");
            device.WaitFor(() => device.Texts().Contains("Movies"));
            Assert.DoesNotContain("Translate Error", TestApp.Output);
        }

        [Fact]
        public void OfflineSettingsShowTheConnectionAlert()
        {
            using var device = TestApp.Launch();
            Environment.SetEnvironmentVariable("DEVICE_OFFLINE", "1");

            device.ToggleMenu();
            device.Tap("Settings");
            device.WaitFor(() => TestApp.Output.Contains("[alert] Connection: No internet connection"));

            // Saving keeps the stored language.
            device.Tap("button");
            device.WaitFor(() => device.VisiblePage is SearchPage);
        }
    }
}
