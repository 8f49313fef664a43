/*
 * Hands out an SQLiteAsyncConnection through the single method that implementations supply.
 */
using SQLite;

namespace ScreenSearch
{
    public interface ISQLiteDb
    {
        SQLiteAsyncConnection GetConnection();
    }
}
