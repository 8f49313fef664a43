/*
 * Stores a single settings row. Reads return the first row, or null when none exists, and writes
 * replace the row with the same ID.
 */
using System.Threading.Tasks;
using ScreenSearch.Models;
using ScreenSearch.Services;
using SQLite;

namespace ScreenSearch.Persistence
{
    public class SQLiteSettingsStore : ISettingsStore
    {
        #region Fields

        private SQLiteAsyncConnection _connection;

        #endregion

        #region Constructors

        public SQLiteSettingsStore(ISQLiteDb sql)
        {
            _connection = sql.GetConnection();
        }

        #endregion

        #region Methods

        public async Task<Settings> GetSettingsAsync()
        {
            await _connection.CreateTableAsync<Settings>();

            return await _connection.Table<Settings>().FirstOrDefaultAsync();
        }

        public async Task<int> UpdateSettingsAsync(Settings settings)
        {
            // The table is created only in GetSettingsAsync, so that method must have run on this
            // database before the first save.
            return await _connection.InsertOrReplaceAsync(settings);
        }

        #endregion       
    }
}
