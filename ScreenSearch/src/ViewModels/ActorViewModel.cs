/*
 * Backs an actor screen. Init takes the PersonListResult it is passed, builds a formatted title
 * and fetches the actor's details; movie and TV credits are fetched later through their commands.
 * Each fetch is guarded by a Loading/Loaded flag pair, so repeat or overlapping calls do nothing
 * once a load is in flight or done, and a failed fetch leaves Loaded false so it can be retried.
 * Credits are merged from cast and crew, grouped by year and kept as a cloned master list that
 * filtering and sorting both work from. Selecting a credit pushes a movie or TV page chosen by
 * device idiom.
 */
using DarkIce.Toolkit.Core.Helpers;
using ScreenSearch.Helpers;
using ScreenSearch.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ScreenSearch.ViewModels
{
    /// <summary>
    /// Every bindable property below follows one pattern: the setter returns early when the value
    /// is unchanged and otherwise stores it and raises a change notification, so assigning an equal
    /// value never notifies.
    /// </summary>
    public class ActorViewModel : BaseViewModel
    {
        /// <summary>
        /// Copied from Person.id in Init and used as the key for all three service fetches.
        /// </summary>
        private long _actorId;

        private PersonListResult person;
        /// <summary>
        /// Set only in Init from the navigation data; GenerateActorTitle reads its name and
        /// department.
        /// </summary>
        public PersonListResult Person
        {
            get => person;
            private set
            {
                if (Equals(person, value))
                {
                    return;
                }
                person = value;
                RaisePropertyChanged();
            }
        }

        private Actor actor;
        /// <summary>
        /// Replaced by each successful detail fetch; its biography may later be patched in place,
        /// which raises no notification by itself, so the fetch raises one for Actor by hand.
        /// </summary>
        public Actor Actor
        {
            get => actor;
            private set
            {
                if (Equals(actor, value))
                {
                    return;
                }
                actor = value;
                RaisePropertyChanged();
            }
        }

        private FormattedString actorTitle;
        public FormattedString ActorTitle
        {
            get => actorTitle;
            private set
            {
                if (Equals(actorTitle, value))
                {
                    return;
                }
                actorTitle = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// ActorIsLoading and ActorLoaded work as a pair: the detail fetch runs only when both are
        /// false, Loading is true while the request runs, and Loaded turns true only after a fetch
        /// with no exception.
        /// </summary>
        private bool actorIsLoading;
        public bool ActorIsLoading
        {
            get => actorIsLoading;
            private set
            {
                if (actorIsLoading == value)
                {
                    return;
                }
                actorIsLoading = value;
                RaisePropertyChanged();
            }
        }

        private bool actorLoaded;
        public bool ActorLoaded
        {
            get => actorLoaded;
            private set
            {
                if (actorLoaded == value)
                {
                    return;
                }
                actorLoaded = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Same Loading/Loaded pairing as the actor flags, here guarding GetMovieCreditsAsync; the
        /// TV pair below guards GetTVCreditsAsync the same way.
        /// </summary>
        private bool movieCreditsLoading;
        public bool MovieCreditsLoading
        {
            get => movieCreditsLoading;
            private set
            {
                if (movieCreditsLoading == value)
                {
                    return;
                }
                movieCreditsLoading = value;
                RaisePropertyChanged();
            }
        }

        private bool movieCreditsLoaded;
        public bool MovieCreditsLoaded
        {
            get => movieCreditsLoaded;
            private set
            {
                if (movieCreditsLoaded == value)
                {
                    return;
                }
                movieCreditsLoaded = value;
                RaisePropertyChanged();
            }
        }

        private bool tvCreditsLoading;
        public bool TVCreditsLoading
        {
            get => tvCreditsLoading;
            private set
            {
                if (tvCreditsLoading == value)
                {
                    return;
                }
                tvCreditsLoading = value;
                RaisePropertyChanged();
            }
        }

        private bool tvCreditsLoaded;
        public bool TVCreditsLoaded
        {
            get => tvCreditsLoaded;
            private set
            {
                if (tvCreditsLoaded == value)
                {
                    return;
                }
                tvCreditsLoaded = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Counts merged entries, not year groups: for example 3 cast rows plus 2 crew rows sharing
        /// one original title give 3 + 1 = 4.
        /// </summary>
        private int movieCreditsCount;
        public int MovieCreditsCount
        {
            get => movieCreditsCount;
            private set
            {
                if (movieCreditsCount == value)
                {
                    return;
                }
                movieCreditsCount = value;
                RaisePropertyChanged();
            }
        }

        private int tvCreditsCount;
        public int TVCreditsCount
        {
            get => tvCreditsCount;
            private set
            {
                if (tvCreditsCount == value)
                {
                    return;
                }
                tvCreditsCount = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True when the merged movie list has at least one entry; set only after a successful
        /// credits fetch.
        /// </summary>
        private bool hasMovieCredits;
        public bool HasMovieCredits
        {
            get => hasMovieCredits;
            private set
            {
                if (hasMovieCredits == value)
                {
                    return;
                }
                hasMovieCredits = value;
                RaisePropertyChanged();
            }
        }

        private bool hasTVCredits;
        public bool HasTVCredits
        {
            get => hasTVCredits;
            private set
            {
                if (hasTVCredits == value)
                {
                    return;
                }
                hasTVCredits = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Builds the three carousel pages in a fixed order: bio, movie credits, TV credits.
        /// Tablets get BioViewScrollable with 50-unit side padding, other idioms get ActorView with
        /// 5-unit side padding; all pages keep 30 units at the bottom.
        /// </summary>
        public ActorViewModel()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                CarouselItemsSource = new ObservableCollection<View>()
                {
                    new BioViewScrollable { Padding = new Thickness(50,5,50,30) },
                    new MovieCreditsView { Padding = new Thickness(50,5,50,30) },
                    new TVCreditsView { Padding = new Thickness(50,5,50,30) }
                };
            }
            else
            {
                CarouselItemsSource = new ObservableCollection<View>()
                {
                    new ActorView { Padding = new Thickness(5,5,5,30) },
                    new MovieCreditsView { Padding = new Thickness(5,5,5,30) },
                    new TVCreditsView { Padding = new Thickness(5,5,5,30) }
                };
            }
        }

        /// <summary>
        /// Needs Person to be set. The result has a bold large name span, plus a medium span such
        /// as " (Acting)" only when known_for_department is non-empty; with an empty department the
        /// title is the name alone.
        /// </summary>
        private FormattedString GenerateActorTitle()
        {
            FormattedString newFormattedString = new FormattedString();
            newFormattedString.Spans.Add(new Span { Text = Person.name, TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)), FontAttributes = FontAttributes.Bold });

            if (!string.IsNullOrEmpty(Person.known_for_department))
            {
                newFormattedString.Spans.Add(new Span { Text = $" ({Person.known_for_department})", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) });
            }

            return newFormattedString;
        }

        /// <summary>
        /// Order matters: Person is set first because _actorId and the title both read it. A null
        /// initData makes Person null and the next line throws; any other type fails the cast.
        /// Because Init is async void, its caller does not wait for the detail fetch.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            Person = (PersonListResult)initData;
            _actorId = Person.id;
            ActorTitle = GenerateActorTitle();

            // Setting both directions to "d" also drives the rotation setters to 90 and matches
            // the newest-first order the credit loads produce.
            MoviesSortDirection = "d";
            TVSortDirection = "d";

            await GetActorDetailsAsync();
        }

        /// <summary>
        /// Runs each time the view appears, including on return from a pushed movie or TV page, and
        /// marks both keys used by the select commands' SetClicked calls as done, so the next
        /// selection is no longer blocked.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            clickRegulator.ClickDone("SelectMovieCommand");
            clickRegulator.ClickDone("SelectTVCommand");
        }

        /// <summary>
        /// Assigned once, in the constructor.
        /// </summary>
        private ObservableCollection<View> carouselItemsSource;
        public ObservableCollection<View> CarouselItemsSource
        {
            get => carouselItemsSource;
            private set
            {
                if (Equals(CarouselItemsSource, value))
                {
                    return;
                }
                carouselItemsSource = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The collection the view binds. Loading and filtering replace it with a new instance;
        /// SortMovies reorders it in place.
        /// </summary>
        private ObservableCollection<MovieGroup> movieCredits;
        public ObservableCollection<MovieGroup> MovieCredits
        {
            get => movieCredits;
            private set
            {
                if (Equals(MovieCredits, value))
                {
                    return;
                }
                movieCredits = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<TVGroup> tvCredits;
        public ObservableCollection<TVGroup> TVCredits
        {
            get => tvCredits;
            private set
            {
                if (Equals(TVCredits, value))
                {
                    return;
                }
                tvCredits = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Master copy of the movie groups, never filtered. Each filter pass starts from it, and
        /// SortMovies reorders it too, so a later filter shows groups in the direction last chosen.
        /// </summary>
        private List<MovieGroup> _originalMovieCredits;

        /// <summary>
        /// Holds "d" for newest first or "a" for oldest first. Besides notifying, the setter
        /// derives MovieRotation: 270 for "a", and 90 for "d" or any other value.
        /// </summary>
        private string moviesSortDirection;
        public string MoviesSortDirection
        {
            get => moviesSortDirection;
            private set
            {
                if (string.Equals(moviesSortDirection, value, StringComparison.Ordinal))
                {
                    return;
                }

                moviesSortDirection = value;
                RaisePropertyChanged();

                MovieRotation = moviesSortDirection == "a" ? 270 : 90;
            }
        }

        private int movieRotation;
        public int MovieRotation
        {
            get => movieRotation;
            private set
            {
                if (movieRotation == value)
                {
                    return;
                }
                movieRotation = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Master copy of the TV groups, used the same way as the movie master list.
        /// </summary>
        private List<TVGroup> _originalTVCredits;

        private string tvSortDirection;
        public string TVSortDirection
        {
            get => tvSortDirection;
            private set
            {
                if (string.Equals(tvSortDirection, value, StringComparison.Ordinal))
                {
                    return;
                }

                tvSortDirection = value;
                RaisePropertyChanged();

                TVRotation = tvSortDirection == "a" ? 270 : 90;
            }
        }

        private int tvRotation;
        public int TVRotation
        {
            get => tvRotation;
            private set
            {
                if (tvRotation == value)
                {
                    return;
                }
                tvRotation = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Returns true only when the biography fallback ran; a plain successful load returns
        /// false, and both callers ignore the result. A call made while the actor is loaded or
        /// loading returns false at once with no alert.
        /// </summary>
        private async Task<bool> GetActorDetailsAsync()
        {
            bool RetVal = false;
            if (!ActorLoaded && !ActorIsLoading)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    ActorIsLoading = true;

                    try
                    {
                        Actor = await App.TMDBService.GetActorAsync(_actorId);

                        // The fallback is considered only when the service reports a non-English
                        // language.
                        if (!App.TMDBService.UsingEnglish())
                        {
                            // When a non-English request returns an empty biography, the same
                            // actor is fetched again with language ignored, and only the biography
                            // is taken from that result. IgnoreLanguage is a shared service flag;
                            // if the second fetch throws, the catch below resets it.
                            if (string.IsNullOrEmpty(Actor.biography))
                            {
                                App.TMDBService.IgnoreLanguage = true;
                                var englishResult = await App.TMDBService.GetActorAsync(_actorId);
                                App.TMDBService.IgnoreLanguage = false;
                                // Only the biography is copied across; if the second result is
                                // also empty, the biography stays empty.
                                Actor.biography = englishResult.biography;
                                RaisePropertyChanged(nameof(Actor));
                                RetVal = true;
                            }
                        }
                        // Reached only when no exception was thrown, so a failed fetch leaves the
                        // actor unloaded.
                        ActorLoaded = true;
                    }
                    catch (Exception ex)
                    {
                        // The second fetch may have thrown while IgnoreLanguage was still true, so
                        // the flag is cleared before anything else runs.
                        App.TMDBService.IgnoreLanguage = false;
                        // Failures are only surfaced when connectivity has dropped. Either way the
                        // actor is not marked loaded, so a later call can retry.
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await CoreMethods.DisplayAlert("Connection", "Internet connection lost", "Ok");
                        }
                    }

                    // This runs after the try/catch, so a failed fetch still clears the spinner.
                    ActorIsLoading = false;
                }
                else
                {
                    // With no network at the start, only an alert is shown and both flags stay
                    // false.
                    await CoreMethods.DisplayAlert("Connection", "No internet connection", "Ok");
                }
            }
            return RetVal;
        }

        /// <summary>
        /// On success the flow is: fetch, fold crew rows into cast entries, sort by date then
        /// title, group by release year, sort groups newest first, keep a cloned master list, then
        /// publish the groups. Returns true only on that path.
        /// </summary>
        private async Task<bool> GetMovieCreditsAsync()
        {
            bool RetVal = false;
            if (!MovieCreditsLoaded && !MovieCreditsLoading)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    MovieCreditsLoading = true;

                    // Starts as null so that a caught exception falls through to the null check
                    // below instead of the processing steps.
                    ActorMovieCredits movieCreditsResult = null;
                    try
                    {
                        movieCreditsResult = await App.TMDBService.GetActorMovieCreditsAsync(_actorId);
                    }
                    catch (Exception)
                    {
                        // As with the actor fetch, failures are only surfaced when connectivity
                        // has dropped.
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await CoreMethods.DisplayAlert("Connection", "Internet connection lost", "Ok");
                        }
                    }
                    // Without credits nothing is marked loaded, so showing the panel again retries.
                    if (movieCreditsResult == null)
                    {
                        MovieCreditsLoading = false;
                        return RetVal;
                    }

                    // Crew rows are merged by original_title. The first row for a title becomes a
                    // new ActorMovieCast whose character holds the job; later rows append to it,
                    // so jobs "Director" then "Writer" give "Director, Writer". Crew entries are
                    // not merged with cast entries, so a film where the person both acted and
                    // worked on the crew appears twice.
                    List<ActorMovieCast> CrewGrouper = new List<ActorMovieCast>();
                    movieCreditsResult.crew.ForEach(amc =>
                    {
                        var found = CrewGrouper.Where(c => c.original_title == amc.original_title).FirstOrDefault();
                        if (found == null)
                        {
                            var grouper = new ActorMovieCast { character = amc.job };
                            PropertyCopier<ActorMovieCrew, ActorMovieCast>.Copy(amc, grouper);
                            // id is assigned directly after the copy, so the merged entry holds
                            // the crew row's id whatever the copier did with that property.
                            grouper.id = amc.id;
                            CrewGrouper.Add(grouper);
                        }
                        else
                        {
                            found.character = found.character + ", " + amc.job;
                        }
                    });

                    if (CrewGrouper.Count > 0)
                    {
                        movieCreditsResult.cast.AddRange(CrewGrouper);
                    }

                    // LINQ GroupBy keeps element order inside each group, so this date-then-title
                    // order becomes the order of entries within each year group.
                    movieCreditsResult.cast = movieCreditsResult.cast
                        .OrderBy(x => x.date_released)
                        .ThenBy(x => x.title)
                        .ToList();

                    MovieCreditsCount = movieCreditsResult.cast.Count;
                    HasMovieCredits = (movieCreditsResult.cast.Count > 0);

                    // Each distinct release_year string becomes a group; a null or empty key gets
                    // a combined label built from the service's "FutureText" and "UnknownText"
                    // labels instead of a year.
                    List<MovieGroup> groups = movieCreditsResult.cast
                        .GroupBy(c => c.release_year)
                        .Select(grp => new MovieGroup(grp.ToList()) { ReleaseYear = string.IsNullOrEmpty(grp.Key) ? $"{App.TMDBService.GetLabelText("FutureText")}/{App.TMDBService.GetLabelText("UnknownText")}" : grp.Key })
                        .ToList();
                    // Negating the comparison sorts groups in descending string order, for example
                    // "2021" before "2019", matching the "d" direction set in Init.
                    groups.Sort((x, y) => -1 * string.Compare(x.ReleaseYear, y.ReleaseYear));

                    // The master list holds clones, so it uses separate group objects from the
                    // ones bound below.
                    _originalMovieCredits = groups.ConvertAll(mg => mg.Clone());

                    MovieCredits = new ObservableCollection<MovieGroup>(groups);

                    MovieCreditsLoading = false;
                    // Loaded is set only after the collection is published, so a retry guard never
                    // sees Loaded true with no data.
                    MovieCreditsLoaded = true;

                    RetVal = true;
                }
                else
                {
                    await CoreMethods.DisplayAlert("Connection", "No internet connection", "Ok");
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Same flow as the movie credits, but crew rows merge by show name, entries sort by
        /// first_air_date then name, and groups are keyed by first_air_year.
        /// </summary>
        private async Task<bool> GetTVCreditsAsync()
        {
            bool RetVal = false;
            if (!TVCreditsLoaded && !TVCreditsLoading)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    TVCreditsLoading = true;

                    ActorTVCredits tvCreditsResult = null;
                    try
                    {
                        tvCreditsResult = await App.TMDBService.GetActorTVCreditsAsync(_actorId);
                    }
                    catch (Exception)
                    {
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await CoreMethods.DisplayAlert("Connection", "Internet connection lost", "Ok");
                        }
                    }
                    // A missing result leaves Loaded false, so running the command again retries
                    // the fetch.
                    if (tvCreditsResult == null)
                    {
                        TVCreditsLoading = false;
                        return RetVal;
                    }

                    List<ActorTVCast> CrewGrouper = new List<ActorTVCast>();
                    tvCreditsResult.crew.ForEach(atvc =>
                    {
                        var found = CrewGrouper.Where(c => c.name == atvc.name).FirstOrDefault();
                        if (found == null)
                        {
                            var grouper = new ActorTVCast { character = atvc.job };
                            PropertyCopier<ActorTVCrew, ActorTVCast>.Copy(atvc, grouper);
                            grouper.id = atvc.id;
                            CrewGrouper.Add(grouper);
                        }
                        else
                        {
                            found.character = found.character + ", " + atvc.job;
                        }
                    });

                    if (CrewGrouper.Count > 0)
                    {
                        tvCreditsResult.cast.AddRange(CrewGrouper);
                    }

                    tvCreditsResult.cast = tvCreditsResult.cast
                        .OrderBy(x => x.first_air_date)
                        .ThenBy(x => x.name)
                        .ToList();

                    TVCreditsCount = tvCreditsResult.cast.Count;
                    HasTVCredits = (tvCreditsResult.cast.Count > 0);

                    List<TVGroup> groups = tvCreditsResult.cast
                        .GroupBy(c => c.first_air_year)
                        .Select(grp => new TVGroup(grp.ToList()) { FirstAirYear = string.IsNullOrEmpty(grp.Key) ? $"{App.TMDBService.GetLabelText("FutureText")}/{App.TMDBService.GetLabelText("UnknownText")}" : grp.Key })
                        .ToList();
                    groups.Sort((x, y) => -1 * string.Compare(x.FirstAirYear, y.FirstAirYear));

                    _originalTVCredits = groups.ConvertAll(mg => mg.Clone());

                    // Unlike the movie path, the bound collection is built from the cloned master
                    // list itself, so displayed groups and master groups are the same objects
                    // here.
                    TVCredits = new ObservableCollection<TVGroup>(_originalTVCredits);

                    TVCreditsLoading = false;
                    TVCreditsLoaded = true;

                    RetVal = true;
                }
                else
                {
                    await CoreMethods.DisplayAlert("Connection", "No internet connection", "Ok");
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Copies matching properties of the credit into a MovieListResult, the input the movie
        /// page models take; a missing id becomes 0. Tablets get the carousel page model, other
        /// idioms the tabbed one. Always returns true.
        /// </summary>
        private async Task<bool> SelectMovieAsync(ActorMovieCast ActorMovieCast)
        {
            MovieListResult pm = new MovieListResult();
            PropertyCopier<ActorMovieCast, MovieListResult>.Copy(ActorMovieCast, pm);
            pm.id = ActorMovieCast.id ?? 0;

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                await CoreMethods.PushPageModel<MovieCarouselTabletViewModel>(pm);
            }
            else
            {
                await CoreMethods.PushPageModel<MovieTabbedViewModel>(pm);
            }
            return true;
        }

        /// <summary>
        /// TV counterpart of SelectMovieAsync: builds a TVListResult with a missing id becoming 0,
        /// and picks the carousel or tabbed TV page by idiom.
        /// </summary>
        private async Task<bool> SelectTVAsync(ActorTVCast ActorTVCast)
        {
            TVListResult ptm = new TVListResult();
            PropertyCopier<ActorTVCast, TVListResult>.Copy(ActorTVCast, ptm);
            ptm.id = ActorTVCast.id ?? 0;

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                await CoreMethods.PushPageModel<TVCarouselTabletViewModel>(ptm);
            }
            else
            {
                await CoreMethods.PushPageModel<TVTabbedViewModel>(ptm);
            }
            return true;
        }

        /// <summary>
        /// Toggles the direction: when it is "d", both the bound collection and the master list are
        /// put in ascending year order and the direction becomes "a"; otherwise both go descending
        /// and it becomes "d". The CreditsSorted message goes out only after the reorder and the
        /// direction change.
        /// </summary>
        private void SortMovies()
        {
            if (MoviesSortDirection == "d")
            {
                MovieCredits.Sort(mg => mg.ReleaseYear);

                // The master list must follow the same order as the bound collection, or the next
                // filter pass would rebuild the view in the old order.
                _originalMovieCredits.Sort((x, y) => string.Compare(x.ReleaseYear, y.ReleaseYear));

                MoviesSortDirection = "a";
            }
            else
            {
                MovieCredits.SortDescending(mg => mg.ReleaseYear);

                _originalMovieCredits.Sort((x, y) => -1 * string.Compare(x.ReleaseYear, y.ReleaseYear));

                MoviesSortDirection = "d";
            }

            MessagingCenter.Send(this, Events.CreditsSorted);
        }

        /// <summary>
        /// TV counterpart of SortMovies, toggling TVSortDirection and reordering by FirstAirYear.
        /// </summary>
        private void SortTV()
        {
            if (TVSortDirection == "d")
            {
                TVCredits.Sort(mg => mg.FirstAirYear);

                _originalTVCredits.Sort((x, y) => string.Compare(x.FirstAirYear, y.FirstAirYear));

                TVSortDirection = "a";
            }
            else
            {
                TVCredits.SortDescending(mg => mg.FirstAirYear);

                _originalTVCredits.Sort((x, y) => -1 * string.Compare(x.FirstAirYear, y.FirstAirYear));

                TVSortDirection = "d";
            }

            MessagingCenter.Send(this, Events.CreditsSorted);
        }

        /// <summary>
        /// Shared by both filters, so a new movie filter also cancels a TV filter still in flight,
        /// and the reverse.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Cancels the previous pass, then works on a thread-pool task. The bound collection is
        /// first reset to the full master list; with non-empty search text, a group survives whole
        /// when its year label contains the text, and otherwise keeps only entries whose title or
        /// character contains it. Cancellation ends quietly; other exceptions are reported to App
        /// Center Crashes.
        /// </summary>
        public async Task FilterMovieCredits(string SearchText)
        {
            try
            {
                if (_cts != null)
                {
                    _cts.Cancel();
                }

                _cts = new System.Threading.CancellationTokenSource();
                var capturedToken = _cts.Token;

                await Task.Run(() =>
                {
                    // Resetting first means an empty search restores every group; for empty text
                    // this is the only step.
                    MovieCredits = new ObservableCollection<MovieGroup>(_originalMovieCredits);

                    capturedToken.ThrowIfCancellationRequested();

                    if (!string.IsNullOrEmpty(SearchText))
                    {
                        // Entries are removed from the groups returned by Clone, not from the
                        // master list's own group objects.
                        List<MovieGroup> clonedCredits = _originalMovieCredits.ConvertAll(mg => mg.Clone());

                        capturedToken.ThrowIfCancellationRequested();

                        List<MovieGroup> filteredCredits = clonedCredits
                            .Where(mg =>
                            {
                                // The year-label test uses the raw text with string.Contains,
                                // which is case-sensitive; titles and characters below are lowered
                                // on both sides first.
                                if (mg.ReleaseYear.Contains(SearchText))
                                {
                                    return true;
                                }
                                else
                                {
                                    // The loop walks backwards so RemoveAt never shifts an entry
                                    // that has not yet been checked.
                                    for (int i = mg.YearMovies.Count - 1; i >= 0; i--)
                                    {
                                        if (!mg.YearMovies[i].title.SafeToLower().Contains(SearchText.SafeToLower()) &&
                                            !mg.YearMovies[i].character.SafeToLower().Contains(SearchText.SafeToLower()))
                                        {
                                            mg.YearMovies.RemoveAt(i);
                                        }

                                        // Checked once per entry, so a newer search stops a long
                                        // scan part way through a group.
                                        capturedToken.ThrowIfCancellationRequested();
                                    }
                                    return mg.YearMovies.Any();
                                }
                            }).ToList();

                        capturedToken.ThrowIfCancellationRequested();

                        MovieCredits = new ObservableCollection<MovieGroup>(filteredCredits);
                    }
                }, capturedToken);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Same steps as FilterMovieCredits over TV groups, matching the text against FirstAirYear,
        /// then each show's name or character.
        /// </summary>
        public async Task FilterTVCredits(string SearchText)
        {
            try
            {
                if (_cts != null)
                {
                    _cts.Cancel();
                }

                _cts = new System.Threading.CancellationTokenSource();
                var capturedToken = _cts.Token;

                await Task.Run(() =>
                {
                    TVCredits = new ObservableCollection<TVGroup>(_originalTVCredits);

                    if (!string.IsNullOrEmpty(SearchText))
                    {
                        List<TVGroup> clonedCredits = _originalTVCredits.ConvertAll(mg => mg.Clone());

                        capturedToken.ThrowIfCancellationRequested();

                        List<TVGroup> filteredCredits = clonedCredits
                            .Where(tvg =>
                            {
                                if (tvg.FirstAirYear.Contains(SearchText))
                                {
                                    return true;
                                }
                                else
                                {
                                    for (int i = tvg.YearTV.Count - 1; i >= 0; i--)
                                    {
                                        if (!tvg.YearTV[i].name.SafeToLower().Contains(SearchText.SafeToLower()) &&
                                            !tvg.YearTV[i].character.SafeToLower().Contains(SearchText.SafeToLower()))
                                        {
                                            tvg.YearTV.RemoveAt(i);
                                        }

                                        capturedToken.ThrowIfCancellationRequested();
                                    }
                                    return tvg.YearTV.Any();
                                }
                            }).ToList();

                        capturedToken.ThrowIfCancellationRequested();

                        TVCredits = new ObservableCollection<TVGroup>(filteredCredits);
                    }
                }, capturedToken);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Blocks the calling thread with two empty loops of 999,999,999 iterations each and checks
        /// the token only after each loop, so a cancellation is noticed no sooner than the end of
        /// the first loop.
        /// </summary>
        public void ALongTask(CancellationToken ct)
        {
            for (int i = 1; i < 1000000000; i++) { }

            ct.ThrowIfCancellationRequested();

            for (int i = 1; i < 1000000000; i++) { }

            ct.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Each access creates a new Command; repeated runs are stopped by the Loading/Loaded
        /// guards inside the fetch methods, not by the command.
        /// </summary>
        public Command GetActorDetailsCommand
        {
            get => new Command(async () => await GetActorDetailsAsync());
        }

        public Command GetMovieCreditsCommand
        {
            get => new Command(async () => await GetMovieCreditsAsync());
        }

        public Command GetTVCreditsCommand
        {
            get => new Command(async () => await GetTVCreditsAsync());
        }

        private ActorMovieCast selectedMovie;
        /// <summary>
        /// Setting a non-null credit runs SelectMovieCommand. That command sets this property back
        /// to null, which re-enters the setter; null differs from the stored credit, so it notifies
        /// but skips the command.
        /// </summary>
        public ActorMovieCast SelectedMovie
        {
            get => selectedMovie;
            set
            {
                if (Equals(selectedMovie, value))
                {
                    return;
                }
                selectedMovie = value;
                RaisePropertyChanged();

                if (SelectedMovie != null)
                {
                    SelectMovieCommand.Execute(SelectedMovie);
                }
            }
        }

        /// <summary>
        /// When SetClicked reports true the tap is dropped; the key is released again in
        /// ViewIsAppearing. The selection is cleared before navigating because the setter ignores
        /// equal values, so tapping the same credit again would otherwise do nothing.
        /// </summary>
        public Command SelectMovieCommand
        {
            get => new Command<ActorMovieCast>(async (amc) =>
            {
                if (clickRegulator.SetClicked("SelectMovieCommand"))
                {
                    return;
                }

                SelectedMovie = null;
                RaisePropertyChanged(nameof(SelectedMovie));

                await SelectMovieAsync(amc);
            });
        }

        /// <summary>
        /// Same select-then-clear cycle as SelectedMovie, driving SelectTVCommand.
        /// </summary>
        private ActorTVCast selectedTV;
        public ActorTVCast SelectedTV
        {
            get => selectedTV;
            set
            {
                if (Equals(selectedTV, value))
                {
                    return;
                }
                selectedTV = value;
                RaisePropertyChanged();

                if (SelectedTV != null)
                {
                    SelectTVCommand.Execute(SelectedTV);
                }
            }
        }

        public Command SelectTVCommand
        {
            get => new Command<ActorTVCast>(async (atc) =>
            {
                if (clickRegulator.SetClicked("SelectTVCommand"))
                {
                    return;
                }

                SelectedTV = null;
                RaisePropertyChanged(nameof(SelectedTV));

                await SelectTVAsync(atc);
            });
        }

        /// <summary>
        /// Runs on the main thread: shows a loading dialog, yields for 100 ms, then sorts
        /// synchronously and updates the button text. The finally block hides the dialog even if
        /// the sort throws.
        /// </summary>
        public Command SortMoviesCommand
        {
            get => new Command(() => MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    Acr.UserDialogs.UserDialogs.Instance.ShowLoading("sorting...");
                    await Task.Delay(100);
                    SortMovies();
                    // Called after SortMovies so the text reflects the direction just set; it has
                    // no value until the first sort, since Init does not set it.
                    SetMovieSortButtonText();
                }
                finally
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                }
            })
);
        }

        public Command SortTVCommand
        {
            get => new Command(() => MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    Acr.UserDialogs.UserDialogs.Instance.ShowLoading("sorting...");
                    await Task.Delay(100);
                    SortTV();
                    SetTVSortButtonText();
                }
                finally
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                }
            })
);
        }

        string movieSortButtonText;
        public string MovieSortButtonText
        {
            get => movieSortButtonText;
            private set
            {
                if (string.Equals(movieSortButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }

                movieSortButtonText = value;
                RaisePropertyChanged();
            }
        }

        string tvSortButtonText;
        public string TVSortButtonText
        {
            get => tvSortButtonText;
            private set
            {
                if (string.Equals(tvSortButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }

                tvSortButtonText = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Builds the service's "YearText" label followed by one arrow character, picked by the
        /// current direction: 0x2191 for "d" and 0x2193 for anything else.
        /// </summary>
        private void SetMovieSortButtonText()
        {
            if (MoviesSortDirection == "d")
            {
                MovieSortButtonText = $"{App.TMDBService.GetLabelText("YearText")}{(char)0x2191}";
            }
            else
            {
                MovieSortButtonText = $"{App.TMDBService.GetLabelText("YearText")}{(char)0x2193}";
            }
        }

        private void SetTVSortButtonText()
        {
            if (TVSortDirection == "d")
            {
                TVSortButtonText = $"{App.TMDBService.GetLabelText("YearText")}{(char)0x2191}";
            }
            else
            {
                TVSortButtonText = $"{App.TMDBService.GetLabelText("YearText")}{(char)0x2193}";
            }
        }

        /// <summary>
        /// The parameter is read as TextChangedEventArgs; a null new text becomes an empty string,
        /// which restores the full movie list.
        /// </summary>
        public Command FilterMovieCreditsCommand
        {
            get => new Command(async (o) => await FilterMovieCredits((o as TextChangedEventArgs).NewTextValue ?? string.Empty));
        }

        /// <summary>
        /// Same as the movie filter command, passing the new text to FilterTVCredits.
        /// </summary>
        public Command FilterTVCreditsCommand
        {
            get => new Command(async (o) => await FilterTVCredits((o as TextChangedEventArgs).NewTextValue ?? string.Empty));
        }
    }
}
