/*
 * Shapes two forms of release data for Newtonsoft.Json. MovieReleaseDatesResult nests per-region
 * lists of dated releases, while Releases holds a flat list of Country entries.
 */
using System;
using System.Collections.Generic;

namespace ScreenSearch.Models
{
    public class ReleaseDate
    {
        public string certification { get; set; }
        public string iso_639_1 { get; set; }
        /// <summary>
        /// Typed DateTime, unlike Country's string, so it is parsed during deserialization. When
        /// the value is absent, the property keeps DateTime.MinValue.
        /// </summary>
        public DateTime release_date { get; set; }
        public long type { get; set; }
        public string note { get; set; }
    }

    /// <summary>
    /// iso_3166_1 keys the region, and release_dates holds every release entry for it.
    /// </summary>
    public class RegionReleaseDates
    {
        public string iso_3166_1 { get; set; }
        public List<ReleaseDate> release_dates { get; set; }
    }

    public class MovieReleaseDatesResult
    {
        public long id { get; set; }
        public List<RegionReleaseDates> results { get; set; }
    }

    public class Releases
    {
        public List<Country> countries { get; set; }
    }
}

namespace ScreenSearch.Models
{
    /// <summary>
    /// One country's release from append_to_response=releases; release_date stays a string.
    /// </summary>
    public class Country
    {
        public string iso_3166_1 { get; set; }
        public string certification { get; set; }
        public string release_date { get; set; }
    }
}
