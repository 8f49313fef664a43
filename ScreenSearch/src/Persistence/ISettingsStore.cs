/*
 * Contract for loading one Settings object and writing it back, both asynchronously.
 */
using ScreenSearch.Models;
using System.Threading.Tasks;

namespace ScreenSearch.Persistence
{
    public interface ISettingsStore
    {
        #region Settings

        Task<Settings> GetSettingsAsync();

        Task<int> UpdateSettingsAsync(Settings settings);

        #endregion
    }
}
