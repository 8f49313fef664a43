/*
 * Models a person's TV credits and a series' cast and crew as Newtonsoft.Json targets.
 * ActorTVCredits and TVCredits each pair a cast list with a crew list under one id. ActorTVCast
 * adds [JsonIgnore] helpers that build poster URLs from App.TMDBService.Config.images. It also
 * turns first_air_date into a year, a month-and-year label and a nullable date, each falling back
 * to empty or null when the date does not parse. TVCast builds profile image URLs the same way
 * from profile_sizes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ScreenSearch.Models
{
    /// <summary>
    /// Both lists are null unless the JSON contains them.
    /// </summary>
    public class ActorTVCredits
    {
        public List<ActorTVCast> cast { get; set; }
        public List<ActorTVCrew> crew { get; set; }
        public long id { get; set; }
    }

    /// <summary>
    /// One series in a person's TV credits. episode_count is a plain int, so an absent value reads
    /// as 0, and id is nullable.
    /// </summary>
    public class ActorTVCast
    {
        public string credit_id { get; set; }
        public string original_name { get; set; }
        public long? id { get; set; }
        public List<int> genre_ids { get; set; }
        public string character { get; set; }
        public string name { get; set; }
        public string poster_path { get; set; }
        public int vote_count { get; set; }
        public double vote_average { get; set; }
        public double popularity { get; set; }
        public int episode_count { get; set; }
        public string original_language { get; set; }
        public string first_air_date { get; set; }
        public string backdrop_path { get; set; }
        public string overview { get; set; }
        public List<string> origin_country { get; set; }
        public string known_for_department { get; set; }

        /// <summary>
        /// The four poster sizes read indexes 0 to 3, so the configuration must list at least four.
        /// An empty poster_path gives "" without reading the configuration.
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
        /// Year only, e.g. "2008-01-20" gives "2008"; unparsable input gives "".
        /// </summary>
        [JsonIgnore]
        public string first_air_year => DateTime.TryParse(first_air_date, out DateTime d) ? d.Year.ToString() : string.Empty;

        /// <summary>
        /// Full month name in the current culture plus the year, e.g. "2008-01-20" gives "January
        /// 2008" under an English culture. Unparsable input gives an empty string.
        /// </summary>
        [JsonIgnore]
        public string first_air_month_year => DateTime.TryParse(first_air_date, out DateTime d) ? d.ToString("MMMM") + " " + d.Year.ToString() : string.Empty;
        /// <summary>
        /// Appends the month and year in parentheses, e.g. "Name (January 2008)". With no usable
        /// date the result is the bare name.
        /// </summary>
        [JsonIgnore]
        public string name_first_air_month_year => name + (string.IsNullOrWhiteSpace(first_air_month_year) ? string.Empty : " (" + first_air_month_year + ")");

        /// <summary>
        /// Parsed first air date, or null when first_air_date is missing or unparsable.
        /// </summary>
        [JsonIgnore]
        public DateTime? date_first_air => DateTime.TryParse(first_air_date, out DateTime d) ? d : (DateTime?)null;
    }

    /// <summary>
    /// Cast member of a series. gender is typed object, unlike the int in MovieCast, and id is
    /// nullable.
    /// </summary>
    public class TVCast
    {
        public string character { get; set; }
        public string credit_id { get; set; }
        public object gender { get; set; }
        public long? id { get; set; }
        public string name { get; set; }
        public int order { get; set; }
        public string profile_path { get; set; }
        public string known_for_department { get; set; }

        /// <summary>
        /// Built like MovieCast's image URLs. profile_sizes needs at least four entries for the
        /// largest size, and the configuration must be loaded whenever profile_path is set.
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
    /// Both lists are null unless the JSON contains them.
    /// </summary>
    public class TVCredits
    {
        public List<TVCast> cast { get; set; }
        public List<TVCrew> crew { get; set; }
        public long id { get; set; }
    }
}

namespace ScreenSearch.Models
{
    /// <summary>
    /// Crew credit in a person's TV credits: the cast entry's names with job and department in
    /// place of character.
    /// </summary>
    public class ActorTVCrew
    {
        public string credit_id { get; set; }
        public string department { get; set; }
        public string job { get; set; }
        public string original_name { get; set; }
        public long? id { get; set; }
        public List<int> genre_ids { get; set; }
        public string name { get; set; }
        public string poster_path { get; set; }
        public int vote_count { get; set; }
        public double vote_average { get; set; }
        public double popularity { get; set; }
        public int episode_count { get; set; }
        public string original_language { get; set; }
        public string first_air_date { get; set; }
        public string backdrop_path { get; set; }
        public string overview { get; set; }
        public List<string> origin_country { get; set; }
        public string known_for_department { get; set; }
    }

    /// <summary>
    /// Crew entry of a series, as MovieCrew is for a film.
    /// </summary>
    public class TVCrew
    {
        public string credit_id { get; set; }
        public string department { get; set; }
        public int gender { get; set; }
        public long id { get; set; }
        public string job { get; set; }
        public string name { get; set; }
        public string profile_path { get; set; }
    }
}
