/*
 * One stored search in an SQLite table: the text entered and the number of results it returned.
 */
using SQLite;

namespace ScreenSearch.Models
{
    public class SearchHistory
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string SearchText { get; set; }
        public int ResultCount { get; set; }
    }
}
