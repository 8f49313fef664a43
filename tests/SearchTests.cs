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
            Assert.Equal(21, search.TotalResults);
            Assert.Contains("The Shawshank Redemption", device.Texts());
            Assert.Contains("21", device.Texts());

            device.Scroll();
            device.WaitFor(() => search.SearchResults.Count == 21);

            // A second tap while the page opens is ignored.
            var open = device.Tappables().First(t => t.Text.Contains("Titanic")).Tap;
            device.Act(() => { open(); open(); });
            device.WaitFor(() => device.VisiblePage is MovieTabbedPage);
            Assert.Equal(2, device.Run(() => App.MasterDetail.Detail.Navigation.NavigationStack.Count));
            Assert.Equal("Titanic", device.Model<MovieTabbedViewModel>().MovieListResult.title);
        }
    }
}
