/*
 * Walks the film page's tabs in order: summary with its bottom sheet, credits, details, paged
 * reviews and paged similar titles. Each tab loads when it is swiped to. The tests wait on the
 * view model's flags or counts before reading texts. The second test checks each tab's empty state
 * for a film with no credits, reviews or similar titles. In it, a similar-titles request fails
 * once and is retried when the tab shows again.
 */
using System;
using System.Linq;
using BottomSheet.Controls;
using DeviceHost;
using ScreenSearch.Pages;
using ScreenSearch.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace ScreenSearch.Tests
{
    public class MovieTests
    {
        [Fact]
        public void FilmPageGoesThroughItsTabs()
        {
            using var device = TestApp.Launch();
            var film = device.OpenFromSearch<MovieTabbedViewModel>("dark knight", "The Dark Knight");
            device.WaitFor(() => film.MovieLoaded);
            Assert.Contains("Batman faces a criminal mastermind who wants chaos in Gotham.", device.Texts());

            // The sheet is found by name on the UI thread so that its visibility can be watched
            // after the card is tapped.
            var sheet = device.Run(() => device.VisiblePage.FindByName<BottomSheetControl>("Sheet"));
            device.Tap("PancakeView");
            device.WaitFor(() => sheet.IsVisible);
            Assert.Contains("Apple TV", device.Texts());

            device.Swipe(1);
            device.WaitFor(() => film.CreditsLoaded);
            var texts = device.Texts().ToList();
            // The directing credit is rendered before the first cast member.
            Assert.True(texts.IndexOf("Christopher Nolan") < texts.IndexOf("Christian Bale"));
            Assert.Contains("Director", texts);

            device.Tap("Heath Ledger");
            device.WaitFor(() => device.VisiblePage is ActorCarouselPage);
            device.Back();
            device.WaitFor(() => device.VisiblePage is MovieTabbedPage);

            device.Swipe(2);
            Assert.Contains("7/18/2008 cert: PG-13", device.Texts());
            Assert.Contains("2h 32m", device.Texts());

            device.Swipe(3);
            // Reviews come twenty to a page out of twenty-three, so one scroll fetches the last
            // three.
            device.WaitFor(() => film.Reviews.Count == 20);
            Assert.Equal(23, film.ReviewsTotalResults);
            device.Scroll();
            device.WaitFor(() => film.Reviews.Count == 23);
            device.Tap("gothamfan");
            // Tapping a review's author toggles its expanded state; the second tap collapses it.
            device.WaitFor(() => film.Reviews[0].Expanded);
            device.Tap("gothamfan");
            device.WaitFor(() => !film.Reviews[0].Expanded);

            device.Swipe(4);
            device.WaitFor(() => film.Similar.Count == 20);
            device.Scroll();
            // One scroll is expected to bring the list up to the reported total, which the next
            // line shows exceeds a single page of twenty.
            device.WaitFor(() => film.Similar.Count == film.TotalResults);
            Assert.True(film.TotalResults > 20);
            device.Tap("Forrest Gump");
            device.WaitFor(() => device.VisiblePage is MovieTabbedPage page && ((MovieTabbedViewModel)page.BindingContext).MovieListResult.title == "Forrest Gump");

            device.Tap("toolbar");
            device.WaitFor(() => device.VisiblePage is SearchPage);
        }

        [Fact]
        public void FilmWithoutCreditsReviewsOrSimilarShowsNoData()
        {
            using var device = TestApp.Launch();
            var film = device.OpenFromSearch<MovieTabbedViewModel>("harbour", "Harbour Lights");
            device.WaitFor(() => film.MovieLoaded);

            device.Swipe(1);
            device.WaitFor(() => film.CreditsLoaded);
            Assert.False(film.HasCredits);
            device.Swipe(3);
            device.WaitFor(() => film.ReviewsHasWarning);

            // A failed page ends the busy state and is asked for again when the tab shows again.
            Environment.SetEnvironmentVariable("STANDIN_FAIL", "/similar");
            device.Swipe(4);
            device.WaitFor(() => TestApp.Output.Contains("[crashes] HttpRequestException") && !film.IsSearching);
            Environment.SetEnvironmentVariable("STANDIN_FAIL", null);
            // Swiping away and back shows the similar tab again, which requests the failed page
            // once more and now finds nothing.
            device.Swipe(3);
            device.Swipe(4);
            device.WaitFor(() => film.HasWarning);
            Assert.Equal("No results found", film.WarningText);
            Assert.False(film.ShowJW);
        }
    }
}
