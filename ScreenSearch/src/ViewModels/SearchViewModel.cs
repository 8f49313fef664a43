/*
 * Runs a search screen against the TMDB service: a query of at least two characters is sent page
 * by page, each returned item is wrapped and appended to SearchResults, and each search is saved
 * to the search history store, which is then reloaded into SearchHistoryList. Reset reloads the
 * history, clears counts, warning and results and recomputes the icon colour; it runs on Init,
 * ReverseInit, every theme-changed message and before each search. Scrolling fetches further pages
 * through ItemAppearingCommand, held back by the adding flag. Selecting a result pushes a detail
 * page model chosen by media type and device idiom.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using SearchResult = ScreenSearch.Models.SearchResult<object>;
using ScreenSearch.Persistence;

namespace ScreenSearch.ViewModels
{
    public class SearchViewModel : BaseViewModel
    {
        /// <summary>
        /// True while a page of results is being appended or a next-page request is running;
        /// ItemAppearingCommand starts no fetch while it is set, since newly added items raise
        /// appearing events of their own.
        /// </summary>
        private bool adding;

        private Color searchBarTextColour;
        public Color SearchBarTextColour
        {
            get => searchBarTextColour;
            set 
            {
                // No equality check, so every assignment raises a change, even with the same
                // colour.
                searchBarTextColour = value;
                RaisePropertyChanged(nameof(SearchBarTextColour));
            }
        }

        private bool bgSkullVisible;
        public bool BGSkullVisibile
        {
            get
            {
                return bgSkullVisible;
            }
            private set
            {
                if (bgSkullVisible == value)
                    return;

                bgSkullVisible = value;
                RaisePropertyChanged(nameof(BGSkullVisibile));                
            }
        }

        private bool maskVisible;
        public bool MaskVisibile
        {
            get
            {
                return maskVisible;
            }
            private set
            {
                if (maskVisible == value)
                    return;

                maskVisible = value;
                RaisePropertyChanged(nameof(MaskVisibile));
            }
        }

        private Border btnReset;
        public Border pcvborder
        {
            get
            {
                return btnReset;
            }
            set
            {
                if (Equals(btnReset, value))
                    return;

                btnReset = value;
                RaisePropertyChanged(nameof(pcvborder));
            }
        }

        /// <summary>
        /// The skull is square and 10 units narrower than MaxWidth; e.g. a MaxWidth of 400 gives
        /// 390 by 390. ViewIsAppearing raises SkullHeight so the size is read again.
        /// </summary>
        public double SkullWidth => MaxWidth - 10;

        public double SkullHeight => SkullWidth;


        private int totalResults;
        public int TotalResults
        {
            get
            {
                return totalResults;
            }
            private set
            {
                if (totalResults == value)
                    return;

                totalResults = value;
                // HasResults and NoResults derive from TotalResults, so their changes are raised
                // along with it.
                RaisePropertyChanged(nameof(HasResults));
                RaisePropertyChanged(nameof(NoResults));
                RaisePropertyChanged(nameof(TotalResults));
            }
        }


        private int totalPages;
        public int TotalPages
        {
            get
            {
                return totalPages;
            }
            private set
            {
                if (totalPages == value)
                    return;

                totalPages = value;
                RaisePropertyChanged(nameof(TotalPages));
            }
        }

        private int currentResultsPage;
        public int CurrentResultsPage
        {
            get
            {
                return currentResultsPage;
            }
            private set
            {
                if (currentResultsPage == value)
                    return;

                currentResultsPage = value;
                RaisePropertyChanged(nameof(CurrentResultsPage));
            }
        }


        private string query;
        public string Query
        {
            get
            {
                return query;
            }
            set
            {
                if (string.Equals(query, value, StringComparison.Ordinal))
                    return;

                query = value;
                RaisePropertyChanged(nameof(Query));
            }
        }

        public bool HasResults => TotalResults > 0;
        public bool NoResults => TotalResults == 0;

        private string warningText;
        public string WarningText
        {
            get
            {
                return warningText;
            }
            private set
            {
                if (string.Equals(warningText, value, StringComparison.Ordinal))
                    return;

                warningText = value;
                RaisePropertyChanged(nameof(HasWarning));
                RaisePropertyChanged(nameof(WarningText));
            }
        }
        public bool HasWarning => !string.IsNullOrWhiteSpace(WarningText);

        private GridLength gridCol;
        public GridLength GridCol
        {
            get
            {
                return gridCol;
            }
            set
            {
                if (EqualityComparer<GridLength>.Default.Equals(gridCol, value))
                    return;

                gridCol = value;
                RaisePropertyChanged(nameof(GridCol));
            }
        }


        private int searchHistHeight;
        public int SearchHistHeight
        {
            get
            {
                return searchHistHeight;
            }
            set
            {
                if (searchHistHeight == value)
                    return;

                searchHistHeight = value;
                RaisePropertyChanged(nameof(SearchHistHeight));
            }
        }

        private ObservableCollection<Models.TMDBObjectWrapper> searchResults = new ObservableCollection<Models.TMDBObjectWrapper>();
        public ObservableCollection<Models.TMDBObjectWrapper> SearchResults 
        {
            get
            {
                return searchResults;
            }
            private set
            {
                if (Equals(SearchResults, value))
                        return;

                searchResults = value;
                RaisePropertyChanged(nameof(SearchResults));
            }
        }

        private ObservableCollection<Models.SearchHistory> searchHistoryList;
        public ObservableCollection<Models.SearchHistory> SearchHistoryList
        {
            get
            {
                return searchHistoryList;
            }
            private set
            {
                if (Equals(SearchHistoryList, value))
                    return;

                searchHistoryList = value;
                RaisePropertyChanged(nameof(SearchHistoryList));
            }
        }

        /// <summary>
        /// Supplied through the constructor; read by GetSearchHistory and written by SearchAsync.
        /// </summary>
        private ISearchHistoryStore _searchHistoryStore { get; }

        public SearchViewModel(ISearchHistoryStore searchHistoryStore)
        {
            // Written to the field, so no change is raised during construction; the mask starts
            // shown and ViewIsAppearing hides it.
            maskVisible = true;
            searchResults = new ObservableCollection<Models.TMDBObjectWrapper>();
               
            _searchHistoryStore = searchHistoryStore;
            GridCol = Device.Idiom == TargetIdiom.Tablet ? new GridLength(4, GridUnitType.Star) : new GridLength(1, GridUnitType.Auto);

            // Thickness is 1 on Android and on iOS below 14.0, and 0 elsewhere; e.g. iOS 13.7 gets
            // 1, iOS 14.0 gets 0.
            pcvborder = new Border() { Color = Color.Black, Thickness = ((Device.RuntimePlatform == Device.Android) || ((Device.RuntimePlatform == Device.iOS) && (DeviceInfo.Version < new Version("14.0")))) ? 1 : 0 };
        }

        /// <summary>
        /// As async void, Init returns to its caller before Reset ends, and the theme subscription
        /// is made only after that first Reset completes. Each later ThemeChanged message sent from
        /// Application.Current runs Reset again, which also recomputes the icon colour.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            
            await Reset();

            MessagingCenter.Instance.Subscribe<Application, bool>(Application.Current, Events.ThemeChanged, async (s, a) =>
            {
                await Reset();
            });
        }

        /// <summary>
        /// Runs when a pushed page returns to this one, so coming back from a detail page keeps the
        /// query but clears results and counts.
        /// </summary>
        public override async void ReverseInit(object returnedData)
        {
            base.ReverseInit(returnedData);
            await Reset();
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            // Shown before the base handler runs; the mask is hidden only at the end of this
            // method.
            BGSkullVisibile = true;
            base.ViewIsAppearing(sender, e);

            // The menu swipe gesture is enabled only on Android.
            App.MasterDetail.IsGestureEnabled = DeviceInfo.Platform == DevicePlatform.Android ? true : false;
            // Uses the same key as the SetClicked check in SelectCommand, tying that guard to each
            // appearance of the view, e.g. after returning from a detail page.
            clickRegulator.ClickDone("SelectCommand");
            RaisePropertyChanged(nameof(SkullHeight));


            if (Device.RuntimePlatform == Device.iOS) await Task.Delay(500);    // reduce white flicker on ios between tabs
            MaskVisibile = false;
        }

        public async Task GetSearchHistory()
        {
            var searchHistoryItems = await _searchHistoryStore.GetSearchHistoryAsync();
            // A new collection replaces the list, so bindings get one change for the whole history
            // rather than one per item.
            SearchHistoryList = new ObservableCollection<Models.SearchHistory>(searchHistoryItems);
        }

        #region Internal Methods

        private async Task Reset()
        {
            // History is reloaded first, then warning, counts and results are cleared and
            // CurrentResultsPage is set to 1, so the next CallApiAsync asks for the first page.
            // The icon colour is recomputed after a half-second wait and its change is raised
            // explicitly, so each call takes at least that long.
            await GetSearchHistory();

            WarningText = string.Empty;
            TotalPages = 0;
            TotalResults = 0;
            CurrentResultsPage = 1;
            IsSearching = false;
            SearchResults = new ObservableCollection<Models.TMDBObjectWrapper>();
            await Task.Delay(500);
            IconColour = GetIconColour();
            RaisePropertyChanged(nameof(IconColour));
        }

        public async Task Clear()
        {
            await Reset();
        }

        private async Task<bool> CallApiAsync()
        {
            // Query must not be null here; SearchCommand turns null into an empty string first. A
            // one-character query such as "a" resets the screen, turns the search text red and
            // returns false without calling the service.
            if (Query.Length < 2)               // needs at least 2 characters before api is called
            {
                await Reset();
                SearchBarTextColour = Color.Red;
                return false;
            }

            // Restores the normal text colour from the LightTextColour resource after a short
            // query turned it red.
            SearchBarTextColour = (Color)Application.Current.Resources["LightTextColour"];
            IsSearching = true;

            // Without internet access the user gets an alert, nothing else changes, and the method
            // still returns true.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                SearchResult partialResult = null;
                try
                {
                    partialResult = await App.TMDBService.GetSearchResultAsync(CurrentResultsPage, Query);
                }
                catch (Exception)
                {
                    // The service has reported the failure; the search ends with what it has.
                }
                // A thrown exception and a null response both end here: searching stops and true
                // is returned with counts and results unchanged.
                if (partialResult == null)
                {
                    IsSearching = false;
                    return true;
                }
                // Totals are overwritten by every page's response, not just the first.
                TotalPages = partialResult.total_pages;
                TotalResults = partialResult.total_results;

                // Zero results give an empty list and a warning, which turns HasWarning true.
                if (partialResult.total_results == 0)
                {
                    SearchResults = new ObservableCollection<Models.TMDBObjectWrapper>();
                    WarningText = "No results found";
                }
                else
                {
                    WarningText = string.Empty;
                    adding = true;

                    // Each item is cast to dynamic, so the TMDBObjectWrapper constructor is bound
                    // at runtime against the item's actual type. Items are appended, so a later
                    // page adds to the earlier ones.
                    partialResult.results.ForEach(o =>
                    {
                        SearchResults.Add(new Models.TMDBObjectWrapper((dynamic)o));
                    });
                    adding = false;
                }
            }
            else
                await CoreMethods.DisplayAlert("Connection", "No internet connection", "Ok");

            IsSearching = false;
            return true;
        }

        private async Task<bool> SearchAsync()
        {

            // Reset first, so each new search starts at page 1 with an empty list.
            await Reset();
            bool success = await CallApiAsync();

            // Stored only for queries of two or more characters, with the count this call left in
            // TotalResults; offline or after a failed request that count is the 0 set by Reset.
            if (Query.Length > 1)
            {
                await _searchHistoryStore.InsertSearchHistoryAsync(new Models.SearchHistory { SearchText = Query, ResultCount = TotalResults});
                await GetSearchHistory();
            }
            return success;
        }

        private async Task<int> GetNextPageAsync()
        {
            // E.g. on page 2 of 3, page 3 is fetched; on page 3 of 3 nothing is fetched and 3 is
            // returned. Right after Reset, TotalPages is 0, so nothing is fetched.
            if (CurrentResultsPage + 1 <= TotalPages)     
            {
                CurrentResultsPage++;
                // Set for the whole request, so the trigger item appearing again while it waits
                // starts no second fetch.
                adding = true;
                await CallApiAsync();
                adding = false;
            }

            return CurrentResultsPage;
        }

        private async Task SelectAsync(Models.TMDBObjectWrapper tmdb)
        {
            // Tablets push carousel page models; other idioms push tabbed models for movies and TV
            // and an actor carousel for people. A media type other than "movie", "tv" or "person"
            // pushes nothing.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                switch (tmdb.MediaType)
                {
                    case "movie": await CoreMethods.PushPageModel<MovieCarouselTabletViewModel>(tmdb.Movie); return;
                    case "tv": await CoreMethods.PushPageModel<TVCarouselTabletViewModel>(tmdb.TV); return;
                    case "person": await CoreMethods.PushPageModel<ActorCarouselTabletViewModel>(tmdb.Actor); return;
                }
            }
            else
                switch (tmdb.MediaType)
                {
                    case "movie": await CoreMethods.PushPageModel<MovieTabbedViewModel>(tmdb.Movie); return;
                    case "tv": await CoreMethods.PushPageModel<TVTabbedViewModel>(tmdb.TV); return;
                    case "person": await CoreMethods.PushPageModel<ActorCarouselViewModel>(tmdb.Actor); return;
                }
        }
        #endregion

        #region Commands

        public Command HistoryTapCommand => new Command<Models.SearchHistory>(async (o) =>
        {
            // Runs a full search with the tapped entry's text, which also stores that query in the
            // history again.
            Query = o.SearchText;
            await SearchAsync();
        });

        public Command SearchCommand => new Command(async () =>
        {
            // Null becomes empty so CallApiAsync's length check can run; an empty query then just
            // resets the screen.
            Query = Query ?? string.Empty;
            await SearchAsync();
        });

        public Command GetNextPageCommand => new Command(async () =>
        {
            await GetNextPageAsync();
        });

        public Command SelectCommand => new Command<Models.TMDBObjectWrapper>(async (e) =>
        {
            // When SetClicked reports true for this key, the tap is ignored.
            if (clickRegulator.SetClicked("SelectCommand"))
                return;

            await SelectAsync(e);
        });

        public Command ResetCommand => new Command(async () =>
        {
            await Reset();
        });

        public Command ResetWhenNullCommand => new Command(async () =>
        {
            // Resets only when the query is null or empty, e.g. after the search text has been
            // cleared; any other text is left alone.
            if (string.IsNullOrEmpty(Query))
            {
                await Reset();
            }
        });

        public Command ItemAppearingCommand => new Command<ItemVisibilityEventArgs>(async (e) =>
        {
            // Fetches when nothing is being added, there is more than one page, the current page
            // is not the last, and the shown item is third from the end; e.g. with 20 results, the
            // item at index 17 starts the request before the end of the list is reached.
            if (!adding && TotalPages > 1 && CurrentResultsPage < TotalPages && SearchResults.IndexOf((Models.TMDBObjectWrapper)e.Item) == SearchResults.Count - 3)
            {
                await GetNextPageAsync();
            }
        });

        #endregion
    }
}
