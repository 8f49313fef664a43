/*
 * Models a series' seasons, networks and creators, and builds a season's display text from its
 * number, air date and episode count. Every date helper parses air_date on each read and falls
 * back to empty or null.
 */
using System;
using Newtonsoft.Json;

namespace ScreenSearch.Models
{
    public class Network
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class Season
    {
        public string air_date { get; set; }
        public int episode_count { get; set; }
        public long id { get; set; }
        public string poster_path { get; set; }
        public int season_number { get; set; }

        [JsonIgnore]
        public string air_year => DateTime.TryParse(air_date, out DateTime d) ? d.Year.ToString() : string.Empty;

        /// <summary>
        /// Abbreviated month plus year, e.g. "2015-04-12" gives "Apr 2015" under an English
        /// culture.
        /// </summary>
        [JsonIgnore]
        public string air_month_year => DateTime.TryParse(air_date, out DateTime d) ? d.ToString("MMM") + " " + d.Year.ToString() : string.Empty;

        /// <summary>
        /// Season 0 drops the "Season " prefix and shows "Special" or "Specials" from
        /// season_number_text. Season 2 aired "2015-04-12" gives "Season 2  (Apr 2015)" with two
        /// spaces. Season 0 with 3 episodes and no date gives "Specials " with a trailing space.
        /// </summary>
        [JsonIgnore]
        public string season_air_month_year => (season_number == 0 ? string.Empty : "Season ") + season_number_text + " " + (string.IsNullOrWhiteSpace(air_year) ? string.Empty : " (" + air_month_year + ")");

        [JsonIgnore]
        public DateTime? date_air => DateTime.TryParse(air_date, out DateTime d) ? d : (DateTime?)null;

        /// <summary>
        /// 1 gives "1 episode". Every other count, 0 included, takes the plural, e.g. "0 episodes".
        /// </summary>
        [JsonIgnore]
        public string episode_count_text => episode_count.ToString() + " episode" + (episode_count == 1 ? string.Empty : "s");

        [JsonIgnore]
        public string season_number_text => season_number != 0 ? season_number.ToString() : "Special" + (episode_count == 1 ? string.Empty : "s");
    }

    public class CreatedBy
    {
        public long id { get; set; }
        public string name { get; set; }
        public string profile_path { get; set; }
    }
}
