/*
 * Lets the user choose an app theme and a language for the service's content, and saves both. When
 * the view appears it fetches the language list and the primary translations in parallel and joins
 * them into the Languages choices. If no language is stored, it picks a default and saves it at
 * once. It then builds the three theme entries and selects the one stored in preferences. Edits go
 * to the Settings property, which starts from the service's settings via Copy(). They reach the
 * service only through UpdateSettings in SaveSettings, which the update command calls before
 * applying a changed theme and closing the modal page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using ScreenSearch.Models;
using ScreenSearch.Persistence;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class SettingsFormViewModel : BaseViewModel
    {
        private List<Theme> _themes;
        /// <summary>
        /// Theme selected when the view appeared; the update command compares against it so the
        /// theme is reapplied only when the choice changed.
        /// </summary>
        private Theme _oldTheme;
        private Theme _selectedTheme;
        /// <summary>
        /// Translation codes such as "pt-BR"; not assigned when offline or when the connection
        /// drops during the fetch.
        /// </summary>
        private List<string> _apiPrimaryTranslations;
        /// <summary>
        /// Also read by SaveSettings: null or empty means the languages must be loaded again before
        /// saving.
        /// </summary>
        private List<Language> _apiLanguages;
        private Models.Settings _settings;
        private ISettingsStore _settingsStore;
        private ObservableCollection<Models.TMDBLanguage> _languages;
        private TMDBLanguage _selectedLanguage;

        public List<Theme> Themes
        {
            get { return _themes; }
            set
            {
                // Assigning an equal value raises no change notification; the other setters below
                // follow the same pattern.
                if (Equals(Themes, value))
                {
                    return;
                }

                _themes = value;

                RaisePropertyChanged("Themes");
            }
        }

        public Theme SelectedTheme
        {
            get { return _selectedTheme; }
            set
            {
                if (Equals(_selectedTheme, value))
                {
                    return;
                }

                _selectedTheme = value;

                RaisePropertyChanged("SelectedTheme");
            }
        }

        public Models.Settings Settings
        {
            get { return _settings; }
            set
            {
                if (Equals(_settings, value))
                {
                    return;
                }

                _settings = value;

                RaisePropertyChanged("Settings");
            }
        }

        public ObservableCollection<Models.TMDBLanguage> Languages
        {
            get { return _languages; }
            set
            {
                if (Equals(Languages, value))
                {
                    return;
                }

                _languages = value;

                RaisePropertyChanged("Languages");
            }
        }

        public TMDBLanguage SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                if (Equals(_selectedLanguage, value))
                {
                    return;
                }

                _selectedLanguage = value;

                RaisePropertyChanged("SelectedLanguage");
            }
        }

        /// <summary>
        /// The theme list is built only after LanguageInit finishes, so an exception rethrown by a
        /// fetch stops the rest of this method.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            await LanguageInit();
            Themes = new List<Theme>
            {
                new Theme() { AppTheme = OSAppTheme.Unspecified, DisplayTheme = App.TMDBService.GetLabelText("SystemText") },
                new Theme() { AppTheme = OSAppTheme.Light, DisplayTheme = App.TMDBService.GetLabelText("LightText") },
                new Theme() { AppTheme = OSAppTheme.Dark, DisplayTheme = App.TMDBService.GetLabelText("DarkText") }
            };
            // The theme is stored as an int under "apptheme"; when it was never set, Unspecified
            // (follow the system) is used.
            OSAppTheme theme = (OSAppTheme)Preferences.Get("apptheme", (int)OSAppTheme.Unspecified);
            // First expects the stored value to be one of the three themes listed just above.
            SelectedTheme = Themes.First(Theme => Theme.AppTheme == theme);
            _oldTheme = SelectedTheme;

        }

        private async Task LanguageInit()
        {
            // Both fetches run concurrently; each one handles its own connection errors and
            // rethrows any other error.
            await Task.WhenAll(new List<Task>
            {
                GetLanguagesAsync(),
                GetPrimaryTranslationsAsync(),
            });

            // A new collection is built on each call, so running this again from SaveSettings does
            // not duplicate entries.
            Languages = new ObservableCollection<Models.TMDBLanguage>();

            _apiPrimaryTranslations?.ForEach((pt =>
            {
                // Matches on the two-letter prefix, e.g. "pt-BR" gives "pt"; a translation with no
                // matching language, or no languages fetched, is left out.
                Language language = (_apiLanguages?.Where(l => l.iso_639_1 == pt.Substring(0, 2)).FirstOrDefault());
                if (language == null)
                    return;

                Languages.Add(new Models.TMDBLanguage()
                {
                    Name = string.IsNullOrEmpty(language.name) ? language.english_name : language.name,
                    Language = pt
                });
            }));

            // With no stored language, an "en-" UI culture such as "en-GB" selects its own code if
            // offered, else "en-US"; any other culture gets "en-US".
            if (string.IsNullOrEmpty(Settings.TMDBLanguage))
            {
                if (CultureInfo.CurrentUICulture.Name.StartsWith("en-"))
                    SelectedLanguage = Languages.Where(l => l.Language == CultureInfo.CurrentUICulture.Name).FirstOrDefault() ?? Languages.Where(l => l.Language == "en-US").FirstOrDefault();
                else
                    SelectedLanguage = Languages.Where(l => l.Language == "en-US").FirstOrDefault();

                // Offline nothing could be selected, and saving would load the languages again
                // without end.
                if (SelectedLanguage != null)
                    await SaveSettings();
            }
            else
            {
                // A stored code missing from the list, or an empty list when offline, leaves
                // SelectedLanguage null.
                SelectedLanguage = Languages.Where(l => l.Language == Settings.TMDBLanguage).FirstOrDefault();
            }
        }

        public SettingsFormViewModel(ISettingsStore settingsStore)
        {
            _settingsStore = settingsStore;
            Settings = App.TMDBService.Settings.Copy();
        }

        /// <summary>
        /// Offline, or a connection lost during the call, shows an alert and leaves _apiLanguages
        /// unchanged; other errors are reported to App Center Crashes and rethrown.
        /// </summary>
        private async Task GetLanguagesAsync()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    _apiLanguages = await App.TMDBService.GetLanguagesAsync();
                }
                catch (Exception ex)
                {
                    if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        await CoreMethods.DisplayAlert("Connection", "Internet connection lost", "Ok");
                    }
                    else
                    {
                        Crashes.TrackError(ex);
                        throw ex;
                    }
                }
            }
            else
            {
                await CoreMethods.DisplayAlert("Connection", "No internet connection", "Ok");
            }
        }

        /// <summary>
        /// Same connection handling as GetLanguagesAsync, filling _apiPrimaryTranslations.
        /// </summary>
        private async Task GetPrimaryTranslationsAsync()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    _apiPrimaryTranslations = await App.TMDBService.GetPrimaryTranslationsAsync();
                }
                catch (Exception ex)
                {
                    if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        await CoreMethods.DisplayAlert("Connection", "Internet connection lost", "Ok");
                    }
                    else
                    {
                        Crashes.TrackError(ex);
                        throw ex;
                    }
                }
            }
            else
            {
                await CoreMethods.DisplayAlert("Connection", "No internet connection", "Ok");
            }
        }

        public Command GetSettingsCommand
        {
            get
            {
                // A new Command is created on every get; it only asks the service to load its
                // settings and does not refresh the Settings copy here.
                return new Command(async () =>
                {
                    await App.TMDBService.GetSettings();
                });
            }
        }

        public Command UpdateSettingsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Saving comes first, then the theme change, then closing the page.
                    await SaveSettings();

                    if (_oldTheme != SelectedTheme)
                    {
                        Preferences.Set("apptheme", (int)SelectedTheme.AppTheme);
                        // Applies the theme at once; the ThemeChanged message lets subscribers
                        // refresh their own appearance.
                        Application.Current.UserAppTheme = SelectedTheme.AppTheme;
                        MessagingCenter.Instance.Send(Application.Current, Events.ThemeChanged, true);
                    }

                    await CoreMethods.PopPageModel(modal: true);
                    App.MenuIsPresented = false;
                });
            }
        }

        /// <summary>
        /// If languages were never loaded, for example after an offline start, it retries loading
        /// them before saving.
        /// </summary>
        private async Task SaveSettings()
        {
            if (_apiLanguages == null || _apiLanguages.Count == 0)
            {
                await LanguageInit();
            }

            // Keeps the stored language if none could be selected, for example when offline.
            Settings.TMDBLanguage = SelectedLanguage?.Language ?? Settings.TMDBLanguage;

            await App.TMDBService.UpdateSettings(Settings);
        }
    }
}
