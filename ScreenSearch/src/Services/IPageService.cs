/*
 * Contract that exposes whether the app is connected, as a read-only property.
 */
using Xamarin.Forms;

namespace ScreenSearch.Services
{
    public interface IPageService
    {
        #region Properties

        bool IsConnected { get; }

        #endregion
    }
}
