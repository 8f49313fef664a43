/*
 * Exercises the person page, a carousel of panels for details, film credits and TV credits, opened
 * from search by query and row text. Each panel loads when it is swiped to and sets its own Loaded
 * flag on the view model. The tests wait on those flags before reading the rendered texts.
 * Sorting, filtering and opening a credit are driven through taps and typing. Failed credit
 * requests leave panels unloaded, and showing them again retries.
 */
using System;
using System.Linq;
using ScreenSearch.Pages;
using ScreenSearch.ViewModels;
using Xunit;

namespace ScreenSearch.Tests
{
    public class ActorTests
    {
        [Fact]
        public void PersonPanelsSortFilterAndOpenACredit()
        {
            using var device = TestApp.Launch();
            var person = device.OpenFromSearch<ActorCarouselViewModel>("nolan", "Christopher Nolan");
            device.WaitFor(() => person.ActorLoaded);
            Assert.Contains("London, England, UK", device.Texts());
            Assert.Contains("British-American film maker of puzzle-box blockbusters.", device.Texts());

            device.Swipe(1);
            device.WaitFor(() => person.MovieCreditsLoaded);
            var texts = device.Texts().ToList();
            // Credits are grouped by year with the newest first, so the later year's heading comes
            // earlier in the text list.
            Assert.True(texts.IndexOf("2023") < texts.IndexOf("2000"));
            Assert.Equal("Director, Writer", texts[texts.IndexOf("Inception") + 1]);

            // The sort toggle flips the order to oldest first and turns the arrow to 270 degrees.
            // A second tap restores newest first at 90.
            device.Tap("StackLayout ");
            device.WaitFor(() => person.MovieCredits.First().ReleaseYear == "2000");
            Assert.Equal(270, person.MovieRotation);
            device.Tap("StackLayout ");
            device.WaitFor(() => person.MovieCredits.First().ReleaseYear == "2023");
            Assert.Equal(90, person.MovieRotation);

            // Typing filters by title, leaving two year groups that hold two titles in all.
            // Clearing the text brings back all ten groups.
            device.Type("dark");
            device.WaitFor(() => person.MovieCredits.Count == 2);
            Assert.Equal(new[] { "The Dark Knight Rises", "The Dark Knight" }, person.MovieCredits.SelectMany(g => g).Select(c => c.title));
            device.Type("");
            device.WaitFor(() => person.MovieCredits.Count == 10);

            device.Tap("Memento");
            device.WaitFor(() => device.VisiblePage is MovieTabbedPage);
            device.Back();
            device.WaitFor(() => device.VisiblePage is ActorCarouselPage);

            device.Swipe(2);
            device.WaitFor(() => person.TVCreditsLoaded);
            Assert.False(person.HasTVCredits);
        }

        [Fact]
        public void CrewJobsJoinPerShowAndGroupByYear()
        {
            using var device = TestApp.Launch();
            var person = device.OpenFromSearch<ActorCarouselViewModel>("gilligan", "Vince Gilligan");
            device.WaitFor(() => person.ActorLoaded);

            device.Swipe(2);
            device.WaitFor(() => person.TVCreditsLoaded);
            Assert.Equal(new[] { "2015", "2008" }, person.TVCredits.Select(g => g.FirstAirYear));
            // Several crew jobs on one show are joined into a single comma-separated entry in that
            // show's group.
            Assert.Equal("Creator, Executive Producer", person.TVCredits[0].Single().character);
        }

        [Fact]
        public void DeceasedPersonShowsAgeAtDeath()
        {
            using var device = TestApp.Launch();
            var person = device.OpenFromSearch<ActorCarouselViewModel>("ledger", "Heath Ledger");
            device.WaitFor(() => person.ActorLoaded);

            Assert.Contains("4/4/1979", device.Texts());
            Assert.Contains("1/22/2008 Age: 28", device.Texts());

            // Failed credits are not marked loaded, and showing their panel again retries them.
            Environment.SetEnvironmentVariable("STANDIN_FAIL", "/person/9/");
            device.Swipe(1);
            device.Swipe(2);
            // The test waits on the loading flags rather than the loaded ones, because a failed
            // load never sets its loaded flag.
            device.WaitFor(() => !person.MovieCreditsLoading && !person.TVCreditsLoading);
            Assert.False(person.MovieCreditsLoaded || person.TVCreditsLoaded);
            Environment.SetEnvironmentVariable("STANDIN_FAIL", null);
            device.Swipe(1);
            device.WaitFor(() => person.MovieCreditsLoaded);
            device.Swipe(2);
            device.WaitFor(() => person.TVCreditsLoaded);
        }
    }
}
