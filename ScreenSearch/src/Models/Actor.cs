/*
 * Holds a person's record as read by Newtonsoft.Json and adds [JsonIgnore] display properties.
 * These are recomputed on every read and never written back to JSON. Image URLs are assembled from
 * the shared App.TMDBService.Config.images, which must be loaded before any of them is read for a
 * record that has a path. Date properties parse the raw strings with DateTime.TryParse and fall
 * back to null or an empty string instead of throwing. ActorMovieCredits groups one person's
 * ActorMovieCast and ActorMovieCrew lists under that person's id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using ScreenSearch.Helpers;

namespace ScreenSearch.Models
{
    /// <summary>
    /// Person details. birthday and deathday stay raw strings and are only parsed on demand by the
    /// properties below, so a malformed date never breaks deserialization.
    /// </summary>
    public class Actor
    {
        public string birthday { get; set; }
        public string deathday { get; set; }
        public long id { get; set; }
        public string name { get; set; }
        public string known_for_department { get; set; }
        public List<string> also_known_as { get; set; }
        public int gender { get; set; }
        public string biography { get; set; }
        public double popularity { get; set; }
        public string place_of_birth { get; set; }
        public string profile_path { get; set; }
        public bool adult { get; set; }
        public string imdb_id { get; set; }
        public object homepage { get; set; }

        /// <summary>
        /// Joins base_url, one entry of profile_sizes and profile_path with slashes. The four sizes
        /// read indexes 0 to 3, so the configuration must list at least four profile sizes. A null
        /// or empty profile_path returns "" without touching the configuration.
        /// </summary>
        [JsonIgnore]
        public string small_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[0] + "/" + profile_path;

        [JsonIgnore]
        public string medium_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[1] + "/" + profile_path;

        [JsonIgnore]
        public string large_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[2] + "/" + profile_path;

        [JsonIgnore]
        public string xlarge_image_url => string.IsNullOrEmpty(profile_path) ? "" : App.TMDBService.Config.images.base_url + "/" + App.TMDBService.Config.images.profile_sizes[3] + "/" + profile_path;

        /// <summary>
        /// Null when birthday is null, empty or not parseable in the current culture.
        /// </summary>
        [JsonIgnore]
        public DateTime? DoB => DateTime.TryParse(birthday, out DateTime d) ? d : (DateTime?)null;

        [JsonIgnore]
        public DateTime? DoD => DateTime.TryParse(deathday, out DateTime d) ? d : (DateTime?)null;

        /// <summary>
        /// Checks only for text, not for a valid date. A non-blank but unparsable deathday counts
        /// as deceased while DoD stays null, and DoBAge then still shows an age counted to today.
        /// </summary>
        [JsonIgnore]
        public bool IsDeceased => !string.IsNullOrWhiteSpace(deathday);

        /// <summary>
        /// Birth date in the current culture's short date pattern, with the age added only while no
        /// death date parses. Once DoD has a value the age moves to DoDAge, so it appears on just
        /// one of the two lines.
        /// </summary>
        [JsonIgnore]
        public string DoBAge
        {
            get
            {
                // Example in an en-US culture: birthday "1960-05-01" with no deathday gives
                // "5/1/1960 ", then the AgeText label, ": " and the age as of today. A null or
                // unparsable birthday gives null.
                if (DateTime.TryParse(birthday, out DateTime d))
                    return DoD.HasValue ? d.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) : d.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) + " " + App.TMDBService.GetLabelText("AgeText") + ": " + d.GetAge(DateTime.Today).ToString();
                else
                    return null;
            }
        }

        /// <summary>
        /// Death date in the short date pattern, followed by the age at death when a birth date
        /// also parses.
        /// </summary>
        [JsonIgnore]
        public string DoDAge
        {
            get
            {
                if (DateTime.TryParse(deathday, out DateTime d))
                {
                    // Age runs from DoB to DoD rather than to today. Without a birth date only the
                    // date is shown, and an unparsable deathday makes the whole property null.
                    if (DoB.HasValue)
                        return d.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) + " " + App.TMDBService.GetLabelText("AgeText") + ": " + DoB.Value.GetAge(DoD).ToString();
                    else
                        return d.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                }
                else
                    return null;
            }
        }
    }

    /// <summary>
    /// One film in a person's cast credits. id is nullable, so an entry that lacks one still
    /// deserializes.
    /// </summary>
    public class ActorMovieCast
    {
        public string character { get; set; }
        public string credit_id { get; set; }
        public string release_date { get; set; }
        public int vote_count { get; set; }
        public bool video { get; set; }
        public bool adult { get; set; }
        public double vote_average { get; set; }
        public string title { get; set; }
        public List<object> genre_ids { get; set; }
        public string original_language { get; set; }
        public string original_title { get; set; }
        public double popularity { get; set; }
        public long? id { get; set; }
        public string backdrop_path { get; set; }
        public string overview { get; set; }
        public string poster_path { get; set; }
        public string known_for_department { get; set; }

        /// <summary>
        /// Same URL scheme as Actor's images but using poster_sizes, so the configuration must list
        /// at least four poster sizes. An empty poster_path yields "".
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
        /// Year of a parsable release_date, e.g. "2019-07-12" gives "2019"; otherwise empty.
        /// </summary>
        [JsonIgnore]
        public string release_year => DateTime.TryParse(release_date, out DateTime d) ? d.Year.ToString() : string.Empty;

        /// <summary>
        /// An empty year drops the parenthesis, so "Title (2019)" becomes just "Title" when no date
        /// parses.
        /// </summary>
        [JsonIgnore]
        public string title_release_year => title + (string.IsNullOrWhiteSpace(release_year) ? string.Empty : " (" + release_year + ")");

        /// <summary>
        /// Parsed release date, or null when release_date is missing or unparsable.
        /// </summary>
        [JsonIgnore]
        public DateTime? date_released => DateTime.TryParse(release_date, out DateTime d) ? d : (DateTime?)null;
    }

    /// <summary>
    /// cast and crew are not initialized here, so they are null unless the JSON supplies them.
    /// </summary>
    public class ActorMovieCredits
    {
        public List<ActorMovieCast> cast { get; set; }
        public List<ActorMovieCrew> crew { get; set; }
        public long id { get; set; }
    }
}

namespace ScreenSearch.Models
{
    /// <summary>
    /// Crew credit in a person's filmography: the cast entry's names with job and department in
    /// place of character.
    /// </summary>
    public class ActorMovieCrew
    {
        public string credit_id { get; set; }
        public string department { get; set; }
        public string job { get; set; }
        public string release_date { get; set; }
        public int vote_count { get; set; }
        public bool video { get; set; }
        public bool adult { get; set; }
        public double vote_average { get; set; }
        public string title { get; set; }
        public List<object> genre_ids { get; set; }
        public string original_language { get; set; }
        public string original_title { get; set; }
        public double popularity { get; set; }
        public long? id { get; set; }
        public string backdrop_path { get; set; }
        public string overview { get; set; }
        public string poster_path { get; set; }
        public string known_for_department { get; set; }
    }
}
