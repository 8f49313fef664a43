/*
 * Backs a movie detail screen. Init takes the chosen list entry, builds two styled titles, then
 * loads the full movie record once: the overview (with a fallback), the streaming providers for
 * the user's region and the regional release dates. Credits, reviews and similar titles are loaded
 * only when SelectedIndex moves to their tab. Each loader checks its own loaded and loading flags,
 * so a repeated trigger does nothing while a load runs or after one succeeds. Picking a cast
 * member or a similar movie pushes a page model chosen by device idiom, and the click regulator's
 * marks are cleared in ViewIsAppearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using ScreenSearch.Models;
using Acr.UserDialogs;
using FFImageLoading.Svg.Forms;
using Xamarin.Essentials;
using ScreenSearch.Helpers;
using Newtonsoft.Json;

namespace ScreenSearch.ViewModels
{
    /// <summary>
    /// The generic argument is the list-entry type that Init receives as its navigation data and
    /// that SelectMovieCommand passes on.
    /// </summary>
    public class MovieViewModel : MovieTVViewModel<MovieListResult>
    {
        /// <summary>
        /// Starts at 0, so the tab at index 0 triggers no load here; the details for it are loaded
        /// by Init.
        /// </summary>
        private int selectedIndex = 0;
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (selectedIndex == value)
                    return;

                selectedIndex = value;
                RaisePropertyChanged(nameof(SelectedIndex));

                // Moving to index 1 loads credits, 3 loads reviews and 4 loads similar titles; any
                // other index only raises the change notification. Each load runs on first
                // selection, and later selections are turned away by that loader's own flags.
                if (selectedIndex == 1)
                {
                    GetMovieCreditsCommand.Execute(null);
                }
                else if (selectedIndex == 3)
                {
                    GetReviewsCommand.Execute(null);
                }
                else if (selectedIndex == 4)
                {
                    GetSimilarCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Set once in Init from the list entry's id and passed to every movie, credits, reviews
        /// and similar request.
        /// </summary>
        private long _movieId;

        private MoviePlus movie;
        public MoviePlus Movie
        {
            get => movie;
            private set
            {
                if (object.Equals(movie, value))
                    return;

                movie = value;
                RaisePropertyChanged(nameof(Movie));
            }
        }

        private FormattedString movieTitle;
        public FormattedString MovieTitle
        {
            get => movieTitle;
            private set
            {
                if (object.Equals(movieTitle, value))
                    return;

                movieTitle = value;
                RaisePropertyChanged(nameof(MovieTitle));
            }
        }

        private FormattedString movieTitleMain;
        public FormattedString MovieTitleMain
        {
            get => movieTitleMain;
            private set
            {
                if (object.Equals(movieTitleMain, value))
                    return;

                movieTitleMain = value;
                RaisePropertyChanged(nameof(MovieTitleMain));
            }
        }

        private MovieListResult movieListResult;
        public MovieListResult MovieListResult
        {
            get => movieListResult;
            private set
            {
                if (object.Equals(movieListResult, value))
                    return;

                movieListResult = value;
                RaisePropertyChanged(nameof(MovieListResult));
            }
        }

        /// <summary>
        /// Paired with MovieLoaded, this lets GetMovieDetailsAsync turn away a call made while a
        /// fetch is still running.
        /// </summary>
        private bool movieIsLoading = false;
        public bool MovieIsLoading
        {
            get => movieIsLoading;
            private set
            {
                if (movieIsLoading == value)
                    return;

                movieIsLoading = value;
                RaisePropertyChanged(nameof(MovieIsLoading));
            }
        }

        private bool movieLoaded = false;
        public bool MovieLoaded
        {
            get => movieLoaded;
            private set
            {
                if (movieLoaded == value)
                    return;

                movieLoaded = value;
                RaisePropertyChanged(nameof(MovieLoaded));
            }
        }

        /// <summary>
        /// Both values are read from the service on each get, and no change notification is raised
        /// for them, so a bound label keeps what it read first.
        /// </summary>
        public string YourRegion { get => App.TMDBService.Region; }
        public string YourRegionReleases { get => App.TMDBService.Region + " " + App.TMDBService.GetLabelText(nameof(AppResources.ReleasesText)); }

        /// <summary>
        /// Holds one line per regional release, built in GetMovieDetailsAsync from ReleaseDates.
        /// </summary>
        private string releaseDatesText;
        public string ReleaseDatesText
        {
            get => releaseDatesText;
            private set
            {
                if (string.Equals(releaseDatesText, value, StringComparison.Ordinal))
                    return;

                releaseDatesText = value;
                RaisePropertyChanged(nameof(ReleaseDatesText));
            }
        }

        private MovieListResult selectedSimilar;
        public MovieListResult SelectedSimilar
        {
            get => selectedSimilar;
            set
            {
                if (object.Equals(selectedSimilar, value))
                    return;

                selectedSimilar = value;
                RaisePropertyChanged(nameof(SelectedSimilar));
                // Only a non-null pick navigates. SelectMovieCommand sets this back to null, which
                // runs the setter again with null and so triggers no second navigation.
                if (value != null)
                {
                    SelectMovieCommand.Execute(value);
                }
            }
        }

        public MovieViewModel() : base()
        {
            // On a tablet the carousel gets four views, each padded 50 left and right, 5 top and
            // 30 bottom; on a phone it starts empty.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                CarouselItemsSource = new ObservableCollection<View>
                {
                    new MovieDetailsViewTablet() { Padding = new Thickness(50, 5, 50, 30) },
                    new MovieCastView() { Padding = new Thickness(50, 5, 50, 30) },
                    new ReviewsView() { Padding = new Thickness(50, 5, 50, 30) },
                    new MovieSimilarView() { Padding = new Thickness(50, 5, 50, 30) },
                };
            }
            else
            {
                CarouselItemsSource = new ObservableCollection<View>();
            }
        }

        /// <summary>
        /// Builds the white title used over imagery. For title "Alien" and release_year "1979" it
        /// yields a bold large "Alien" span and a medium " (1979)" span; an empty or null year
        /// leaves only the title span.
        /// </summary>
        private FormattedString GenerateMovieTitle()
        {
            FormattedString formatted = new FormattedString();

            formatted.Spans.Add(new Span { Text = MovieListResult.title, TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)), FontAttributes = FontAttributes.Bold });
            if (!string.IsNullOrEmpty(MovieListResult.release_year))
            {
                formatted.Spans.Add(new Span { Text = $" ({MovieListResult.release_year})", TextColor = Color.White, FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) });
            }

            return formatted;
        }

        /// <summary>
        /// Same spans as GenerateMovieTitle but in the label's default colour, with the year in the
        /// small size instead of medium.
        /// </summary>
        private FormattedString GenerateMovieTitleMain()
        {
            FormattedString formatted = new FormattedString();

            formatted.Spans.Add(new Span { Text = MovieListResult.title, FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)), FontAttributes = FontAttributes.Bold });
            if (!string.IsNullOrEmpty(MovieListResult.release_year))
            {
                formatted.Spans.Add(new Span { Text = $" ({MovieListResult.release_year})", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            }

            return formatted;
        }

        /// <summary>
        /// Order matters: the id and titles are set from the list entry before Reset. The details
        /// fetch is awaited before the paged callers exist, so pacSimilar and pacReviews are only
        /// created once that fetch has finished or failed.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            // The cast yields null for any other type, and data.id would then throw, so initData
            // must be a MovieListResult.
            var data = initData as MovieListResult;
            _movieId = data.id;
            MovieListResult = data;
            MovieTitle = GenerateMovieTitle();
            MovieTitleMain = GenerateMovieTitleMain();

            // Runs after the titles are set and before any fetch.
            Reset();

            await GetMovieDetailsAsync();

            // Each caller is given the movie id, the collection it fills and the service method
            // that fetches one page.
            pacSimilar = new PagedAPICaller<MovieListResult>(_movieId, Similar, App.TMDBService.GetMovieSimilarAsync);
            pacReviews = new PagedAPICaller<ReviewResult>(_movieId, Reviews, App.TMDBService.GetMovieReviewsAsync);

            // On a phone any orientation change pops the stack back to the root page; on a tablet
            // the message is ignored.
            MessagingCenter.Subscribe<Application, DisplayInfo>(this, Events.OrientationChanged, async (s, a) =>
            {
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    await CoreMethods.PopToRoot(true);
                }
            });
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Clears the marks set by SelectActorCommand and SelectMovieCommand, so both commands
            // act again when this page shows after returning from a pushed page.
            clickRegulator.ClickDone(nameof(SelectActorCommand));
            clickRegulator.ClickDone(nameof(SelectMovieCommand));
        }

        private ObservableCollection<Country> releaseDates;
        public ObservableCollection<Country> ReleaseDates
        {
            get => releaseDates;
            private set
            {
                if (object.Equals(ReleaseDates, value))
                    return;

                releaseDates = value;
                RaisePropertyChanged(nameof(ReleaseDates));
            }
        }

        /// <summary>
        /// Starts non-null because both credit tasks lock on this collection, and lock throws
        /// ArgumentNullException on null.
        /// </summary>
        private ObservableCollection<CrewGroup> cast = new ObservableCollection<CrewGroup>();
        public ObservableCollection<CrewGroup> Cast
        {
            get => cast;
            set
            {
                if (object.Equals(Cast, value))
                    return;

                cast = value;

                RaisePropertyChanged(nameof(Cast));
            }
        }

        /// <summary>
        /// The director, actor and crew collections expose each credit group on its own, while Cast
        /// holds the same people as labelled groups.
        /// </summary>
        private ObservableCollection<MovieCast> castDirectors;
        public ObservableCollection<MovieCast> CastDirectors
        {
            get => castDirectors;
            private set
            {
                if (object.Equals(CastDirectors, value))
                    return;

                castDirectors = value;
                RaisePropertyChanged(nameof(CastDirectors));
            }
        }

        private ObservableCollection<MovieCast> castActors;
        public ObservableCollection<MovieCast> CastActors
        {
            get => castActors;
            private set
            {
                if (object.Equals(CastActors, value))
                    return;

                castActors = value;
                RaisePropertyChanged(nameof(CastActors));
            }
        }

        private ObservableCollection<MovieCast> castCrew;
        public ObservableCollection<MovieCast> CastCrew
        {
            get => castCrew;
            private set
            {
                if (object.Equals(CastCrew, value))
                    return;

                castCrew = value;
                RaisePropertyChanged(nameof(CastCrew));
            }
        }

        private string directorsText;
        public string DirectorsText
        {
            get => directorsText;
            set
            {
                if (string.Equals(directorsText, value, StringComparison.Ordinal))
                    return;

                directorsText = value;
                RaisePropertyChanged(nameof(DirectorsText));
            }
        }

        private string actorsText;
        public string ActorsText
        {
            get => actorsText;
            set
            {
                if (string.Equals(actorsText, value, StringComparison.Ordinal))
                    return;

                actorsText = value;
                RaisePropertyChanged(nameof(ActorsText));
            }
        }

        private string crewText;
        public string CrewText
        {
            get => crewText;
            set
            {
                if (string.Equals(crewText, value, StringComparison.Ordinal))
                    return;

                crewText = value;
                RaisePropertyChanged(nameof(CrewText));
            }
        }

        /// <summary>
        /// The show flags start false and are only raised by GetMovieCreditsAsync when a group has
        /// members.
        /// </summary>
        private bool showDirectors = false;
        public bool ShowDirectors
        {
            get => showDirectors;
            private set
            {
                if (showDirectors == value)
                    return;

                showDirectors = value;
                RaisePropertyChanged(nameof(ShowDirectors));
            }
        }

        private bool showActors = false;
        public bool ShowActors
        {
            get => showActors;
            private set
            {
                if (showActors == value)
                    return;

                showActors = value;
                RaisePropertyChanged(nameof(ShowActors));
            }
        }

        private bool showCrew = false;
        public bool ShowCrew
        {
            get => showCrew;
            private set
            {
                if (showCrew == value)
                    return;

                showCrew = value;
                RaisePropertyChanged(nameof(ShowCrew));
            }
        }

        /// <summary>
        /// Fetches the full movie once per view model. It is entered from Init and from
        /// GetMovieDetailsCommand, and returns at once if loaded or already loading.
        /// </summary>
        private async Task GetMovieDetailsAsync()
        {
            if (!MovieLoaded && !MovieIsLoading)
            {
                // Connectivity is checked before the loading flag is set, so when there is no
                // network only the alert is shown and the flags stay unchanged.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    MovieIsLoading = true;

                    try
                    {
                        // Any throw from this request, from the fallback or from the release
                        // parsing lands in the catch, leaving MovieLoaded false.
                        Movie = await App.TMDBService.GetMoviePlusAsync(_movieId);

                        // When a non-English language returns no overview, the movie is fetched again
                        // with the language ignored and only its overview is copied over; the flag is
                        // reset right after, or in the catch below, so later calls use the language
                        // again.
                        if (!App.TMDBService.UsingEnglish() && string.IsNullOrEmpty(Movie.overview))
                        {
                            App.TMDBService.IgnoreLanguage = true;
                            var m = await App.TMDBService.GetMovieAsync(_movieId);
                            App.TMDBService.IgnoreLanguage = false;
                            Movie.overview = m.overview;
                            RaisePropertyChanged(nameof(Movie));
                        }

                        // Streaming
                        if (Movie.watchproviders != null)
                        {
                            // The results object has one property per country code, read by
                            // reflection under the current region name; with region "GB" the
                            // property GB is read. A missing property gives null, and a value that
                            // is not a StreamingCountry skips the block.
                            if (Movie.watchproviders.results.GetType().GetProperty(App.TMDBService.Region)?.GetValue(Movie.watchproviders.results, null) is StreamingCountry sc)
                            {
                                // Each present list is sorted by display_priority ascending; a
                                // null list leaves that collection as it was.
                                if (sc.flatrate != null)
                                    JustWatchStream = new ObservableCollection<StreamProvider>(sc.flatrate.OrderBy(x => x.display_priority));
                                if (sc.rent != null)
                                    JustWatchRent = new ObservableCollection<StreamProvider>(sc.rent.OrderBy(x => x.display_priority));
                                if (sc.buy != null)
                                    JustWatchBuy = new ObservableCollection<StreamProvider>(sc.buy.OrderBy(x => x.display_priority));
                            }
                        }

                        // Keeps only countries whose code exactly matches the region, using
                        // case-sensitive ordinal string equality.
                        var releaseDatesList = Movie.releases.countries.Where(c => c.iso_3166_1 == App.TMDBService.Region).ToList();
                        ReleaseDates = new ObservableCollection<Country>(releaseDatesList);
                        // Each release becomes one line. With release_date "2020-03-05",
                        // certification "PG" and a dd/MM/yyyy culture, the line is "05/03/2020
                        // cert: PG". An unparseable date drops the date part, a blank
                        // certification drops the cert part, and a release with neither gives an
                        // empty line.
                        ReleaseDatesText = string.Join(Environment.NewLine, ReleaseDates.Select(rd => (DateTime.TryParse(rd.release_date, out var date) ? date.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) + " " : string.Empty) + (string.IsNullOrWhiteSpace(rd.certification) ? string.Empty : $"cert: {rd.certification}")));

                        // Set only after every step above succeeds.
                        MovieLoaded = true;
                    }
                    catch (Exception)
                    {
                        // A failed load is not marked loaded, so a later call can retry; the
                        // error is surfaced only when connectivity has dropped.
                        App.TMDBService.IgnoreLanguage = false;
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await CoreMethods.DisplayAlert("Connection", "Internet connection lost", "Ok");
                        }
                    }

                    // Cleared on both the success and the failure path, so a later call is not
                    // turned away.
                    MovieIsLoading = false;
                }
                else
                {
                    // This alert is for no network at entry, while the one in the catch is for a
                    // network lost during the fetch.
                    await CoreMethods.DisplayAlert("Connection", "No internet connection", "Ok");
                }
            }
        }

        /// <summary>
        /// Loads credits once, when SelectedIndex reaches 1 or GetMovieCreditsCommand runs, guarded
        /// by the same loaded and loading flags as the details.
        /// </summary>
        private async Task GetMovieCreditsAsync()
        {
            if (!CreditsLoaded && !CreditsIsLoading)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    UserDialogs.Instance.ShowLoading();

                    CreditsIsLoading = true;

                    try
                    {
                        var credits = await App.TMDBService.GetMovieCreditsAsync(_movieId);

                        // Only the cast count decides HasCredits, so when the cast is empty the
                        // crew and directors are not looked at.
                        HasCredits = credits.cast.Count > 0;
                        if (HasCredits)
                        {
                            // Cast members without an id have it looked up through their
                            // credit_id, all at once. SelectActorCommand reads id.Value, so each
                            // entry needs an id before it is shown.
                            await Task.WhenAll(credits.cast.Where(c => !c.id.HasValue).Select(async mc =>
                            {
                                var cred = await App.TMDBService.GetCreditAsync(mc.credit_id);
                                mc.id = cred.person.id;
                            }));

                            // Directors and actors are built on two background tasks at once; both add
                            // to Cast under a lock, so the order of the director and cast groups
                            // within Cast depends on which task finishes first.
                            await Task.WhenAll(new List<Task> { Task.Run(() =>
                                {
                                    // Matches "director" case-insensitively via SafeToLower, so
                                    // "Director" and "DIRECTOR" both count.
                                    List<MovieCrew> directors = credits.crew.Where(c => c.job.SafeToLower() == "director").ToList();
                                    List<MovieCast> directorsAsCast = new List<MovieCast>();

                                    directors.ForEach(d =>
                                    {
                                        // Each crew member becomes a MovieCast showing the job as
                                        // its character. Its properties are copied over, and the
                                        // id is then set from the crew entry.
                                        MovieCast mc = new MovieCast { character = d.job };
                                        PropertyCopier<MovieCrew, MovieCast>.Copy(d, mc);
                                        mc.id = d.id;
                                        directorsAsCast.Add(mc);
                                    });

                                    if (directorsAsCast.Count > 0)
                                    {
                                        lock (Cast)
                                        {
                                            // The group label is singular for one director and
                                            // plural for more.
                                            Cast.Add(new CrewGroup(directorsAsCast) { Group = directorsAsCast.Count == 1 ? App.TMDBService.GetLabelText(nameof(AppResources.DirectorText)) : App.TMDBService.GetLabelText(nameof(AppResources.DirectorsText)) });
                                        }
                                        ShowDirectors = true;
                                        // The same count rule picks DirectorsText; with zero
                                        // directors this block is skipped and ShowDirectors stays
                                        // false.
                                        if (directorsAsCast.Count == 1)
                                        {
                                            DirectorsText = App.TMDBService.GetLabelText(nameof(AppResources.DirectorText));
                                        }
                                        else if (directorsAsCast.Count > 1)
                                        {
                                            DirectorsText = App.TMDBService.GetLabelText(nameof(AppResources.DirectorsText));
                                        }

                                        CastDirectors = new ObservableCollection<MovieCast>(directorsAsCast);
                                    }
                                    Console.WriteLine(DateTime.Now.ToString());
                                }),
                                Task.Run(() =>
                                {
                                    lock (Cast)
                                    {
                                        // The actor group wraps the same credits.cast list whose
                                        // ids were filled in above.
                                        Cast.Add(new CrewGroup(credits.cast) { Group = App.TMDBService.GetLabelText(nameof(AppResources.CastText)) });
                                    }
                                    ActorsText = App.TMDBService.GetLabelText(nameof(AppResources.CastText));
                                    CastActors = new ObservableCollection<MovieCast>(credits.cast);
                                    // The cast count is already above zero on this path, so this
                                    // sets ShowActors to true.
                                    ShowActors = credits.cast.Count > 0;
                                    Console.WriteLine(DateTime.Now.ToString());
                                }) });
                        }
                        else
                        {
                            // The empty-cast path shows a red toast at the top with white text; it
                            // still reaches CreditsLoaded below.
                            UserDialogs.Instance.Toast(new ToastConfig(App.TMDBService.GetLabelText(nameof(AppResources.NoDataText))) { Position = ToastPosition.Top, BackgroundColor = System.Drawing.Color.Red, MessageTextColor = System.Drawing.Color.White });
                        }

                        // Reached on both the data and the empty-cast paths, so an empty result is
                        // not fetched again.
                        CreditsLoaded = true;
                    }
                    catch (Exception)
                    {
                        // As with the details, a failed load is not marked loaded.
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await CoreMethods.DisplayAlert("Connection", "Internet connection lost", "Ok");
                        }
                    }

                    // The loading overlay is hidden on the data, no-data and failure paths.
                    UserDialogs.Instance.HideLoading();
                    CreditsIsLoading = false;
                }
                else
                {
                    await CoreMethods.DisplayAlert("Connection", "No internet connection", "Ok");
                }
            }
        }

        /// <summary>
        /// Tablets open the actor carousel for tablets, phones open the other one; both receive the
        /// person as init data.
        /// </summary>
        private async Task SelectActorAsync(PersonListResult person)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                await CoreMethods.PushPageModel<ActorCarouselTabletViewModel>(person, false, true);
            }
            else
            {
                await CoreMethods.PushPageModel<ActorCarouselViewModel>(person, false, true);
            }
        }

        /// <summary>
        /// Tablets open the movie carousel for tablets, phones the tabbed movie page, each with the
        /// list entry as init data.
        /// </summary>
        private async Task SelectMovieAsync(MovieListResult mlr)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                await CoreMethods.PushPageModel<MovieCarouselTabletViewModel>(mlr, false, true);
            }
            else
            {
                await CoreMethods.PushPageModel<MovieTabbedViewModel>(mlr, false, true);
            }
        }

        /// <summary>
        /// A new Command is built on each read of these properties; each only awaits its loader,
        /// which applies its own guards.
        /// </summary>
        public Command GetMovieDetailsCommand => new Command(async () => await GetMovieDetailsAsync());
        public Command GetMovieCreditsCommand => new Command(async () => await GetMovieCreditsAsync());

        private MovieCast selectedActor;
        public MovieCast SelectedActor
        {
            get => selectedActor;
            set
            {
                if (object.Equals(selectedActor, value))
                    return;

                selectedActor = value;
                RaisePropertyChanged(nameof(SelectedActor));
            }
        }

        /// <summary>
        /// When SetClicked returns true the command returns without navigating. ViewIsAppearing
        /// clears the mark under the same name.
        /// </summary>
        public Command SelectActorCommand => new Command<MovieCast>(async o =>
        {
            if (clickRegulator.SetClicked(nameof(SelectActorCommand), false))
                return;

            // Builds the person from the cast entry's id, name and department; id.Value throws if
            // the id is still null.
            await SelectActorAsync(new PersonListResult { id = o.id.Value, name = o.name, known_for_department = o.known_for_department });
        });

        public Command SelectMovieCommand => new Command<MovieListResult>(async (mlr) =>
        {
            if (clickRegulator.SetClicked(nameof(SelectMovieCommand), false))
                return;

            // Clearing the selection lets the same similar movie be picked again later, since the
            // setter ignores a value equal to the current one.
            SelectedSimilar = null;

            await SelectMovieAsync(mlr);
        });
    }
}
