/*
 * Person item from a search response, with profile image URLs built from the shared configuration
 * and counts of the movie and TV entries in known_for. The known_for items are read as JSON
 * objects and tallied by their media_type field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using PropertyChanged;
using Newtonsoft.Json.Linq;

namespace ScreenSearch.Models
{
    public class PersonListResult
    {
        public double popularity { get; set; }
        public long id { get; set; }
        public string profile_path { get; set; }
        public string name { get; set; }
        public List<object> known_for { get; set; }
        public string known_for_department { get; set; }
        public bool adult { get; set; }
        public string media_type { get; set; }
        /// <summary>
        /// Uses profile_sizes indices 0 to 3 for small to xlarge. An empty profile_path gives ""
        /// without reading the configuration.
        /// </summary>
        [JsonIgnore]
        public string small_image_url { get => string.IsNullOrEmpty(profile_path) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.profile_sizes[0]}/{profile_path}"; }
        [JsonIgnore]
        public string medium_image_url { get => string.IsNullOrEmpty(profile_path) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.profile_sizes[1]}/{profile_path}"; }
        [JsonIgnore]
        public string large_image_url { get => string.IsNullOrEmpty(profile_path) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.profile_sizes[2]}/{profile_path}"; }
        [JsonIgnore]
        public string xlarge_image_url { get => string.IsNullOrEmpty(profile_path) ? "" : $"{App.TMDBService.Config.images.base_url}/{App.TMDBService.Config.images.profile_sizes[3]}/{profile_path}"; }
        [JsonIgnore]
        public int MovieCreditsCount
        {
            get
            {
                var count = 0;

                // known_for must be non-null, and each item must be a JSON object with a
                // media_type key, or the cast or ToString throws. For items typed movie, tv, movie
                // this returns 2 and TVCreditsCount returns 1.
                foreach (dynamic item in known_for)
                {
                    if (((JObject)item)["media_type"].ToString() == "movie")
                        ++count;
                }

                return count;
            }
        }

        [JsonIgnore]
        public int TVCreditsCount
        {
            get
            {
                var count = 0;

                // This is the same tally as MovieCreditsCount, matching "tv" exactly; other media
                // types count toward neither.
                foreach (dynamic item in known_for)
                {
                    if (((JObject)item)["media_type"].ToString() == "tv")
                        ++count;
                }

                return count;
            }
        }
    }
}
