/*
 * Declares two contracts: one for a movie and TV data service, one for text translation. The data
 * service pairs settable state (config, settings, region, language flag, label texts) with async
 * lookups for actors, movies, TV shows, credits, reviews, release dates and languages, plus paged
 * searches and lists. The translation service converts text between a source and a target
 * language.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Xamarin.Essentials;
using ScreenSearch.Models;
using System.IO.Compression;
using FreshMvvm;
using Xamarin.Forms;

namespace ScreenSearch.Services
{
    public interface ITMDBService
    {
        Config Config { get; set; }
        bool IgnoreLanguage { get; set; }
        ObservableCollection<LabelText> LabelTexts { get; set; }
        string Region { get; set; }
        Settings Settings { get; set; }
        Task<Actor> GetActorAsync(long ActorID);
        Task<ActorMovieCredits> GetActorMovieCreditsAsync(long ActorID);
        Task<ActorTVCredits> GetActorTVCreditsAsync(long ActorID);
        /// <summary>
        /// Returns a bare Task, so the call itself hands back no data; the same holds for
        /// GetSettings and PopulateLabelTexts.
        /// </summary>
        Task GetConfig();
        Task<Credit> GetCreditAsync(string CreditID);
        string GetLabelText(string propertyName);
        Task<List<Language>> GetLanguagesAsync();
        Task<MoviePlus> GetMoviePlusAsync(long MovieID);
        Task<Movie> GetMovieAsync(long MovieID);
        Task<MovieCredits> GetMovieCreditsAsync(long MovieID);
        /// <summary>
        /// Takes an int ID while the other movie lookups take long, so a long ID needs an explicit
        /// cast here.
        /// </summary>
        Task<MovieReleaseDatesResult> GetMovieReleaseDatesAsync(int MovieID);
        /// <summary>
        /// Paged calls take a CurrentPage argument and wrap their items in SearchResult&lt;T&gt;.
        /// </summary>
        Task<SearchResult<MovieListResult>> GetMovieSearchAsync(int CurrentPage, string Query);
        Task<SearchResult<MovieListResult>> GetMovieSimilarAsync(long MovieID, int CurrentPage);
        Task<List<string>> GetPrimaryTranslationsAsync();
        /// <summary>
        /// Items are typed as object, so callers must check each item's runtime type before using
        /// it.
        /// </summary>
        Task<SearchResult<object>> GetSearchResultAsync(int CurrentPage, string Query);
        Task GetSettings();
        string GetTranslation(string englishWord);
        Task<bool> GetTranslations();
        Task<TVPlus> GetTVPlusAsync(long TVID);
        Task<TVCredits> GetTVCreditsAsync(long TVID);
        Task<SearchResult<TVListResult>> GetTVSimilarAsync(long tvID, int CurrentPage);
        Task<SearchResult<MovieListResult>> GetMoviesNowPlayingAsync(int CurrentPage);
        Task PopulateLabelTexts();
        Task UpdateSettings(Settings settings);
        bool UsingEnglish();
        /// <summary>
        /// Get-only list pairing an int key with a string.
        /// </summary>
        List<KeyValuePair<int, string>> ReleaseTypes { get; }
        Task<SearchResult<ReviewResult>> GetMovieReviewsAsync(long MovieID, int CurrentPage);
        Task<SearchResult<ReviewResult>> GetTVReviewsAsync(long TVID, int CurrentPage);
        Task<SearchResult<MovieListResult>> GetMoviesTopRatedAsync(int CurrentPage);
        Task<SearchResult<MovieListResult>> GetMoviesPopularAsync(int CurrentPage);
        Task<SearchResult<TVListResult>> GetTVTrendingAsync(int CurrentPage);
    }

    public interface ITranslationService
    {
        Task<string> TranslateTextAsync(string input, string sourceLang, string targetLang);
        /// <summary>
        /// Synchronous and takes no arguments.
        /// </summary>
        void Prep();
    }
}
