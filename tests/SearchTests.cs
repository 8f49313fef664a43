/*
 * Drives the search page: typing and submitting queries, paging results by scroll, opening a
 * result, rejecting short or unmatched queries, and keeping a history of recent searches. The
 * search view model is read from the page, so the tests can wait on its counts, colour and warning
 * text. History lives in a data folder that outlasts the device. This lets the last test relaunch
 * the app and read the history back.
 */
using System.Linq;
using ScreenSearch.Pages;
using ScreenSearch.ViewModels;
using Xunit;

namespace ScreenSearch.Tests
{
    public class SearchTests
    {
        [Fact]
        public void SearchPagesThroughResultsAndOpensOne()
        {
            using var device = TestApp.Launch();
            var search = device.Model<SearchViewModel>();

            device.Type("an");
            device.PressSearch();
            device.WaitFor(() => search.SearchResults.Count == 20);
            // The query matches twenty-one results, so the first page shows twenty and the counter
            // label shows the total.
            Assert.Equal(21, search.TotalResults);
            Assert.Contains("The Shawshank Redemption", device.Texts());
            Assert.Contains("21", device.Texts());

            device.Scroll();
            device.WaitFor(() => search.SearchResults.Count == 21);

            // A second tap while the page opens is ignored.
            var open = device.Tappables().First(t => t.Text.Contains("Titanic")).Tap;
            // Both taps run in one UI action, so the second arrives before the first navigation
            // finishes. A stack holding only search and one film page shows that the second tap
            // was dropped.
            device.Act(() => { open(); open(); });
            device.WaitFor(() => device.VisiblePage is MovieTabbedPage);
            Assert.Equal(2, device.Run(() => App.MasterDetail.Detail.Navigation.NavigationStack.Count));
            Assert.Equal("Titanic", device.Model<MovieTabbedViewModel>().MovieListResult.title);
        }

        [Fact]
        public void ShortOrUnmatchedQueryShowsNoResults()
        {
            using var device = TestApp.Launch();
            var search = device.Model<SearchViewModel>();
            device.Type("an");
            device.PressSearch();
            device.WaitFor(() => search.TotalResults == 21);

            // A one-letter query is rejected before any request. The bar turns red, the results
            // clear, and the output still holds only the first search call.
            device.Type("a");
            device.PressSearch();
            device.WaitFor(() => search.SearchBarTextColour == Xamarin.Forms.Color.Red);
            Assert.Empty(search.SearchResults);
            Assert.Equal(1, TestApp.Output.Split("/search/multi").Length - 1);

            device.Type("zzqx");
            device.PressSearch();
            device.WaitFor(() => search.WarningText == "No results found");
            Assert.Equal(0, search.TotalResults);
            Assert.False(search.HasResults);

            // A failed search ends the busy state, and the next one runs.
            System.Environment.SetEnvironmentVariable("STANDIN_FAIL", "/search/");
            device.Type("dark");
            device.PressSearch();
            device.WaitFor(() => TestApp.Output.Contains("[crashes] HttpRequestException") && !search.IsSearching);
            System.Environment.SetEnvironmentVariable("STANDIN_FAIL", null);
            // Pressing search again without retyping reuses the query still in the bar.
            device.PressSearch();
            device.WaitFor(() => search.TotalResults > 0);
        }

        [Fact]
        public void HistoryKeepsTheFiveNewestAcrossRestarts()
        {
            var data = TestApp.NewDataFolder();
            using (var device = TestApp.Launch(dataFolder: data))
            {
                var search = device.Model<SearchViewModel>();
                foreach (var query in new[] { "an", "dark", "bad", "nolan", "the", "titanic" })
                {
                    device.Type(query);
                    device.PressSearch();
                    // Each search must reach the top of the history before the next is typed,
                    // which fixes the order.
                    device.WaitFor(() => search.SearchHistoryList.FirstOrDefault()?.SearchText == query);
                }
            }

            using (var device = TestApp.Launch(dataFolder: data))
            {
                var search = device.Model<SearchViewModel>();
                // Six searches were made and five are kept, newest first, so the oldest query is
                // gone after the restart.
                device.WaitFor(() => search.SearchHistoryList?.Count == 5);
                Assert.Equal(new[] { "titanic", "the", "nolan", "bad", "dark" }, search.SearchHistoryList.Select(h => h.SearchText));

                device.Tap("StackLayout nolan");
                device.WaitFor(() => search.Query == "nolan" && search.TotalResults == 1);
            }
        }
    }
}
