/*
 * Movie item from a search or list response. The JsonIgnore properties are derived from the raw
 * fields on each read and are left out when serializing. Image URLs come from the shared image
 * configuration, and the year text comes from release_date.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PropertyChanged;

namespace ScreenSearch.Models
{
    public class MovieListResult
    {
        public int vote_count { get; set; }
        public long id { get; set; }
        public bool video { get; set; }
        public double vote_average { get; set; }
        public string title { get; set; }
        public double popularity { get; set; }
        public string poster_path { get; set; }
        public string original_language { get; set; }
        public string original_title { get; set; }
        public List<object> genre_ids { get; set; }
        public string backdrop_path { get; set; }
        public bool adult { get; set; }
        public string overview { get; set; }
        public string release_date { get; set; }
        public string media_type { get; set; }
        /// <summary>
        /// Joins the base URL, a size picked by index and poster_path, so "B", "S" and "P" give
        /// "B/S/P". An empty or null poster_path gives "". Otherwise App.TMDBService.Config must
        /// already be loaded.
        /// </summary>
        [JsonIgnore]
        public string small_image_url { get => string.IsNullOrEmpty(poster_path) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.poster_sizes[0]}/{poster_path}"; }
        [JsonIgnore]
        public string large_image_url { get => string.IsNullOrEmpty(poster_path) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.poster_sizes[3]}/{poster_path}"; }
        [JsonIgnore]
        public string xlarge_image_url { get => string.IsNullOrEmpty(poster_path) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.poster_sizes[4]}/{poster_path}"; }
        [JsonIgnore]
        public string release_year
        {
            get
            {
                // A missing or unparsable date gives an empty string rather than throwing.
                var date = DateTime.TryParse(release_date, out var dDate) ? dDate : (DateTime?)null;

                return date != null ? date.Value.Year.ToString() : string.Empty;
            }
        }
        [JsonIgnore]
        public string title_release_year
        {
            get
            {
                // Title "T" with release_date "1995-12-15" gives "T (1995)"; with no usable date
                // the result is just the title.
                return  $"{title}{(string.IsNullOrWhiteSpace(release_year) ? string.Empty : $" ({release_year})")}";
            }
        }
    }
}
