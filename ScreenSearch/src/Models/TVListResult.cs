/*
 * TV show item from a search or list response. The JsonIgnore properties derive poster URLs from
 * the shared configuration and date text from first_air_date on each read, and they are skipped
 * when serializing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PropertyChanged;

namespace ScreenSearch.Models
{
    public class TVListResult
    {
        public string original_name { get; set; }
        public long id { get; set; }
        public string name { get; set; }
        public int vote_count { get; set; }
        public double vote_average { get; set; }
        public string poster_path { get; set; }
        public string first_air_date { get; set; }
        public double popularity { get; set; }
        public List<int> genre_ids { get; set; }
        public string original_language { get; set; }
        public string backdrop_path { get; set; }
        public string overview { get; set; }
        public List<string> origin_country { get; set; }
        public string media_type { get; set; }
        /// <summary>
        /// Uses the same scheme as the movie model: poster_sizes indices 0, 3 and 4, and "" when
        /// poster_path is empty.
        /// </summary>
        [JsonIgnore]
        public string small_image_url { get => string.IsNullOrEmpty(poster_path) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.poster_sizes[0]}/{poster_path}"; }
        [JsonIgnore]
        public string large_image_url { get => string.IsNullOrEmpty(poster_path) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.poster_sizes[3]}/{poster_path}"; }
        [JsonIgnore]
        public string xlarge_image_url { get => string.IsNullOrEmpty(poster_path) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.poster_sizes[4]}/{poster_path}"; }

        [JsonIgnore]
        public string first_air_year
        {
            get
            {
                // An unparsable or missing date gives "", while "2011-04-17" gives "2011".
                var date = DateTime.TryParse(first_air_date, out var dDate) ? dDate : (DateTime?)null;

                return date != null ? date.Value.Year.ToString() : string.Empty;
            }
        }
        [JsonIgnore]
        public string name_first_air_month_year
        {
            get
            {
                // Reads first_air_month_year, so name "N" with "2011-04-17" gives "N (April 2011)"
                // under an English culture. Without a date the result is just the name.
                return $"{name}{(string.IsNullOrWhiteSpace(first_air_month_year) ? string.Empty : $" ({first_air_month_year})")}";
            }
        }
        [JsonIgnore]
        public string first_air_month_year
        {
            get
            {
                var date = DateTime.TryParse(first_air_date, out var dDate) ? dDate : (DateTime?)null;
                
                // "MMMM" gives the full month name in the current culture.
                return date != null ? $"{date.Value.ToString("MMMM")} {date.Value.Year}" : string.Empty;
            }
        }
    }
}
