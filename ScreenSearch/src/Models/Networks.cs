/*
 * Streaming provider data for a title. StreamingRoot holds StreamingResults, which has a fixed set
 * of two-letter properties, each a StreamingCountry. A StreamingCountry has a link and buy,
 * flatrate and rent lists of StreamProvider entries. StreamProvider builds its logo URLs from the
 * same shared image configuration that the movie poster URLs use, joining the base URL, a poster
 * size and logo_path.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ScreenSearch.Models
{
    /// <summary>
    /// Wraps the results object under a single property.
    /// </summary>
    public class StreamingRoot
    {
        public StreamingResults results { get; set; }
    }

    public class StreamingCountry
    {
        /// <summary>
        /// The link is kept as given, next to the three provider lists.
        /// </summary>
        public string link { get; set; }
        public List<StreamProvider> buy { get; set; }
        public List<StreamProvider> flatrate { get; set; }
        public List<StreamProvider> rent { get; set; }
    }

    /// <summary>
    /// One provider entry with its id, name, priority value and logo path, plus computed logo URLs
    /// that are not serialized.
    /// </summary>
    public class StreamProvider
    {
        public int display_priority { get; set; }
        public string logo_path { get; set; }
        public int provider_id { get; set; }
        public string provider_name { get; set; }

        /// <summary>
        /// Joins the base URL, poster_sizes index 0 and logo_path with slashes. For example, "b",
        /// "s" and "l.png" give "b/s/l.png". Unlike the MoviePlus poster URLs, logo_path is not
        /// checked for emptiness, and Config must already be loaded.
        /// </summary>
        [JsonIgnore]
        public string smalllogo
        {
            get
            {
                var image = App.TMDBService.Config.images.base_url + "/" +
       App.TMDBService.Config.images.poster_sizes[0] + "/" + logo_path;
                return image;
            }
        }
        /// <summary>
        /// Same construction, using poster_sizes index 1.
        /// </summary>
        [JsonIgnore]
        public string mediumlogo
        {
            get
            {
                var image = App.TMDBService.Config.images.base_url + "/" +
       App.TMDBService.Config.images.poster_sizes[1] + "/" + logo_path;
                return image;
            }
        }
    }

    /// <summary>
    /// Each property is an auto property of a reference type, so it stays null unless a value is
    /// assigned, and readers need to check it before use.
    /// </summary>
    public class StreamingResults
    {
        public StreamingCountry AR { get; set; }
        public StreamingCountry AT { get; set; }
        public StreamingCountry AU { get; set; }
        public StreamingCountry BE { get; set; }
        public StreamingCountry BG { get; set; }
        public StreamingCountry BR { get; set; }
        public StreamingCountry CA { get; set; }
        public StreamingCountry CH { get; set; }
        public StreamingCountry CL { get; set; }
        public StreamingCountry CO { get; set; }
        public StreamingCountry CZ { get; set; }
        public StreamingCountry DE { get; set; }
        public StreamingCountry DK { get; set; }
        public StreamingCountry EC { get; set; }
        public StreamingCountry EE { get; set; }
        public StreamingCountry ES { get; set; }
        public StreamingCountry FI { get; set; }
        public StreamingCountry FR { get; set; }
        public StreamingCountry GB { get; set; }
        public StreamingCountry GR { get; set; }
        public StreamingCountry HU { get; set; }
        public StreamingCountry ID { get; set; }
        public StreamingCountry IE { get; set; }
        public StreamingCountry IN { get; set; }
        public StreamingCountry IT { get; set; }
        public StreamingCountry JP { get; set; }
        public StreamingCountry KR { get; set; }
        public StreamingCountry LT { get; set; }
        public StreamingCountry LV { get; set; }
        public StreamingCountry MX { get; set; }
        public StreamingCountry MY { get; set; }
        public StreamingCountry NL { get; set; }
        public StreamingCountry NO { get; set; }
        public StreamingCountry NZ { get; set; }
        public StreamingCountry PE { get; set; }
        public StreamingCountry PH { get; set; }
        public StreamingCountry PL { get; set; }
        public StreamingCountry PT { get; set; }
        public StreamingCountry RU { get; set; }
        public StreamingCountry SE { get; set; }
        public StreamingCountry SG { get; set; }
        public StreamingCountry TH { get; set; }
        public StreamingCountry TR { get; set; }
        public StreamingCountry US { get; set; }
        public StreamingCountry VE { get; set; }
        public StreamingCountry ZA { get; set; }
    }
}
