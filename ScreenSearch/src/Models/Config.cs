/*
 * Plain classes that JSON responses deserialize into, with property names spelled as the JSON
 * keys; Images supplies the base URL and size lists that the list-result models join into image
 * URLs.
 */
using System.Collections.Generic;

namespace ScreenSearch.Models
{
    public class Images
    {
        public string base_url { get; set; }
        public string secure_base_url { get; set; }
        public List<string> backdrop_sizes { get; set; }
        public List<string> logo_sizes { get; set; }
        /// <summary>
        /// Sizes are read by position: the URL getters need at least five poster_sizes and four
        /// profile_sizes entries, or indexing throws.
        /// </summary>
        public List<string> poster_sizes { get; set; }
        public List<string> profile_sizes { get; set; }
        public List<string> still_sizes { get; set; }
    }

    public class Config
    {
        public Images images { get; set; }
        public List<string> change_keys { get; set; }
    }

    public class Genre
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class ProductionCompany
    {
        public string name { get; set; }
        public long id { get; set; }
    }

    public class ProductionCountry
    {
        public string iso_3166_1 { get; set; }
        public string name { get; set; }
    }

    public class SpokenLanguage
    {
        public string iso_639_1 { get; set; }
        public string name { get; set; }
    }
}
