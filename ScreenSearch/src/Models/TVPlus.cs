/*
 * A plain data shape for a show. Its lower-case property names match the JSON keys directly, so
 * only the watch providers key needs an explicit mapping.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ScreenSearch.Models
{
    /// <summary>
    /// One TV show's details with its watch providers, the counterpart of MoviePlus.
    /// </summary>
    public class TVPlus
    {
        public long id { get; set; }
        public string name { get; set; }
        public string original_name { get; set; }
        public string overview { get; set; }
        public string status { get; set; }
        public string first_air_date { get; set; }
        public string poster_path { get; set; }
        public double vote_average { get; set; }
        public List<Genre> genres { get; set; }
        public List<CreatedBy> created_by { get; set; }
        public List<Network> networks { get; set; }
        public List<Season> seasons { get; set; }

        /// <summary>
        /// The key contains a slash, which no C# identifier can hold, so this attribute maps it
        /// onto watchproviders.
        /// </summary>
        [JsonProperty("watch/providers")]
        public StreamingRoot watchproviders { get; set; }
    }
}
