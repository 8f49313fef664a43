/*
 * Drives the detail page for one TV show. Init takes the selected list result, builds two
 * formatted titles, loads the full details, then creates paged loaders for similar shows and
 * reviews. Credits, reviews and similar shows are fetched only when SelectedIndex moves to their
 * tab. The details and credits loaders check their Loaded and IsLoading flags, so they do not
 * fetch again once loaded or while a fetch is running. Picking a similar show or a cast member
 * pushes a new page, and clickRegulator drops repeat taps until ViewIsAppearing clears them.
 */
using System;

using Xamarin.Forms;
using FreshMvvm;
using ScreenSearch.Models;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Linq;
using ScreenSearch.Helpers;

using Acr.UserDialogs;

namespace ScreenSearch.ViewModels
{
    public class TVViewModel : MovieTVViewModel<TVListResult>
    {
        int selectedIndex = 0;

        /// <summary>
        /// Tab index bound from the view. Setting it to 1 loads credits, 3 loads reviews and 4
        /// loads similar shows. Any other value only raises the change notification. The load runs
        /// on every set, so it depends on the loader's own guards to avoid refetching.
        /// </summary>
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
                if (selectedIndex == 1)
                {
                    GetTVCreditsCommand.Execute(null);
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
        /// Copied from the init data's id in Init. It keys every TMDB request made by this page
        /// model, including the paged callers.
        /// </summary>
        long _tvId;

        TVPlus _tv;

        public TVPlus TV
        {
            get => _tv;
            private set
            {
                // Skipping equal values avoids raising PropertyChanged, and so avoids re-rendering
                // bindings, when the same object is assigned again.
                if (Object.Equals(_tv, value))
                {
                    return;
                }

                _tv = value;
                RaisePropertyChanged("TV");
            }
        }

        /// <summary>
        /// Filled in place by GetTVDetailsAsync rather than replaced, so the bound collection
        /// raises item-added events for each season.
        /// </summary>
        ObservableCollection<Season> _seasons = new ObservableCollection<Season>();

        public ObservableCollection<Season> Seasons
        {
            get => _seasons;
            private set
            {
                if (Object.Equals(Seasons, value))
                {
                    return;
                }

                _seasons = value;
                RaisePropertyChanged("Seasons");
            }
        }

        FormattedString _tvTitle;

        public FormattedString TVTitle
        {
            get => _tvTitle;
            private set
            {
                if (Object.Equals(_tvTitle, value))
                {
                    return;
                }

                _tvTitle = value;
                RaisePropertyChanged("TVTitle");
            }
        }

        FormattedString _tvTitleMain;

        public FormattedString TVTitleMain
        {
            get => _tvTitleMain;
            private set
            {
                if (Object.Equals(_tvTitleMain, value))
                {
                    return;
                }

                _tvTitleMain = value;
                RaisePropertyChanged("TVTitleMain");
            }
        }

        ObservableCollection<TVCast> _cast = new ObservableCollection<TVCast>();

        public ObservableCollection<TVCast> Cast
        {
            get => _cast;
            private set
            {
                if (Object.Equals(Cast, value))
                {
                    return;
                }

                _cast = value;
                RaisePropertyChanged("Cast");
            }
        }

        TVListResult _tvListResult;

        public TVListResult TVListResult
        {
            get => _tvListResult;
            private set
            {
                if (Object.Equals(_tvListResult, value))
                {
                    return;
                }

                _tvListResult = value;
                RaisePropertyChanged("TVListResult");
            }
        }

        /// <summary>
        /// True while GetTVDetailsAsync is fetching. It blocks a second overlapping call from the
        /// command or from Init.
        /// </summary>
        bool _TVIsLoading = false;

        public bool TVIsLoading
        {
            get => _TVIsLoading;
            private set
            {
                if (_TVIsLoading == value)
                {
                    return;
                }

                _TVIsLoading = value;
                RaisePropertyChanged("TVIsLoading");
            }
        }

        /// <summary>
        /// Set only after a complete details load. Once true, GetTVDetailsAsync returns without
        /// doing anything.
        /// </summary>
        bool _TVLoaded = false;

        public bool TVLoaded
        {
            get => _TVLoaded;
            private set
            {
                if (_TVLoaded == value)
                {
                    return;
                }

                _TVLoaded = value;
                RaisePropertyChanged("TVLoaded");
            }
        }

        bool _hasSeasons = false;

        public bool HasSeasons
        {
            get => _hasSeasons;
            private set
            {
                if (_hasSeasons == value)
                {
                    return;
                }

                _hasSeasons = value;
                RaisePropertyChanged("HasSeasons");
            }
        }

        /// <summary>
        /// Bound to the similar-shows list selection. Setting it to a show navigates to that show.
        /// </summary>
        TVListResult selectedSimilar = null;

        public TVListResult SelectedSimilar
        {
            get => selectedSimilar;
            set
            {
                if (Object.Equals(selectedSimilar, value))
                {
                    return;
                }

                selectedSimilar = value;
                RaisePropertyChanged("SelectedSimilar");
                // SelectTVCommand sets this property back to null before navigating, and the null
                // check stops that reset from executing again. For example, picking show X stores
                // X and runs the command. The command then stores null, so picking X later counts
                // as a change and navigates again.
                if (value != null)
                {
                    SelectTVCommand.Execute(value);
                }
            }
        }

        public TVViewModel()
        {
            // Tablets show the details, cast, reviews and similar views side by side in a carousel
            // with padding. Phones get an empty collection from this constructor.
            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet)
            {
                CarouselItemsSource =
                    new ObservableCollection<View> {
                            new TVDetailsViewTablet
                                {
                                    Padding = new Thickness( 50, 5, 50, 30)
                                },
                            new TVCastView
                                {
                                    Padding = new Thickness( 50, 5, 50, 30)
                                },
                            new ReviewsView
                                {
                                    Padding = new Thickness( 50, 5, 50, 30)
                                },
                            new TVSimilarView
                                {
                                    Padding = new Thickness( 50, 5, 50, 30)
                                }
                    };
            }
            else
            {
                CarouselItemsSource = new ObservableCollection<View>();
            }
        }

        /// <summary>
        /// Builds the compact header: the show name in bold white medium text, then the year in
        /// small text. For example, a name of "Dark" with first_air_year "2017" gives "Dark
        /// (2017)". An empty year adds no second span.
        /// </summary>
        FormattedString GenerateTVTitle()
        {
            FormattedString str = new FormattedString();

            str.Spans.Add(new Span
            {
                Text = TVListResult.name,
                TextColor = Xamarin.Forms.Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            });

            if (!string.IsNullOrEmpty(TVListResult.first_air_year))
            {
                str.Spans.Add(new Span
                {
                    Text = " (" + TVListResult.first_air_year + ")",
                    TextColor = Xamarin.Forms.Color.White,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                });
            }

            return str;
        }

        /// <summary>
        /// Builds the large main title from the same name, but with first_air_month_year in small
        /// text and no explicit colour, so the label's own colour applies.
        /// </summary>
        FormattedString GenerateTVTitleMain()
        {
            FormattedString str = new FormattedString();

            str.Spans.Add(new Span
            {
                Text = TVListResult.name,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            });

            if (!string.IsNullOrEmpty(TVListResult.first_air_month_year))
            {
                str.Spans.Add(new Span
                {
                    Text = " (" + TVListResult.first_air_month_year + ")",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                });
            }

            return str;
        }

        /// <summary>
        /// Clears both click locks when the page shows again, for example after popping back from a
        /// pushed actor or show page, so taps work again.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            clickRegulator.ClickDone("SelectActorCommand");
            clickRegulator.ClickDone("SelectTVCommand");
        }

        /// <summary>
        /// initData must be a TVListResult. Any other value makes result null, and result.id
        /// throws. The id and TVListResult are set before the title builders run because both
        /// builders read TVListResult.
        /// </summary>
        public async override void Init(object initData)
        {
            base.Init(initData);

            TVListResult result = initData as TVListResult;

            _tvId = result.id;
            TVListResult = result;

            TVTitle = GenerateTVTitle();
            TVTitleMain = GenerateTVTitleMain();

            Reset();

            // The paged callers below are created only after this await, so they do not exist
            // until the details request has finished or failed.
            await GetTVDetailsAsync();

            // Each caller holds the show id, the collection it fills and the TMDB method that
            // fetches one page.
            pacSimilar = new PagedAPICaller<TVListResult>(this._tvId, this.Similar, App.TMDBService.GetTVSimilarAsync);
            pacReviews = new PagedAPICaller<ReviewResult>(this._tvId, this.Reviews, App.TMDBService.GetTVReviewsAsync);

            // On phones any orientation change pops back to the root page. Tablets ignore it.
            MessagingCenter.Subscribe<Application, DisplayInfo>(this, Events.OrientationChanged, async (s, a) =>
            {
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    await CoreMethods.PopToRoot(true);
                }
            });
        }

        /// <summary>
        /// Fetches full show details once. It fills the seasons, falls back to the English overview
        /// when the localized one is empty, and fills the streaming, rent and buy provider lists
        /// for the configured region.
        /// </summary>
        async Task GetTVDetailsAsync()
        {
            if (!TVLoaded && !TVIsLoading)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    TVIsLoading = true;

                    try
                    {
                        TV = await App.TMDBService.GetTVPlusAsync(_tvId);

                        // Computed from the raw list before sorting. A show with no seasons leaves
                        // HasSeasons false and adds nothing to Seasons.
                        HasSeasons = TV.seasons.Count > 0;

                        // Negating the comparison sorts by season number in descending order, so
                        // seasons 0, 1, 2 are listed as 2, 1, 0 with the newest first.
                        TV.seasons.Sort((x, y) => -1 * x.season_number.CompareTo(y.season_number));
                        TV.seasons.ForEach(s =>
                        {
                            Seasons.Add(s);
                        });

                        // Only a non-English setting with an empty overview triggers a second
                        // request. That request sets IgnoreLanguage so the service ignores the
                        // language setting, and only the overview is copied from the result.
                        if (!App.TMDBService.UsingEnglish() &&
                            string.IsNullOrEmpty(TV.overview))
                        {
                            App.TMDBService.IgnoreLanguage = true;

                            TVPlus englishTV = await App.TMDBService.GetTVPlusAsync(_tvId);

                            // Reset right after the request because IgnoreLanguage is shared
                            // service state. The catch block resets it too, in case the English
                            // request throws.
                            App.TMDBService.IgnoreLanguage = false;

                            TV.overview = englishTV.overview;

                            // Needed because changing a field on the existing TV object does not
                            // go through the TV setter, so the binding would not refresh
                            // otherwise.
                            RaisePropertyChanged("TV");
                        }

                        if(TV.watchproviders != null)
                        {
                            // Reflection looks up a property on the results object whose name is
                            // the Region string, such as "US". A region with no matching property
                            // yields null through ?., so the pattern fails and no provider lists
                            // are set.
                            if(TV.watchproviders.results.GetType().GetProperty(App.TMDBService.Region)?.GetValue(TV.watchproviders.results) is StreamingCountry sc)
                            {
                                if(sc.flatrate != null)
                                {
                                    // Providers are ordered by ascending display_priority. Each
                                    // list is set only when the region has that kind of offer.
                                    JustWatchStream = new ObservableCollection<StreamProvider>(sc.flatrate.OrderBy(x => x.display_priority));
                                }

                                if (sc.rent != null)
                                {
                                    JustWatchRent = new ObservableCollection<StreamProvider>(sc.rent.OrderBy(x => x.display_priority));
                                }

                                if (sc.buy != null)
                                {
                                    JustWatchBuy = new ObservableCollection<StreamProvider>(sc.buy.OrderBy(x => x.display_priority));
                                }
                            }
                        }

                        // Only a complete load is marked loaded, so a failed one can be retried.
                        TVLoaded = true;
                    }
                    catch (Exception e)
                    {
                        App.TMDBService.IgnoreLanguage = false;
                        // A lost connection only shows an alert and is swallowed, and the page
                        // stays unloaded. Any other failure is reported to App Center crash
                        // tracking and rethrown.
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await CoreMethods.DisplayAlert("Connection", "Internet connection lost", "Ok");
                        }
                        else
                        {
                            Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                            throw e;
                        }
                    }

                    TVIsLoading = false;
                }
                else
                {
                    await CoreMethods.DisplayAlert("Connection", "No internet connection", "Ok");
                }
            }
        }

        /// <summary>
        /// Loads the cast once, behind a loading overlay. It resolves missing person ids, fills
        /// Cast, and shows a toast when the show has no cast.
        /// </summary>
        async Task GetTVCreditsAsync()
        {
            if (!CreditsLoaded && !CreditsIsLoading)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    UserDialogs.Instance.ShowLoading();

                    CreditsIsLoading = true;

                    try
                    {
                        TVCredits credits = await App.TMDBService.GetTVCreditsAsync(_tvId);

                        // Cast entries without an id are resolved in parallel through their
                        // credit_id, and each gets its person id. SelectActorCommand later reads
                        // id.Value, so these entries need an id.
                        await Task.WhenAll(credits.cast.Where(c => !c.id.HasValue).Select(async tvc =>
                        {
                            Credit crt = await App.TMDBService.GetCreditAsync(tvc.credit_id);

                            tvc.id = crt.person.id;
                        }));

                        HasCredits = credits.cast.Count > 0;

                        if (HasCredits)
                        {
                            credits.cast.ForEach(c =>
                            {
                                Cast.Add(c);
                            });
                        }
                        else
                        {
                            UserDialogs.Instance.Toast(new ToastConfig(App.TMDBService.GetLabelText("NoDataText"))
                            {
                                Position = ToastPosition.Bottom,
                                BackgroundColor = System.Drawing.Color.Red,
                                MessageTextColor = System.Drawing.Color.White
                            });
                        }

                        // Set even when the cast is empty, so switching back to the credits tab
                        // does not request the credits again.
                        CreditsLoaded = true;
                    }
                    catch (Exception e)
                    {
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await CoreMethods.DisplayAlert("Connection", "Internet connection lost", "Ok");
                        }
                        else
                        {
                            Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                            throw e;
                        }
                    }

                    // Runs whether the load succeeded or the connection was lost, but a rethrown
                    // error leaves the overlay showing.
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
        /// Tablets open the actor carousel page and phones open the phone carousel, both with the
        /// same person data.
        /// </summary>
        async Task SelectActorAsync(PersonListResult person)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                await CoreMethods.PushPageModel<ActorCarouselTabletViewModel>(person);
            }
            else
            {
                await CoreMethods.PushPageModel<ActorCarouselViewModel>(person);
            }
        }

        /// <summary>
        /// Tablets open the TV carousel and phones open the tabbed TV page, each with the selected
        /// list result as init data.
        /// </summary>
        async Task SelectTVAsync(TVListResult tvlr)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                await CoreMethods.PushPageModel<TVCarouselTabletViewModel>(tvlr);
            }
            else
            {
                await CoreMethods.PushPageModel<ViewModels.TVTabbedViewModel>(tvlr);
            }
        }

        /// <summary>
        /// Each read builds a new Command. Guards against repeated work live in GetTVDetailsAsync,
        /// not in the command.
        /// </summary>
        public Command GetTVDetailsCommand
        {
            get
            {
                return new Command(async () => await GetTVDetailsAsync());
            }
        }

        public Command GetTVCreditsCommand
        {
            get
            {
                return new Command(async () => await GetTVCreditsAsync());
            }
        }

        TVCast _selectedActor;

        public TVCast SelectedActor
        {
            get => _selectedActor;
            set
            {
                if (Object.Equals(_selectedActor, value))
                {
                    return;
                }

                _selectedActor = value;
                RaisePropertyChanged("SelectedActor");
            }
        }

        public Command SelectActorCommand
        {
            get
            {
                // SetClicked returns true when this key is already locked, so a second tap before
                // ViewIsAppearing clears the lock does nothing. o.id must have a value here.
                return new Command<TVCast>(async (o) =>
                {
                    if (clickRegulator.SetClicked("SelectActorCommand"))
                    {
                        return;
                    }

                    // Cast core person details for now
                    await SelectActorAsync(new PersonListResult
                    {
                        id = o.id.Value,
                        known_for_department = o.known_for_department,
                        name = o.name
                    });
                });
            }
        }

        public Command SelectTVCommand
        {
            get
            {
                // Uses the same click lock as actor selection, under its own key, so a show tap
                // and an actor tap do not block each other.
                return new Command<TVListResult>(async (tvlr) =>
                {
                    if (clickRegulator.SetClicked("SelectTVCommand"))
                    {
                        return;
                    }

                    // Clears the list selection first, so the SelectedSimilar setter stops and
                    // does not run this command a second time.
                    SelectedSimilar = null;

                    await SelectTVAsync(tvlr);
                });
            }
        }
    }
}
