/*
 * Reads and writes LabelText rows through one connection taken at construction. Update and read
 * both create the table first if it is absent, so either can run before any other call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ScreenSearch.Models;
using ScreenSearch.Services;
using SQLite;

namespace ScreenSearch.Persistence
{
    internal class SQLiteLabelTextStore : ILabelTextStore
    {
        #region Fields

        private SQLiteAsyncConnection _connection;

        #endregion

        #region Constructors

        public SQLiteLabelTextStore(ISQLiteDb sql)
        {
            _connection = sql.GetConnection();
        }

        #endregion

        #region Methods

        public async Task<int> UpdateLabelTextAsync(LabelText labelText)
        {
            await _connection.CreateTableAsync<LabelText>();

            // Replaces any row with the same PropertyName, so repeated saves keep one row per
            // label; returns the affected row count.
            return await _connection.InsertOrReplaceAsync(labelText);
        }

        public async Task<int> DeleteLabelTextAsync(LabelText labelText)
        {
            return await _connection.DeleteAsync(labelText);
        }

        public async Task<IEnumerable<LabelText>> GetLabelTextsAsync()
        {
            await _connection.CreateTableAsync<LabelText>();

            return await _connection.Table<LabelText>().ToListAsync();
        }

        public async Task<int> DropLabelTextsAsync()
        {
            // Removes the table and all its rows; the next update or read recreates it empty.
            return await _connection.DropTableAsync<LabelText>();
        }

        #endregion
    }
}
