/*
 * Models a film's details and its cast and crew credits as Newtonsoft.Json targets, adding
 * [JsonIgnore] display properties that are recomputed on each read. Poster and profile URLs are
 * built from App.TMDBService.Config.images by joining base_url, a size entry and the stored path,
 * and they are empty when the path is. The text properties flatten the genre, company, country and
 * language lists into one name per line. The date helpers parse release_date with
 * DateTime.TryParse, so bad input yields empty or null values rather than exceptions. MovieCrew
 * also picks an image width from the device's pixel width through Xamarin.Forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace ScreenSearch.Models
{
    /// <summary>
    /// Full film record. The lists and the nullable budget, revenue and runtime stay null when the
    /// JSON omits them.
    /// </summary>
    public class Movie
    {
        public bool adult { get; set; }
        public string backdrop_path { get; set; }
        public object belongs_to_collection { get; set; }
        public long? budget { get; set; }
        public List<Genre> genres { get; set; }
        public string homepage { get; set; }
        public long id { get; set; }
        public string imdb_id { get; set; }
        public string original_language { get; set; }
        public string original_title { get; set; }
        public string overview { get; set; }
        public double popularity { get; set; }
        public string poster_path { get; set; }
        public List<ProductionCompany> production_companies { get; set; }
        public List<ProductionCountry> production_countries { get; set; }
        public string release_date { get; set; }
        public long? revenue { get; set; }
        public int? runtime { get; set; }
        public List<SpokenLanguage> spoken_languages { get; set; }
        public string status { get; set; }
        public string tagline { get; set; }
        public string title { get; set; }
        public bool video { get; set; }
        public double vote_average { get; set; }
        public long vote_count { get; set; }

        /// <summary>
        /// The four sizes read poster_sizes indexes 0 through 3, so the configuration must hold at
        /// least four entries. A null or empty poster_path returns "" without reading
        /// App.TMDBService.
        /// </summary>
        [JsonIgnore]
        public string small_image_url => string.IsNullOrEmpty(poster_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.poster_sizes[0] + "/" + poster_path;

        [JsonIgnore]
        public string medium_image_url => string.IsNullOrEmpty(poster_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.poster_sizes[1] + "/" + poster_path;

        [JsonIgnore]
        public string large_image_url => string.IsNullOrEmpty(poster_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.poster_sizes[2] + "/" + poster_path;

        [JsonIgnore]
        public string xlarge_image_url => string.IsNullOrEmpty(poster_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.poster_sizes[3] + "/" + poster_path;

        /// <summary>
        /// An unparsable or missing release_date leaves this empty. title_release_year then returns
        /// the bare title without an empty "()".
        /// </summary>
        [JsonIgnore]
        public string release_year => DateTime.TryParse(release_date, out DateTime d) ? d.Year.ToString() : string.Empty;

        [JsonIgnore]
        public string title_release_year => title + (string.IsNullOrWhiteSpace(release_year) ? string.Empty : " (" + release_year + ")");

        /// <summary>
        /// Parsed release date, or null when release_date does not parse.
        /// </summary>
        [JsonIgnore]
        public DateTime? date_released => DateTime.TryParse(release_date, out DateTime d) ? d : (DateTime?)null;

        /// <summary>
        /// Joins genre names with Environment.NewLine, so two genres become two lines and an empty
        /// list gives "". Select throws ArgumentNullException if genres is null, so this should
        /// only be read on a record whose genres were deserialized. The three properties below
        /// follow the same rule for their own lists.
        /// </summary>
        [JsonIgnore]
        public string GenresText => string.Join(Environment.NewLine, genres.Select(g => g.name));
        [JsonIgnore]
        public string ProductionCompaniesText => string.Join(Environment.NewLine, production_companies.Select(pc => pc.name));
        [JsonIgnore]
        public string ProductionCountriesText => string.Join(Environment.NewLine, production_countries.Select(pc => pc.name));

        [JsonIgnore]
        public string SpokeLanguagesText => string.Join(Environment.NewLine, spoken_languages.Select(l => l.name));
    }

    /// <summary>
    /// Cast entry of a film. id is nullable, and the image properties index profile_sizes rather
    /// than poster_sizes.
    /// </summary>
    public class MovieCast
    {
        public long cast_id { get; set; }
        public string character { get; set; }
        public string credit_id { get; set; }
        public int gender { get; set; }
        public long? id { get; set; }
        public string name { get; set; }
        public int order { get; set; }
        public string profile_path { get; set; }
        public string known_for_department { get; set; }

        /// <summary>
        /// Needs App.TMDBService.Config loaded whenever profile_path is set, and profile_sizes must
        /// have at least four entries for the largest size.
        /// </summary>
        [JsonIgnore]
        public string small_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[1] + "/" + profile_path;

        [JsonIgnore]
        public string medium_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[1] + "/" + profile_path;

        [JsonIgnore]
        public string large_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[2] + "/" + profile_path;

        [JsonIgnore]
        public string xlarge_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[3] + "/" + profile_path;
    }

    /// <summary>
    /// Crew entry of a film. Unlike MovieCast, id here is a plain long.
    /// </summary>
    public class MovieCrew
    {
        public string credit_id { get; set; }
        public string department { get; set; }
        public int gender { get; set; }
        public long id { get; set; }
        public string job { get; set; }
        public string name { get; set; }
        public string profile_path { get; set; }

        [JsonIgnore]
        public string small_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[1] + "/" + profile_path;

        [JsonIgnore]
        public string medium_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[1] + "/" + profile_path;

        [JsonIgnore]
        public string large_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[2] + "/" + profile_path;

        [JsonIgnore]
        public string xlarge_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[3] + "/" + profile_path;

        /// <summary>
        /// Returns 0 when there is no profile image. Otherwise it returns 75 on screens wider than
        /// 1000 physical pixels and 50 at or below that, e.g. 1080 gives 75 and 720 gives 50.
        /// Because it reads small_image_url, the image configuration must be loaded whenever
        /// profile_path is set.
        /// </summary>
        [JsonIgnore]
        public int ImageWidth => string.IsNullOrWhiteSpace(small_image_url) ? 0 : Device.Info.PixelScreenSize.Width > 1000 ? 75 : 50;
    }
    /// <summary>
    /// cast and crew are null unless present in the JSON.
    /// </summary>
    public class MovieCredits
    {
        public long id { get; set; }
        public List<MovieCast> cast { get; set; }
        public List<MovieCrew> crew { get; set; }
    }
}
