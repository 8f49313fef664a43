/*
 * Keeps a short search history. Each insert adds a row and then prunes the table to its five
 * highest IDs, and reads return rows in descending ID order. Both operations create the table
 * first if it is absent.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ScreenSearch.Models;
using ScreenSearch.Services;
using SQLite;

namespace ScreenSearch.Persistence
{
    public class SQLiteSearchHistoryStore : ISearchHistoryStore
    {
        #region Fields

        private SQLiteAsyncConnection _connection;

        #endregion

        #region Constructors

        public SQLiteSearchHistoryStore(ISQLiteDb sql)
        {
            _connection = sql.GetConnection();
        }

        #endregion

        #region Methods

        public async Task<IEnumerable<SearchHistory>> GetSearchHistoryAsync()
        {
            await _connection.CreateTableAsync<SearchHistory>();

            return await _connection.Table<SearchHistory>().OrderByDescending(s => s.ID).ToListAsync();
        }

        public async Task<int> InsertSearchHistoryAsync(SearchHistory searchHistory)
        {
            await _connection.CreateTableAsync<SearchHistory>();

            await _connection.InsertAsync(searchHistory);

            // Returns the number of rows pruned, not inserted: with IDs 1 to 6 present after the
            // insert, ID 1 is deleted and 1 is returned.
            return await _connection.ExecuteAsync("DELETE FROM SearchHistory WHERE ID NOT IN (SELECT ID FROM SearchHistory ORDER BY ID DESC LIMIT 5);");
        }

        #endregion      
    }
}
