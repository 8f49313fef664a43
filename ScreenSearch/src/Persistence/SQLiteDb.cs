/*
 * Builds an SQLite async connection to MyData.db in the user's documents folder, with DateTime
 * values stored as ticks.
 */
using System.IO;
using ScreenSearch.Services;
using SQLite;

namespace ScreenSearch.Persistence
{
    public class SQLiteDb : ISQLiteDb
    {
        #region Methods

        /// <summary>
        /// Each call returns a new connection object to the same file.
        /// </summary>
        public SQLiteAsyncConnection GetConnection()
        {
            var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string databasePath = Path.Combine(documentsPath, "MyData.db");

            var connection = new SQLiteAsyncConnection(databasePath, storeDateTimeAsTicks: true);

            return connection;
        }

        #endregion
    }
}
