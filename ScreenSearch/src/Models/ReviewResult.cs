/*
 * Review data deserialized from JSON, plus view state: Expanded marks a review as open, and
 * Rotation and Created are derived from the other fields for display.
 */
using System;
using Newtonsoft.Json;
using PropertyChanged;

namespace ScreenSearch.Models
{
    public class AuthorDetails
    {
        public string name { get; set; }
        public string username { get; set; }
        public string avatar_path { get; set; }
        public double? rating { get; set; }
    }

    /// <summary>
    /// The PropertyChanged weaving adds change notification, so setting Expanded updates bound
    /// views.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ReviewResult
    {
        public string author { get; set; }
        public AuthorDetails author_details { get; set; }
        public string content { get; set; }
        public DateTime created_at { get; set; }
        public string id { get; set; }
        public DateTime updated_at { get; set; }
        public string url { get; set; }

        [JsonIgnore]
        public bool Expanded { get; set; }
        /// <summary>
        /// Computed on each read: -90 while expanded, 90 while collapsed.
        /// </summary>
        [JsonIgnore]
        public int Rotation => Expanded ? -90 : 90;
        /// <summary>
        /// Formats the date as a short date in the current culture.
        /// </summary>
        [JsonIgnore]
        public string Created => created_at.ToShortDateString();
    }
}
