/*
 * Language holds a code with its English and native names. TMDBLanguage pairs a name with a
 * language and builds a display label from them.
 */
using Newtonsoft.Json;

namespace ScreenSearch.Models
{
    public class Language
    {
        public string iso_639_1 { get; set; }
        public string english_name { get; set; }
        public string name { get; set; }
    }

    public class TMDBLanguage
    {
        [JsonIgnore]
        public string Name { get; set; }
        [JsonIgnore]
        public string Language { get; set; }
        /// <summary>
        /// For example, Name "English" and Language "en" give "English (en)". All three properties
        /// carry JsonIgnore, so none of them is serialized.
        /// </summary>
        [JsonIgnore]
        public string DisplayLanguage
        {
            get
            {
                return Name + " (" + Language + ")";
            }
        }
    }
}
