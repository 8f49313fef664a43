using SQLite;

namespace ScreenSearch.Models
{
    /// <summary>
    /// Fixed primary key, so the table is meant to hold settings under a caller-chosen ID.
    /// </summary>
    public class Settings
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string TMDBUsername { get; set; }
        public string TMDBPassword { get; set; }
        public string TMDBLanguage { get; set; }

        /// <summary>
        /// A detached copy, so edits do not reach the original until it is saved.
        /// </summary>
        public Settings Copy()
        {
            return (Settings)MemberwiseClone();
        }
    }
}
