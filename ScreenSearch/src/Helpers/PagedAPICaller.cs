/*
 * Loads results from a paged API into an observable collection one page at a time and keeps page
 * counts, totals and a warning text as bindable properties. The constructor used decides which
 * function is called: with an entity id the two-argument function gets the id and page number,
 * otherwise the page-only function is used. GetNextPageAsync advances the page number and then
 * calls CallApiAsync. CallApiAsync checks network access, sends Searching true, awaits the
 * request, records totals, appends results and sends Searching false. The page number is moved
 * back when there is no internet or an HttpRequestException is thrown.
 */
using PropertyChanged;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;

namespace ScreenSearch.Helpers
{
    /// <summary>
    /// The PropertyChanged weaver adds change notification to the auto properties, so bindings see
    /// updates to the page counts, WarningText and ConnectivityOk.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class PagedAPICaller<T>
    {
        readonly Func<long, int, Task<Models.SearchResult<T>>> apiFunc;
        readonly Func<int, Task<Models.SearchResult<T>>> apiFuncNoId;
        public PagedAPICaller(long entityid, ObservableCollection<T> obcoll, Func<long, int, Task<Models.SearchResult<T>>> apifunc)
        {
            apiFunc = apifunc;
            EntityId = entityid;
            SearchList = obcoll;
        }
        public PagedAPICaller(ObservableCollection<T> obcoll, Func<int, Task<Models.SearchResult<T>>> apifunc)
        {
            apiFuncNoId = apifunc;
            SearchList = obcoll;
        }
        public ObservableCollection<T> SearchList { get; set; }
        /// <summary>
        /// Zero means no page has been loaded yet, so the first GetNextPageAsync asks for page 1.
        /// </summary>
        public int CurrentPageNo { get; private set; } = 0;
        public int TotalPages { get; private set; } = 0;
        public int TotalResults { get; private set; } = 0;
        public long EntityId { get; }
        public string WarningText { get; private set; }
        public bool ConnectivityOk { get; private set; } = true;

        public async Task CallApiAsync()
        {
            // When there is no internet nothing is requested or sent, and the false value lets
            // GetNextPageAsync move the page number back.
            ConnectivityOk = Connectivity.NetworkAccess == NetworkAccess.Internet;
            if (ConnectivityOk)
            {
                MessagingCenter.Send(Application.Current, Events.Searching, true);
                Task<Models.SearchResult<T>> res;
                // An EntityId of 0 selects the page-only function.
                if (EntityId == 0)
                {
                    res = apiFuncNoId(CurrentPageNo);
                }
                else
                {
                    res = apiFunc(EntityId, CurrentPageNo);
                }
                // If the request throws, GetNextPageAsync sends the closing Searching false message.
                await res;
                // Reading Result is safe here because the task has already been awaited, and each
                // page replaces the totals from the page before.
                TotalPages = res.Result.total_pages;
                TotalResults = res.Result.total_results;
                if (TotalResults == 0)
                {
                    WarningText = "No results found";
                }
                else
                {
                    WarningText = string.Empty;
                    res.Result.results.ForEach(e =>
                    {
                        SearchList.Add(e);
                    });
                }
                MessagingCenter.Send(Application.Current, Events.Searching, false);
            }
        }

        public async Task GetNextPageAsync()
        {
            // Page 0 always loads the first page; after that a page is requested only while it is
            // within TotalPages. For example, with TotalPages 3 and CurrentPageNo 3, 4 <= 3 is
            // false and nothing happens.
            if (CurrentPageNo == 0 || CurrentPageNo + 1 <= TotalPages)
            {
                // The page number is advanced before the call and moved back when the page could
                // not be loaded, so a later call asks for it again.
                CurrentPageNo++;
                try
                {
                    await CallApiAsync();
                    if (!ConnectivityOk)
                    {
                        CurrentPageNo--;
                    }
                }
                catch(HttpRequestException ex)
                {
                    // Only HttpRequestException is caught and reported; other exceptions reach the
                    // caller. The request is over, so the Searching message is closed.
                    CurrentPageNo--;
                    Crashes.TrackError(ex);
                    MessagingCenter.Send(Application.Current, Events.Searching, false);
                }
            }
        }
    }
}
