/*
 * One page of a paged response: its page number, the overall result and page totals, and that
 * page's items of type T.
 */
using System.Collections.Generic;


namespace ScreenSearch.Models
{
    public class SearchResult<T>
    {
        public string id { get; set; }
        public int page { get; set; }
        public int total_results { get; set; }
        public int total_pages { get; set; }
        public List<T> results { get; set; }
    }
}
