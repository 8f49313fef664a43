/*
 * Contract for reading stored SearchHistory entries as a sequence and for inserting one entry,
 * which returns an int.
 */
using ScreenSearch.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ScreenSearch.Persistence
{
    public interface ISearchHistoryStore
    {
        #region SearchHistory

        Task<IEnumerable<SearchHistory>> GetSearchHistoryAsync();

        Task<int> InsertSearchHistoryAsync(SearchHistory searchHistory);

        #endregion
    }
}
