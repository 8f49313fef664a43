/*
 * Walks the show page's tabs: summary, credits, seasons, reviews and similar shows, each loaded as
 * it is swiped to. The second test checks that a show with no seasons or credits reports empty
 * states on every tab. Seasons sit at index two and are read from the texts at once. The other
 * tabs wait on their view model flags first.
 */
using System.Linq;
using ScreenSearch.Pages;
using ScreenSearch.ViewModels;
using Xunit;

namespace ScreenSearch.Tests
{
    public class TVTests
    {
        [Fact]
        public void ShowPageGoesThroughItsTabs()
        {
            using var device = TestApp.Launch();
            var show = device.OpenFromSearch<TVTabbedViewModel>("breaking", "Breaking Bad");
            device.WaitFor(() => show.TVLoaded);
            Assert.Contains("A chemistry teacher turns to making drugs to secure his family's future.", device.Texts());
            Assert.True(show.ShowJW);

            device.Swipe(2);
            var texts = device.Texts().ToList();
            // Season headings pair the name with a month and year, run newest first, and include
            // the specials season.
            Assert.Contains("Season 5  (Jul 2012)", texts);
            Assert.Contains("Specials  (Feb 2009)", texts);
            Assert.True(texts.IndexOf("Season 5  (Jul 2012)") < texts.IndexOf("Season 1  (Jan 2008)"));
            Assert.Contains("16 episodes", texts);

            device.Swipe(1);
            device.WaitFor(() => show.CreditsLoaded);
            Assert.Contains("Walter White", device.Texts());
            device.Tap("Bryan Cranston");
            device.WaitFor(() => device.VisiblePage is ActorCarouselPage);
            device.Back();
            device.WaitFor(() => device.VisiblePage is TVTabbedPage);

            device.Swipe(3);
            device.WaitFor(() => show.ReviewsTotalResults == 2);
            Assert.Contains("The best drama on television.", device.Texts());

            device.Swipe(4);
            device.WaitFor(() => show.Similar.Count > 0);
            device.Tap("Better Call Saul");
            device.WaitFor(() => device.VisiblePage is TVTabbedPage page && ((TVTabbedViewModel)page.BindingContext).TVListResult.name == "Better Call Saul");

            // Rotating the device is expected to return the app to the search page.
            device.Rotate();
            device.WaitFor(() => device.VisiblePage is SearchPage);
        }

        [Fact]
        public void ShowWithoutSeasonsOrCreditsShowsNoData()
        {
            using var device = TestApp.Launch();
            var show = device.OpenFromSearch<TVTabbedViewModel>("silent harbour", "Silent Harbour");
            device.WaitFor(() => show.TVLoaded);

            Assert.False(show.HasSeasons);
            device.Swipe(1);
            device.WaitFor(() => show.CreditsLoaded);
            Assert.False(show.HasCredits);
            device.Swipe(3);
            device.WaitFor(() => show.ReviewsHasWarning);
            device.Swipe(4);
            device.WaitFor(() => show.HasWarning);
        }
    }
}
