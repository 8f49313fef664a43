using System.Linq;
using ScreenSearch.Pages;
using ScreenSearch.ViewModels;
using Xunit;

namespace ScreenSearch.Tests
{
    public class ActorTests
    {
        static ActorCarouselViewModel OpenPerson(DeviceHost.AndroidDevice device, string query, string name)
        {
            var search = device.Model<SearchViewModel>();
            device.Type(query);
            device.PressSearch();
            device.WaitFor(() => search.SearchResults.Any(r => r.MainText == name));
            device.Tap(name);
            device.WaitFor(() => device.VisiblePage is ActorCarouselPage);
            var person = device.Model<ActorCarouselViewModel>();
            device.WaitFor(() => person.ActorLoaded);
            return person;
        }

        [Fact]
        public void PersonPanelsSortFilterAndOpenACredit()
        {
            using var device = TestApp.Launch();
            var person = OpenPerson(device, "nolan", "Christopher Nolan");
            Assert.Contains("London, England, UK", device.Texts());
            Assert.Contains("British-American film maker of puzzle-box blockbusters.", device.Texts());

            device.Swipe(1);
            device.WaitFor(() => person.MovieCreditsLoaded);
            var texts = device.Texts().ToList();
            Assert.True(texts.IndexOf("2023") < texts.IndexOf("2000"));
            Assert.Equal("Director, Writer", texts[texts.IndexOf("Inception") + 1]);

            device.Tap("StackLayout ");
            device.WaitFor(() => person.MovieCredits.First().ReleaseYear == "2000");
            Assert.Equal(270, person.MovieRotation);
            device.Tap("StackLayout ");
            device.WaitFor(() => person.MovieCredits.First().ReleaseYear == "2023");
            Assert.Equal(90, person.MovieRotation);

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
            var person = OpenPerson(device, "gilligan", "Vince Gilligan");

            device.Swipe(2);
            device.WaitFor(() => person.TVCreditsLoaded);
            Assert.Equal(new[] { "2015", "2008" }, person.TVCredits.Select(g => g.FirstAirYear));
            Assert.Equal("Creator, Executive Producer", person.TVCredits[0].Single().character);
        }

        [Fact]
        public void DeceasedPersonShowsAgeAtDeath()
        {
            using var device = TestApp.Launch();
            OpenPerson(device, "ledger", "Heath Ledger");

            Assert.Contains("4/4/1979", device.Texts());
            Assert.Contains("1/22/2008 Age: 28", device.Texts());
        }
    }
}
