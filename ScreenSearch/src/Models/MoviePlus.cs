/*
 * Movie detail record whose raw fields take their names from the service's JSON, plus computed
 * read-only display properties marked JsonIgnore so they stay out of serialization. The image URLs
 * join the base URL from App.TMDBService.Config, one entry of poster_sizes and poster_path. The
 * year, title-with-year and date properties all parse release_date. The text properties join the
 * names from the related lists, one per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ScreenSearch.Services;
using Xamarin.Forms;

namespace ScreenSearch.Models
{
    public class MoviePlus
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
        public long? runtime { get; set; }
        public List<SpokenLanguage> spoken_languages { get; set; }
        public string status { get; set; }
        public string tagline { get; set; }
        public string title { get; set; }
        public bool video { get; set; }
        public double vote_average { get; set; }
        public int vote_count { get; set; }
        public Releases releases { get; set; }

        /// <summary>
        /// The JSON key contains a slash, which a C# name cannot hold, so the attribute maps that
        /// key onto watchproviders.
        /// </summary>
        [JsonProperty("watch/providers")]
        public StreamingRoot watchproviders { get; set; }

        /// <summary>
        /// Uses poster_sizes index 0. For example, base_url "b", size "s" and poster_path "p.jpg"
        /// give "b/s/p.jpg". An empty or null poster_path returns "" instead of a partial URL. The
        /// Config must already be loaded when this is read.
        /// </summary>
        [JsonIgnore]
        public string small_image_url
        {
            get
            {
                if (string.IsNullOrEmpty(poster_path))
                    return "";

                var image = App.TMDBService.Config.images.base_url + "/" +
       App.TMDBService.Config.images.poster_sizes[0] + "/" + poster_path;
                return image;
            }
        }

        /// <summary>
        /// Same construction as small_image_url, using poster_sizes index 1.
        /// </summary>
        [JsonIgnore]
        public string medium_image_url
        {
            get
            {
                if (string.IsNullOrEmpty(poster_path))
                    return "";

                var image = App.TMDBService.Config.images.base_url + "/" +
       App.TMDBService.Config.images.poster_sizes[1] + "/" + poster_path;
                return image;
            }
        }

        /// <summary>
        /// Same construction, using poster_sizes index 2.
        /// </summary>
        [JsonIgnore]
        public string large_image_url
        {
            get
            {
                if (string.IsNullOrEmpty(poster_path))
                    return "";

                var image = App.TMDBService.Config.images.base_url + "/" +
       App.TMDBService.Config.images.poster_sizes[2] + "/" + poster_path;
                return image;
            }
        }

        /// <summary>
        /// Same construction, using poster_sizes index 3, so poster_sizes must hold at least four
        /// entries.
        /// </summary>
        [JsonIgnore]
        public string xlarge_image_url
        {
            get
            {
                if (string.IsNullOrEmpty(poster_path))
                    return "";

                var image = App.TMDBService.Config.images.base_url + "/" +
       App.TMDBService.Config.images.poster_sizes[3] + "/" + poster_path;
                return image;
            }
        }

        /// <summary>
        /// TryParse uses the current culture, and a null or unparsable date gives an empty string.
        /// For example, "2010-07-16" gives "2010".
        /// </summary>
        [JsonIgnore]
        public string release_year
        {
            get
            {
                var year = string.Empty;
                if (DateTime.TryParse(release_date, out var dt))
                    year = dt.Year.ToString();
                return year;
            }
        }

        /// <summary>
        /// For example, title "Inception" with release_date "2010-07-16" gives "Inception (2010)".
        /// Without a parsable date the title is returned alone.
        /// </summary>
        [JsonIgnore]
        public string title_release_year
        {
            get
            {
                return title + (string.IsNullOrWhiteSpace(release_year)
                    ? string.Empty
                    : " (" + release_year + ")");
            }
        }

        /// <summary>
        /// Parses the date the same way as release_year but returns the whole DateTime, or null
        /// when parsing fails.
        /// </summary>
        [JsonIgnore]
        public DateTime? date_released
        {
            get
            {
                DateTime date;
                if (DateTime.TryParse(release_date, out date))
                {
                    return date;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Genre names are joined with Environment.NewLine, one per line, and an empty list gives
        /// an empty string.
        /// </summary>
        [JsonIgnore]
        public string GenresText
        {
            get
            {
                return string.Join(Environment.NewLine, genres.Select(g => g.name));
            }
        }

        /// <summary>
        /// Company names are joined one per line in the same way.
        /// </summary>
        [JsonIgnore]
        public string ProductionCompaniesText
        {
            get
            {
                return string.Join(Environment.NewLine, production_companies.Select(pc => pc.name));
            }
        }

        /// <summary>
        /// Country names are joined one per line in the same way.
        /// </summary>
        [JsonIgnore]
        public string ProductionCountriesText
        {
            get
            {
                return string.Join(Environment.NewLine, production_countries.Select(pc => pc.name));
            }
        }

        /// <summary>
        /// Language names are joined one per line in the same way.
        /// </summary>
        [JsonIgnore]
        public string SpokeLanguagesText
        {
            get
            {
                return string.Join(Environment.NewLine, spoken_languages.Select(l => l.name));
            }
        }
    }
}
