/*
 * Covers the list pages opened from the menu: paging results on scroll, opening a row and coming
 * back with the list intact, and fetching nothing when offline. The list view model is taken from
 * the visible page. Its Results collection is watched for the count each page load should produce.
 */
using System.Linq;
using ScreenSearch.Pages;
using ScreenSearch.ViewModels;
using Xunit;

namespace ScreenSearch.Tests
{
    public class ListTests
    {
        [Fact]
        public void MenuListPagesAndOpensARow()
        {
            using var device = TestApp.Launch();

            device.ToggleMenu();
            device.Tap("button Popular");
            device.WaitFor(() => device.VisiblePage is PopularPage);
            // The menu must be closed before the list is used. Its state is read on the UI thread
            // through Run.
            device.WaitFor(() => !device.Run(() => App.MenuIsPresented));
            var list = device.Model<PopularViewModel>();
            device.WaitFor(() => list.Results.Count == 20);
            Assert.Equal("Oppenheimer", list.Results[0].title);
            Assert.Contains("Oppenheimer", device.Texts());

            device.Scroll();
            // The first load gives twenty rows and one scroll adds ten, so the list holds thirty.
            device.WaitFor(() => list.Results.Count == 30);

            device.Tap("Alien: Romulus");
            device.WaitFor(() => device.VisiblePage is MovieTabbedPage);
            device.Back();
            device.WaitFor(() => device.VisiblePage is PopularPage);
            Assert.Equal(30, list.Results.Count);
            device.Tap("Tenet");
            device.WaitFor(() => device.VisiblePage is MovieTabbedPage page && ((MovieTabbedViewModel)page.BindingContext).MovieListResult.title == "Tenet");

            device.Tap("toolbar");
            device.WaitFor(() => device.VisiblePage is SearchPage);
        }

        [Fact]
        public void OfflineListFetchesNothing()
        {
            using var device = TestApp.Launch();
            System.Environment.SetEnvironmentVariable("DEVICE_OFFLINE", "1");

            device.ToggleMenu();
            device.Tap("button Trending");
            device.WaitFor(() => device.VisiblePage is TrendingTVPage);
            var list = device.Model<TrendingTVViewModel>();
            device.Scroll();
            // With the device marked offline, the test waits for the result wrapper to report
            // failed connectivity, after which no rows have been added.
            device.WaitFor(() => list.pacResults != null && !list.pacResults.ConnectivityOk);
            Assert.Empty(list.Results);
        }
    }
}
