/*
 * Drives the app in tablet idiom through one path: a search, a film's carousel and each of its
 * panels, a similar film and back, an actor's carousel, then the toolbar back to search. Each step
 * waits on a view-model flag, a count or the visible page before acting, because loading runs
 * asynchronously.
 */
using System.Linq;
using ScreenSearch.Pages;
using ScreenSearch.ViewModels;
using Xunit;

namespace ScreenSearch.Tests
{
    public class TabletTests
    {
        [Fact]
        public void TabletFilmCarouselLoadsEachPanel()
        {
            using var device = TestApp.Launch("Tablet");
            var search = device.Model<SearchViewModel>();
            device.Type("dark knight");
            device.PressSearch();
            device.WaitFor(() => search.SearchResults.Count == 2);
            // The search rows show the overview column on a tablet.
            Assert.Contains("Batman faces a criminal mastermind who wants chaos in Gotham.", device.Texts());

            device.Tap("The Dark Knight");
            device.WaitFor(() => device.VisiblePage is MovieCarouselTabletPage);
            var film = device.Model<MovieCarouselTabletViewModel>();
            device.WaitFor(() => film.MovieLoaded);

            // The swipe arguments 1, 2 and 3 select successive panels, and each panel's own flag
            // or list is awaited.
            device.Swipe(1);
            device.WaitFor(() => film.CreditsLoaded);
            Assert.Contains("Heath Ledger", device.Texts());
            device.Swipe(2);
            device.WaitFor(() => film.Reviews.Count == 20);
            device.Swipe(3);
            device.WaitFor(() => film.Similar.Count == 20);

            device.Tap("Tenet");
            // Both films use the same page type, so only the bound title tells the new page apart.
            device.WaitFor(() => device.VisiblePage is MovieCarouselTabletPage page && ((MovieCarouselTabletViewModel)page.BindingContext).MovieListResult.title == "Tenet");
            device.Back();
            device.WaitFor(() => device.VisiblePage is MovieCarouselTabletPage);
            device.Swipe(1);
            device.Tap("Christian Bale");
            device.WaitFor(() => device.VisiblePage is ActorCarouselTabletPage);
            var person = device.Model<ActorCarouselTabletViewModel>();
            device.Swipe(1);
            device.WaitFor(() => person.MovieCreditsLoaded);

            // Tap matches the first tappable whose text contains "toolbar".
            device.Tap("toolbar");
            device.WaitFor(() => device.VisiblePage is SearchPage);
        }
    }
}
