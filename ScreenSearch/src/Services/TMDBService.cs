/*
 * Wraps TMDB web API requests and the app's translated label texts in one service. Each public Get
 * method builds a request URI into the shared _url field and then calls TMDBGet. TMDBGet fetches
 * it through an HttpClient with a RetryHandler and turns the JSON into the requested model, so
 * _url must be set just before each TMDBGet call. Settings come from ISettingsStore. Assigning
 * Settings starts PopulateLabelTexts in the background, which loads stored translations from
 * ILabelTextStore, translates the rest through ITranslationService, saves them and sends
 * LanguageChanged. GetLabelText and GetTranslation then read the LabelTexts list, falling back to
 * English.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using FFImageLoading.Forms;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using ScreenSearch.Models;
using ScreenSearch.Persistence;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace ScreenSearch.Services
{
    public class TMDBService : ITMDBService
    {

        // TMDB_API_URL points the app at another server, such as the local stand-in.
        private static readonly string api_url = Environment.GetEnvironmentVariable("TMDB_API_URL") ?? "https://api.themoviedb.org/3/";
        private const string api_key = "YOUR_TMDB_API_KEY";
        /// <summary>
        /// Static, so every instance shares one client, and each constructor call replaces it with
        /// a new one.
        /// </summary>
        private static HttpClient _client;
        private Uri _url;
        private ISettingsStore _settingsStore;
        private ITranslationService _translationService;
        /// <summary>
        /// Set by UpdateSettings when the language changes and cleared by the next GetTranslations
        /// run, which drops the stored translations first.
        /// </summary>
        bool WipeLabelTexts = false;

        private void InitLabelTexts()
        {
            // PropertyName must be unique in this list: GetLabelText uses SingleOrDefault on it,
            // and GetTranslations adds it as a dictionary key, so a duplicate would throw there.
            // Where ToTranslate is set, that word goes to the translator instead of the English
            // text.
            LabelTexts = new ObservableCollection<LabelText>() {
                new LabelText { PropertyName = "NoDataText", English = "no data" },
                new LabelText { PropertyName = "SearchText", English = "Search...", ToTranslate = "Search"},
                new LabelText { PropertyName = "MoviesText", English = "Movies", },
                new LabelText { PropertyName ="TVText", English = "Television"},
                new LabelText { PropertyName = "PeopleText", English = "People"},
                new LabelText { PropertyName = "SummaryText", English = "Summary"},
                new LabelText { PropertyName = "CreditsText", English = "Credits"},
                new LabelText { PropertyName = "DetailText", English = "Detail" },
                new LabelText { PropertyName = "ReviewsText", English = "Reviews" },
                new LabelText { PropertyName = "SimilarText", English = "Similar" },
                new LabelText { PropertyName = "BiogText", English = "Biography" },
                new LabelText { PropertyName = "DoBText", English = "Date of Birth" },
                new LabelText { PropertyName = "PoBText", English = "Place of Birth" },
                new LabelText { PropertyName = "DoDText", English = "Died" },
                new LabelText { PropertyName = "AgeText", English = "Age" },
                new LabelText { PropertyName = "FilterText", English = "Filter" },
                new LabelText { PropertyName = "YearText", English = "Year" },
                new LabelText { PropertyName = "SeasonsText", English = "Seasons" },
                new LabelText { PropertyName = "StatusText", English = "Status" },
                new LabelText { PropertyName = "AboutText", English = "About" },
                new LabelText { PropertyName = "DirectorText", English = "Director" },
                new LabelText { PropertyName = "DirectorsText", English = "Directors" },
                new LabelText { PropertyName = "CastText", English = "Cast", ToTranslate = "Actors" },
                new LabelText { PropertyName = "CrewText", English = "Crew", ToTranslate = "Team" },
                new LabelText { PropertyName = "ProductionText", English = "Production" },
                new LabelText { PropertyName = "FutureText", English = "Future" },
                new LabelText { PropertyName = "UnknownText", English = "Unknown" },
                new LabelText { PropertyName = "SettingsText", English = "Settings" },
                new LabelText { PropertyName = "TaglineText", English = "Tagline" },
                new LabelText { PropertyName = "RuntimeText", English = "Runtime" },
                new LabelText { PropertyName = "GenresText", English = "Genres" },
                new LabelText { PropertyName = "SpokenLangText", English = "Spoken Languages" },
                new LabelText { PropertyName = "ProdCompText", English = "Production Companies" },
                new LabelText { PropertyName = "ProdCouText", English = "Production Countries" },
                new LabelText { PropertyName = "RumoredText", English = "Rumored" },
                new LabelText { PropertyName = "PlannedText", English = "Planned" },
                new LabelText { PropertyName = "InProductionText", English = "In Production" },
                new LabelText { PropertyName = "PostProductionText", English = "Post Production" },
                new LabelText { PropertyName = "ReleasedText", English = "Released", ToTranslate = "Published" },
                new LabelText { PropertyName = "CanceledText", English = "Canceled" },
                new LabelText { PropertyName = "ReleasesText", English = "Releases", ToTranslate = "Publications" },
                new LabelText { PropertyName = "LanguageText", English = "Language" },
                new LabelText { PropertyName = "SaveText", English = "Save" },
                new LabelText { PropertyName = "CloseText", English = "Close" },
                new LabelText { PropertyName = "NowPlayingText", English = "Now Playing" },
                new LabelText { PropertyName = "TopRatedText", English = "Top Rated" },
                new LabelText { PropertyName = "PopularText", English = "Popular" },
                new LabelText { PropertyName = "TrendingText", English = "Trending" },
                new LabelText { PropertyName = "StreamText", English = "Stream", ToTranslate = "Watch" },
                new LabelText { PropertyName = "RentText", English = "Rent" },
                new LabelText { PropertyName = "BuyText", English = "Buy" },
                new LabelText { PropertyName = "ThemeText", English = "Theme" },
                new LabelText { PropertyName = "SystemText", English = "System" },
                new LabelText { PropertyName = "LightText", English = "Light" },
                new LabelText { PropertyName = "DarkText", English = "Dark" },
            };
        }
        /// <summary>
        /// Entries are changed in place by GetTranslations, so bound views keep the same objects
        /// and reread them once LanguageChanged is sent.
        /// </summary>
        public ObservableCollection<LabelText> LabelTexts { get; set; }

        public bool UsingEnglish()
        {
            // An empty language counts as English. For example "en-US" gives "en" and true,
            // "de-DE" gives "de" and false, and "" gives true.
            return (string.IsNullOrEmpty(_settings.TMDBLanguage) ? "en" : _settings.TMDBLanguage.Substring(0, 2)) == "en";
        }

        public string GetLabelText(string propertyName)
        {
            if (UsingEnglish())
            {
                // Returns null for a property name that is not in LabelTexts.
                return LabelTexts.SingleOrDefault(lt => lt.PropertyName == propertyName)?.English;
            }
            else
            {
                string x = LabelTexts.SingleOrDefault(lt => lt.PropertyName == propertyName)?.Translation;
                // A missing or empty translation, for example before GetTranslations has finished,
                // falls back to the English text.
                if (string.IsNullOrEmpty(x))
                {
                    return LabelTexts.SingleOrDefault(lt => lt.PropertyName == propertyName)?.English;
                }
                else
                {
                    return x;
                }
            }
        }

        /// <summary>
        /// Looks up by the English text instead of the property name. For example "Released"
        /// returns the stored translation of "Published", and a word not in the list comes back
        /// unchanged.
        /// </summary>
        public string GetTranslation(string englishWord)
        {
            if (UsingEnglish())
            {
                return englishWord;
            }
            else
            {
                string x = LabelTexts.SingleOrDefault(lt => lt.English == englishWord)?.Translation;
                if (string.IsNullOrEmpty(x))
                {
                    return englishWord;
                }
                else
                {
                    return x;
                }
            }

        }
        public async Task GetConfig()
        {
            // Config stays null if TMDBGet returned its default after the connection was lost.
            Config = await GetConfigAsync();
        }

        // Starts with the defaults, so labels bound before GetSettings has run read English.
        Settings _settings = new Settings { ID = 1, TMDBLanguage = "" };
        public async Task GetSettings()
        {
            // Resets to defaults before loading, so a failed load leaves English defaults without
            // going through the Settings setter.
            _settings = new Settings { ID = 1, TMDBLanguage = "" };
            try
            {
                var settings = await _settingsStore.GetSettingsAsync();
                if (settings == null)
                {
                    // Nothing stored yet, so the defaults are saved. UpdateSettings compares the
                    // same object with itself here, so WipeLabelTexts stays false.
                    await UpdateSettings(_settings);
                }
                else
                {
                    // Goes through the setter, which starts PopulateLabelTexts.
                    Settings = settings;
                }
            }
            catch (Exception e)
            {
                // Store errors are shown to the user and not rethrown, so startup goes on with
                // English defaults.
                UserDialogs.Instance.Alert(e.Message, "Error", "OK");

            }
        }

        public async Task PopulateLabelTexts()
        {
            try
            {
                await GetTranslations();
                // Sent only after translations have loaded, so subscribers reread labels that are
                // already filled.
                MessagingCenter.Send<ITMDBService>(this, Events.LanguageChanged);
            }
            catch (Exception e)
            {
                // Shows the inner exception's message when there is one, otherwise the exception's
                // own.
                UserDialogs.Instance.Alert((e.InnerException ?? e).Message, "Translate Error", "OK");
            }

        }

        private readonly ILabelTextStore _labelTextStore;
        public async Task<bool> GetTranslations()
        {
            // Clears every translation so that text from a previous language is not left in place
            // when the new lookup finds nothing for an entry.
            LabelTexts.ToList().ForEach(lt => lt.Translation = null);
            if (WipeLabelTexts)
            {
                // Drops translations stored for the old language before any are read back.
                await _labelTextStore.DropLabelTextsAsync();
                WipeLabelTexts = false;
            }

            IEnumerable<LabelText> lts = await _labelTextStore.GetLabelTextsAsync();
            if (lts.Any())
            {
                LabelTexts.Where(lt => string.IsNullOrEmpty(lt.Translation)).ToList().ForEach(lt =>
                {
                    // Throws if the store holds two rows with the same PropertyName.
                    LabelText ltt = lts.SingleOrDefault(s => s.PropertyName == lt.PropertyName);
                    if (ltt != null)
                    {
                        lt.Translation = ltt.Translation;
                    }
                });
            }

            // Only a set, non-English language such as "fr-FR" asks for translations. For English,
            // Translation stays null and GetLabelText returns the English text anyway.
            if (!string.IsNullOrEmpty(Settings.TMDBLanguage) && !Settings.TMDBLanguage.StartsWith("en"))
            {
                Dictionary<string, Task<string>> tasklistTranslate = new Dictionary<string, Task<string>>();

                // Called once before the batch of requests below is started.
                _translationService.Prep();

                LabelTexts.Where(lt => string.IsNullOrEmpty(lt.Translation)).ToList().ForEach(lt =>
                {
                    // Translates from English into the first two letters of the language. For
                    // example CastText sends "Actors" to "de" for "de-DE".
                    tasklistTranslate.Add(lt.PropertyName, _translationService.TranslateTextAsync(lt.ToTranslate ?? lt.English, "en", Settings.TMDBLanguage.Substring(0, 2)));
                });

                // All requests run at the same time. If any one fails, WhenAll throws before
                // anything is assigned or saved, and PopulateLabelTexts shows the error.
                await Task.WhenAll(tasklistTranslate.Values);

                // Reading Result does not block here, because every task has already finished.
                LabelTexts.Where(lt => string.IsNullOrEmpty(lt.Translation)).ToList().ForEach(lt => lt.Translation = tasklistTranslate[lt.PropertyName].Result);

                var tasklistSaveToDB = new List<Task<int>>();
                // Every label is saved, not only the new translations.
                LabelTexts.ToList().ForEach(lt => tasklistSaveToDB.Add(_labelTextStore.UpdateLabelTextAsync(lt)));
                await Task.WhenAll(tasklistSaveToDB);

                // Done after saving, so an empty translation is stored as empty and is asked for
                // again on the next run, while the labels in memory show English.
                LabelTexts.Where(lt => string.IsNullOrEmpty(lt.Translation)).ToList().ForEach(lt => lt.Translation = lt.English);

            }
            return true;
        }


        public async Task UpdateSettings(Settings settings)
        {
            await _settingsStore.UpdateSettingsAsync(settings);
            // Compares against the current Settings before it is replaced. A change such as
            // "de-DE" to "fr-FR" sets the wipe flag.
            if (settings.TMDBLanguage != Settings.TMDBLanguage)
            {
                WipeLabelTexts = true;
            }
            // The setter starts PopulateLabelTexts, which uses the wipe flag set above.
            Settings = settings;
        }

        public Settings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
                // Not awaited. Errors are handled inside PopulateLabelTexts by an alert, so
                // nothing reaches the caller of the setter.
                Task.Run(async () => await PopulateLabelTexts());
            }
        }

        /// <summary>
        /// Config and Settings are loaded without being awaited, so callers can see Config as null
        /// and Settings at its defaults for a short time after construction.
        /// </summary>
        public TMDBService(ISettingsStore settingsStore, ITranslationService translationService, ILabelTextStore labelTextStore)
        {
            _settingsStore = settingsStore;
            _translationService = translationService;
            _labelTextStore = labelTextStore;
            // Must run before GetSettings, because the Settings setter triggers GetTranslations,
            // which iterates LabelTexts.
            InitLabelTexts();
            MainThread.InvokeOnMainThreadAsync(async () => await GetConfig());
            Task.Run(async () => await GetSettings());

            var handler = new RetryHandler
            {
                InnerHandler = new HttpClientHandler()
            };
            _client = new HttpClient(handler);
            _jsonSerializerSettings = new JsonSerializerSettings();
            // JSON properties with no matching member in the model are skipped instead of failing
            // the read.
            _jsonSerializerSettings.MissingMemberHandling = MissingMemberHandling.Ignore;

            // The region is taken from the UI culture when the service is created. Later culture
            // changes are not picked up. It goes by the specific culture's name, so neutral and
            // custom cultures have one too; the invariant culture has none and takes the current
            // region.
            RegionInfo myRI1 = CultureInfo.CurrentUICulture.Name == "" ? RegionInfo.CurrentRegion : new RegionInfo(CultureInfo.CreateSpecificCulture(CultureInfo.CurrentUICulture.Name).Name);
            // For example a UI culture of "fr-CA" gives "CA".
            Region = myRI1.TwoLetterISORegionName;

            // Keys are TMDB's numeric release types as found in release data, each paired with a
            // display name.
            ReleaseTypes = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(1, "Premiere"),
                new KeyValuePair<int, string>(2, "Theatrical(limited)"),
                new KeyValuePair<int, string>(3, "Theatrical"),
                new KeyValuePair<int, string>(4, "Digital"),
                new KeyValuePair<int, string>(5, "Physical"),
                new KeyValuePair<int, string>(6, "TV")
            };
        }

        /// <summary>
        /// Sends each request up to six times, because the counter is bumped before each send and
        /// the loop runs while it is at most 5. A 503 waits a fixed 2 s before the next try. A 429
        /// retries only if a Retry-After header is present. Every other status goes straight back
        /// to the caller. A send that throws is tried again after 2 s; the last one's exception
        /// goes to the caller.
        /// </summary>
        private class RetryHandler : DelegatingHandler
        {
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                HttpResponseMessage response = null;
                var retryCount = 0;
                // retryCount runs 1 to 6 across the tries, and the check is made before each
                // increment.
                while (retryCount <= 5)
                {
                    try
                    {
                        retryCount += 1;
                        // The response of the previous try is discarded, so it is released.
                        response?.Dispose();
                        // The same request object is sent again on each try.
                        response = await base.SendAsync(request, cancellationToken);
                        if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                        {
                            // A cancellation during this wait throws into the catch below. The
                            // wait there throws again and ends the loop.
                            await Task.Delay(2000, cancellationToken);
                            continue;
                        }

                        // A 429 without Retry-After is returned at once, like any other status.
                        if (response.StatusCode == (HttpStatusCode)429 && response.Headers.Contains("Retry-After"))
                        {
                            // Uses the delta form of Retry-After. When it has none, for example a
                            // date value, it waits 2 s.
                            await Task.Delay(response.Headers.RetryAfter.Delta ?? TimeSpan.FromSeconds(2.0), cancellationToken);
                            continue;
                        }

                        return response;
                    }
                    catch (Exception e)
                    {
                        // The last attempt's failure goes to the caller.
                        if (retryCount > 5)
                        {
                            throw;
                        }
                        // Waits before the next try. If the token is cancelled, this throws out of
                        // the handler.
                        await Task.Delay(2000, cancellationToken);
                    }
                }

                // Reached only after all six attempts. It returns the last 503 or 429.
                return response;
            }
        }

        /// <summary>
        /// Set once in the constructor from the UI culture.
        /// </summary>
        public string Region { get; set; }
        public Config Config { get; set; }
        /// <summary>
        /// Built in the constructor and only read afterwards.
        /// </summary>
        public List<KeyValuePair<int, string>> ReleaseTypes { get; private set; }


        public bool IgnoreLanguage { get; set; }
        private string APILanguage()
        {
            // For example with Settings.TMDBLanguage "de-DE" this gives "&language=de-DE". With an
            // empty language it gives "&language=" and a blank value.
            return IgnoreLanguage == true ? "" : $"&language={Settings.TMDBLanguage}";
        }

        #region Get Actor
        public async Task<Actor> GetActorAsync(long ActorID)
        {
            // With ActorID 287 the path is "person/287", followed by the key and the language
            // part.
            _url = new Uri(string.Format("{0}person/{1}?api_key={2}{3}", api_url, ActorID, api_key, APILanguage()));

            return await TMDBGet<Actor>();
        }

        public async Task<ActorMovieCredits> GetActorMovieCreditsAsync(long ActorID)
        {
            _url = new Uri(string.Format("{0}person/{1}/movie_credits?api_key={2}{3}", api_url, ActorID, api_key, APILanguage()));

            return await TMDBGet<ActorMovieCredits>();
        }

        public async Task<ActorTVCredits> GetActorTVCreditsAsync(long ActorID)
        {
            _url = new Uri(string.Format("{0}person/{1}/tv_credits?api_key={2}{3}", api_url, ActorID, api_key, APILanguage()));

            return await TMDBGet<ActorTVCredits>();
        }
        #endregion

        #region Get Search Results
        public async Task<SearchResult<object>> GetSearchResultAsync(int CurrentPage, string Query)
        {
            // Loads Config here when startup left it null and the device is online.
            if (Config == null && Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                await GetConfig();
            }

            // The query is URL encoded, so "star wars" goes out as "star+wars". Adult results are
            // excluded.
            _url = new Uri(string.Format("{0}search/multi?api_key={1}{2}&page={3}&include_adult=false&query={4}", api_url, api_key, APILanguage(), CurrentPage, WebUtility.UrlEncode(Query)));

            return await TMDBGet<SearchResult<object>>();
        }

        public async Task<SearchResult<MovieListResult>> GetMovieSearchAsync(int CurrentPage, string Query)
        {
            _url = new Uri(string.Format("{0}search/movie?api_key={1}{2}&page={3}&include_adult=false&query={4}", api_url, api_key, APILanguage(), CurrentPage, WebUtility.UrlEncode(Query)));

            return await TMDBGet<SearchResult<MovieListResult>>();
        }
        #endregion

        #region Get Movie
        public async Task<Movie> GetMovieAsync(long MovieID)
        {
            _url = new Uri(string.Format("{0}movie/{1}?api_key={2}{3}", api_url, MovieID, api_key, APILanguage()));

            return await TMDBGet<Movie>();
        }

        public async Task<MoviePlus> GetMoviePlusAsync(long MovieID)
        {
            // append_to_response returns releases and watch providers in the same reply, which
            // MoviePlus reads.
            _url = new Uri(string.Format("{0}movie/{1}?api_key={2}{3}&append_to_response=releases,watch/providers", api_url, MovieID, api_key, APILanguage()));

            return await TMDBGet<MoviePlus>();
        }

        public async Task<MovieCredits> GetMovieCreditsAsync(long MovieID)
        {
            _url = new Uri(string.Format("{0}movie/{1}/credits?api_key={2}{3}", api_url, MovieID, api_key, APILanguage()));

            return await TMDBGet<MovieCredits>();
        }
        #endregion

        #region Get TV
        public async Task<TVPlus> GetTVPlusAsync(long TVID)
        {
            // Watch providers come back in the same reply as the show details.
            _url = new Uri(string.Format("{0}tv/{1}?api_key={2}{3}&append_to_response=watch/providers", api_url, TVID, api_key, APILanguage()));

            return await TMDBGet<TVPlus>();
        }

        public async Task<TVCredits> GetTVCreditsAsync(long TVID)
        {
            _url = new Uri(string.Format("{0}tv/{1}/credits?api_key={2}{3}", api_url, TVID, api_key, APILanguage()));

            return await TMDBGet<TVCredits>();
        }
        #endregion

        public async Task<MovieReleaseDatesResult> GetMovieReleaseDatesAsync(int MovieID)
        {
            // No language parameter is added for release dates.
            _url = new Uri(string.Format("{0}movie/{1}/release_dates?api_key={2}", api_url, MovieID, api_key));
            return await TMDBGet<MovieReleaseDatesResult>();
        }

        public async Task<SearchResult<MovieListResult>> GetMovieSimilarAsync(long MovieID, int CurrentPage)
        {
            _url = new Uri(string.Format("{0}movie/{1}/similar?api_key={2}{3}&page={4}", api_url, MovieID, api_key, APILanguage(), CurrentPage));

            return await TMDBGet<SearchResult<MovieListResult>>();
        }

        public async Task<SearchResult<TVListResult>> GetTVSimilarAsync(long tvID, int CurrentPage)
        {
            _url = new Uri(string.Format("{0}tv/{1}/similar?api_key={2}{3}&page={4}", api_url, tvID, api_key, APILanguage(), CurrentPage));

            return await TMDBGet<SearchResult<TVListResult>>();
        }

        #region Get Config
        private async Task<Config> GetConfigAsync()
        {
            // Configuration is requested without a language parameter.
            _url = new Uri(api_url + "configuration?api_key=" + api_key);

            return await TMDBGet<Config>();
        }
        #endregion

        #region Get Credits
        public async Task<Credit> GetCreditAsync(string CreditID)
        {
            // CreditID is added to the path as it is, without encoding.
            _url = new Uri(api_url + "credit/" + CreditID + "?api_key=" + api_key);

            return await TMDBGet<Credit>();
        }
        #endregion

        #region Get Languages
        public async Task<List<Language>> GetLanguagesAsync()
        {
            // Returns the list of languages TMDB supports.
            _url = new Uri(api_url + "configuration/languages?api_key=" + api_key);

            return await TMDBGet<List<Language>>();
        }

        public async Task<List<String>> GetPrimaryTranslationsAsync()
        {
            // Returns a list of language codes as plain strings.
            _url = new Uri(api_url + "configuration/primary_translations?api_key=" + api_key);

            return await TMDBGet<List<string>>();
        }
        #endregion

        #region Get Movies
        public async Task<SearchResult<MovieListResult>> GetMoviesNowPlayingAsync(int CurrentPage)
        {
            // CurrentPage is passed on as TMDB's page parameter.
            _url = new Uri(string.Format("{0}movie/now_playing?api_key={1}{2}&page={3}", api_url, api_key, APILanguage(), CurrentPage));

            return await TMDBGet<SearchResult<MovieListResult>>();
        }

        public async Task<SearchResult<ReviewResult>> GetMovieReviewsAsync(long MovieID, int CurrentPage)
        {
            // Reviews are paged the same way as the lists.
            _url = new Uri(string.Format("{0}movie/{1}/reviews?api_key={2}{3}&page={4}", api_url, MovieID, api_key, APILanguage(), CurrentPage));

            return await TMDBGet<SearchResult<ReviewResult>>();
        }

        public async Task<SearchResult<ReviewResult>> GetTVReviewsAsync(long TVID, int CurrentPage)
        {
            _url = new Uri(string.Format("{0}tv/{1}/reviews?api_key={2}{3}&page={4}", api_url, TVID, api_key, APILanguage(), CurrentPage));

            return await TMDBGet<SearchResult<ReviewResult>>();
        }

        public async Task<SearchResult<MovieListResult>> GetMoviesTopRatedAsync(int CurrentPage)
        {
            _url = new Uri(string.Format("{0}movie/top_rated?api_key={1}{2}&page={3}", api_url, api_key, APILanguage(), CurrentPage));

            return await TMDBGet<SearchResult<MovieListResult>>();
        }

        public async Task<SearchResult<MovieListResult>> GetMoviesPopularAsync(int CurrentPage)
        {
            _url = new Uri(string.Format("{0}movie/popular?api_key={1}{2}&page={3}", api_url, api_key, APILanguage(), CurrentPage));

            return await TMDBGet<SearchResult<MovieListResult>>();
        }


        #endregion

        #region Get TV

        public async Task<SearchResult<TVListResult>> GetTVTrendingAsync(int CurrentPage)
        {
            // Reads the tv/popular list page.
            _url = new Uri(string.Format("{0}tv/popular?api_key={1}{2}&page={3}", api_url, api_key, APILanguage(), CurrentPage));

            return await TMDBGet<SearchResult<TVListResult>>();
        }
        #endregion

        #region Internals
        private JsonSerializerSettings _jsonSerializerSettings;

        private async Task<T> TMDBGet<T>()
        {
            string responseBody = "";
            try
            {
                // Prints scheme, host and path only. The query string with the key and language is
                // left out.
                Console.WriteLine(_url.GetLeftPart(UriPartial.Path));
                // GetStringAsync throws for a status that is not a success, including a 503 or 429
                // that the RetryHandler gives back after its last try.
                responseBody = await _client.GetStringAsync(_url);
                return JsonConvert.DeserializeObject<T>(responseBody, _jsonSerializerSettings);
            }
            catch (Exception e)
            {
                // Any failure, including bad JSON, is treated as lost connectivity when the device
                // is offline.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    UserDialogs.Instance.Toast(new ToastConfig("Internet connection lost")
                    {
                        Position = ToastPosition.Bottom,
                        BackgroundColor = Xamarin.Forms.Color.Red,
                        MessageTextColor = Xamarin.Forms.Color.White,
                    });
                }
                else
                {
                    Crashes.TrackError(e);
                    // While online, the error is recorded with App Center and rethrown to the
                    // caller.
                    throw;
                }
                // Offline, the caller gets null for class types, for example a null Movie, and
                // must allow for it.
                return default(T);
            }
        }
        #endregion

    }
}
