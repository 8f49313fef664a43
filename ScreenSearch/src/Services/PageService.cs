/*
 * Reports whether the device currently has internet access.
 */
using Xamarin.Essentials;

namespace ScreenSearch.Services
{
    public class PageService : IPageService
    {
        public bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;
    }
}
