/*
 * Contract for storing LabelText records asynchronously. Reading all records returns a sequence,
 * and delete, update and drop each return an int.
 */
using ScreenSearch.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ScreenSearch.Persistence
{
    public interface ILabelTextStore
    {
        Task<int> DeleteLabelTextAsync(LabelText labelText);

        #region LabelText

        Task<IEnumerable<LabelText>> GetLabelTextsAsync();

        Task<int> UpdateLabelTextAsync(LabelText labelText);

        Task<int> DropLabelTextsAsync();

        #endregion
    }
}
