/*
 * Shared page model for a movie or TV detail page, generic over the type T of its similar-title
 * items. It holds two paged callers, pacSimilar and pacReviews. GetSimilarCommand and
 * GetReviewsCommand fetch their first page on demand, later pages are fetched as the lists scroll,
 * and totals and warnings are copied into notifying properties. Streaming, rental and purchase
 * provider lists drive the JW visibility and count properties, and a theme-based border is rebuilt
 * each time the page appears. Both paged callers must be assigned before their commands run,
 * because the commands read them without null checks.
 */
using BottomSheet.Controls;
using Newtonsoft.Json;
using ScreenSearch.Helpers;
using ScreenSearch.Models;
using ScreenSearch.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace ScreenSearch.ViewModels
{
    public class MovieTVViewModel<T> : BaseViewModel where T : class
    {
        /// <summary>
        /// Setting TotalResults also raises the two properties derived from it: 0 makes NoResults
        /// true, and any positive count makes HasResults true.
        /// </summary>
        int totalResults = 0;
        public int TotalResults
        {
            get
            {
                return totalResults;
            }
            set
            {
                if (totalResults == value) return;
                totalResults = value;
                this.RaisePropertyChanged(nameof(HasResults));
                this.RaisePropertyChanged(nameof(NoResults));
                this.RaisePropertyChanged(nameof(TotalResults));
            }
        }

        /// <summary>
        /// Same pattern for reviews; only ReviewsHasResults depends on it.
        /// </summary>
        int reviewsTotalResults = 0;
        public int ReviewsTotalResults
        {
            get
            {
                return reviewsTotalResults;
            }
            set
            {
                if (reviewsTotalResults == value) return;
                reviewsTotalResults = value;
                this.RaisePropertyChanged(nameof(ReviewsHasResults));
                this.RaisePropertyChanged(nameof(ReviewsTotalResults));
            }
        }

        public bool HasResults
        {
            get
            {
                return TotalResults > 0;
            }
        }

        public bool ReviewsHasResults
        {
            get
            {
                return ReviewsTotalResults > 0;
            }
        }

        public bool NoResults
        {
            get
            {
                return TotalResults == 0;
            }
        }

        /// <summary>
        /// string.Equals treats null and empty as different, so when Reset replaces null with an
        /// empty string it still notifies; HasWarning is false in both cases.
        /// </summary>
        string warningText;
        public string WarningText
        {
            get
            {
                return warningText;
            }
            private set
            {
                if (string.Equals(warningText, value)) return;
                warningText = value;
                this.RaisePropertyChanged(nameof(HasWarning));
                this.RaisePropertyChanged(nameof(WarningText));
            }
        }

        public bool HasWarning
        {
            get
            {
                return !string.IsNullOrWhiteSpace(WarningText);
            }
        }

        string reviewsWarningText;
        public string ReviewsWarningText
        {
            get
            {
                return reviewsWarningText;
            }
            private set
            {
                if (string.Equals(reviewsWarningText, value)) return;
                reviewsWarningText = value;
                this.RaisePropertyChanged(nameof(ReviewsHasWarning));
                this.RaisePropertyChanged(nameof(ReviewsWarningText));
            }
        }

        public bool ReviewsHasWarning
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ReviewsWarningText);
            }
        }

        /// <summary>
        /// Credits loading flags that notify only on change; nothing in this class sets them.
        /// </summary>
        bool creditsIsLoading = false;
        public bool CreditsIsLoading
        {
            get
            {
                return creditsIsLoading;
            }
            set
            {
                if (creditsIsLoading == value) return;
                creditsIsLoading = value;
                this.RaisePropertyChanged(nameof(CreditsIsLoading));
            }
        }

        bool creditsLoaded = false;
        public bool CreditsLoaded
        {
            get
            {
                return creditsLoaded;
            }
            set
            {
                if (creditsLoaded == value) return;
                creditsLoaded = value;
                this.RaisePropertyChanged(nameof(CreditsLoaded));
            }
        }

        bool hasCredits = false;
        public bool HasCredits
        {
            get
            {
                return hasCredits;
            }
            set
            {
                if (hasCredits == value) return;
                hasCredits = value;
                this.RaisePropertyChanged(nameof(HasCredits));
            }
        }
        
        /// <summary>
        /// Paged caller for similar titles, used by GetSimilarCommand, GetSimilarNextPageCommand
        /// and ItemAppearingCommand. Assigning an equal instance is ignored.
        /// </summary>
        PagedAPICaller<T> _pacSimilar;
        public PagedAPICaller<T> pacSimilar
        {
            get
            {
                return _pacSimilar;
            }
            set
            {
                if (object.Equals(pacSimilar, value)) return;
                _pacSimilar = value;
                this.RaisePropertyChanged(nameof(pacSimilar));
            }
        }

        PagedAPICaller<ReviewResult> _pacReviews;
        public PagedAPICaller<ReviewResult> pacReviews
        {
            get
            {
                return _pacReviews;
            }
            set
            {
                if (object.Equals(pacReviews, value)) return;
                _pacReviews = value;
                this.RaisePropertyChanged(nameof(pacReviews));
            }
        }

        ObservableCollection<View> carouselItemsSource;
        public ObservableCollection<View> CarouselItemsSource
        {
            get
            {
                return carouselItemsSource;
            }
            set
            {
                if (object.Equals(CarouselItemsSource, value)) return;
                carouselItemsSource = value;
                this.RaisePropertyChanged(nameof(CarouselItemsSource));
            }
        }

        /// <summary>
        /// Similar and Reviews start as empty collections, so bindings never see null. Assigning a
        /// new collection raises the change, while items added to the existing one rely on
        /// ObservableCollection's own notifications.
        /// </summary>
        ObservableCollection<T> _similar = new ObservableCollection<T>();
        public ObservableCollection<T> Similar
        {
            get
            {
                return _similar;
            }
            set
            {
                if (object.Equals(Similar, value)) return;
                _similar = value;
                this.RaisePropertyChanged(nameof(Similar));
            }
        }

        ObservableCollection<ReviewResult> _reviews = new ObservableCollection<ReviewResult>();
        public ObservableCollection<ReviewResult> Reviews
        {
            get
            {
                return _reviews;
            }
            set
            {
                if (object.Equals(Reviews, value)) return;
                _reviews = value;
                this.RaisePropertyChanged(nameof(Reviews));
            }
        }

        /// <summary>
        /// A null provider list hides its section, while a non-null empty list still shows it with
        /// a count of 0. Each setter raises ShowJW, its own Show flag and its count, so a section
        /// and its count update together.
        /// </summary>
        ObservableCollection<StreamProvider> justWatchStream;
        public ObservableCollection<StreamProvider> JustWatchStream
        {
            get
            {
                return justWatchStream;
            }
            protected set
            {
                if (object.Equals(JustWatchStream, value)) return;
                justWatchStream = value;
                this.RaisePropertyChanged(nameof(ShowJW));
                this.RaisePropertyChanged(nameof(ShowJWStream));
                this.RaisePropertyChanged(nameof(JWStream));
                this.RaisePropertyChanged(nameof(JustWatchStream));
            }
        }

        ObservableCollection<StreamProvider> justWatchRent;
        public ObservableCollection<StreamProvider> JustWatchRent
        {
            get
            {
                return justWatchRent;
            }
            protected set
            {
                if (object.Equals(JustWatchRent, value)) return;
                justWatchRent = value;
                this.RaisePropertyChanged(nameof(ShowJW));
                this.RaisePropertyChanged(nameof(ShowJWRent));
                this.RaisePropertyChanged(nameof(JWRent));
                this.RaisePropertyChanged(nameof(JustWatchRent));
            }
        }

        ObservableCollection<StreamProvider> justWatchBuy;
        public ObservableCollection<StreamProvider> JustWatchBuy
        {
            get
            {
                return justWatchBuy;
            }
            protected set
            {
                if (object.Equals(JustWatchBuy, value)) return;
                justWatchBuy = value;
                this.RaisePropertyChanged(nameof(ShowJW));
                this.RaisePropertyChanged(nameof(ShowJWBuy));
                this.RaisePropertyChanged(nameof(JWBuy));
                this.RaisePropertyChanged(nameof(JustWatchBuy));
            }
        }

        public bool ShowJW
        {
            get
            {
                // True when any of the three lists is assigned, even if it is empty.
                return JustWatchStream != null || JustWatchRent != null || JustWatchBuy != null;
            }
        }

        public bool ShowJWStream
        {
            get
            {
                return JustWatchStream != null;
            }
        }

        public bool ShowJWRent
        {
            get
            {
                return JustWatchRent != null;
            }
        }

        public bool ShowJWBuy
        {
            get
            {
                return JustWatchBuy != null;
            }
        }

        /// <summary>
        /// Counts use LINQ Count and give 0 for a null list; for example, 3 stream providers give
        /// JWStream 3 and ShowJWStream true.
        /// </summary>
        public int JWStream
        {
            get
            {
                return JustWatchStream?.Count() ?? 0;
            }
        }

        public int JWRent
        {
            get
            {
                return JustWatchRent?.Count() ?? 0;
            }
        }

        public int JWBuy
        {
            get
            {
                return JustWatchBuy?.Count() ?? 0;
            }
        }

        /// <summary>
        /// PancakeView border exposed for binding; only ViewIsAppearing sets it.
        /// </summary>
        Border _pcvBorder;
        public Border pcvBorder
        {
            get
            {
                return _pcvBorder;
            }
            private set
            {
                if (object.Equals(_pcvBorder, value)) return;
                _pcvBorder = value;
                this.RaisePropertyChanged(nameof(pcvBorder));
            }
        }

        public MovieTVViewModel()
        {
        }

        /// <summary>
        /// Builds a new border 2 wide on every appearance, so a theme change between visits is
        /// picked up: white for Dark, black for Light, Unspecified or any other value.
        /// </summary>
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            switch (Xamarin.Forms.Application.Current.UserAppTheme)
            {
                case OSAppTheme.Unspecified:
                    pcvBorder = new Border() { Color = Color.Black, Thickness = 2 };
                    break;
                case OSAppTheme.Light:
                    pcvBorder = new Border() { Color = Color.Black, Thickness = 2 };
                    break;
                case OSAppTheme.Dark:
                    pcvBorder = new Border() { Color = Color.White, Thickness = 2 };
                    break;
                default:
                    pcvBorder = new Border() { Color = Color.Black, Thickness = 2 };
                    break;
            }

        }

        /// <summary>
        /// Clears the similar-titles warning and both totals, which raises HasResults, NoResults
        /// and ReviewsHasResults. It leaves ReviewsWarningText, the collections and the paged
        /// callers as they are.
        /// </summary>
        public void Reset()
        {
            WarningText = string.Empty;
            TotalResults = 0;
            ReviewsTotalResults = 0;
        }

        public void Clear()
        {
            Reset();
        }

        /// <summary>
        /// Opens an actor page with actorID as init data: ActorCarouselTabletViewModel on tablets,
        /// ActorCarouselViewModel on other devices.
        /// </summary>
        async Task SelectActorAsync(long actorID)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
                await CoreMethods.PushPageModel<ActorCarouselTabletViewModel>(actorID);
            else
                await CoreMethods.PushPageModel<ActorCarouselViewModel>(actorID);
        }

        /// <summary>
        /// Fetches only while no page of reviews has been loaded, so returning to the reviews panel
        /// does not fetch again. After the await, the total and warning are copied from pacReviews.
        /// Every item in Reviews is then set expanded and collapsed again, with Reviews raised
        /// after each pass, so the bound list receives both states.
        /// </summary>
        public Command GetReviewsCommand => new Command(async () =>
        {
            if (pacReviews.CurrentPageNo == 0)
            {
                await pacReviews.GetNextPageAsync();
                ReviewsTotalResults = pacReviews.TotalResults;
                ReviewsWarningText = pacReviews.WarningText;
                foreach (var review in Reviews)
                    review.Expanded = true;
                this.RaisePropertyChanged(nameof(ReviewsHasResults));
                this.RaisePropertyChanged(nameof(Reviews));
                foreach (var review in Reviews)
                    review.Expanded = false;
                this.RaisePropertyChanged(nameof(Reviews));
            }
        });

        /// <summary>
        /// Fetches the next page unconditionally; unlike ReviewsItemAppearingCommand, it checks
        /// neither IsSearching nor whether pages remain.
        /// </summary>
        public Command GetReviewsNextPageCommand => new Command(async () =>
        {
            await pacReviews.GetNextPageAsync();
        });

        /// <summary>
        /// Fetches only the first page, like GetReviewsCommand. The TotalResults setter already
        /// raises HasResults on a change, and the explicit raises here also cover an unchanged
        /// total.
        /// </summary>
        public Command GetSimilarCommand => new Command(async () =>
        {
            if (pacSimilar.CurrentPageNo == 0)
            {
                await pacSimilar.GetNextPageAsync();
                TotalResults = pacSimilar.TotalResults;
                WarningText = pacSimilar.WarningText;
                this.RaisePropertyChanged(nameof(HasResults));
                this.RaisePropertyChanged(nameof(ReviewsHasResults));
                
                this.RaisePropertyChanged(nameof(Similar));
            }
        });

        public Command GetSimilarNextPageCommand => new Command(async () =>
        {
            await pacSimilar.GetNextPageAsync();
        });

        /// <summary>
        /// Fetches the next similar page when the appearing item is the last one in Similar and
        /// pages remain. Example: with TotalPages 3, CurrentPageNo 1 and 20 items loaded, the item
        /// at index 19 appearing fetches page 2. With Similar empty, IndexOf gives -1 and Count - 1
        /// is also -1, so a fetch runs.
        /// </summary>
        public Command ItemAppearingCommand => new Command<ItemVisibilityEventArgs>(async (e) =>
        {
            if (pacSimilar.TotalPages > 1 && pacSimilar.CurrentPageNo < pacSimilar.TotalPages)
            {
                if ((this.Similar.IndexOf(e.Item as T)) == (this.Similar.Count() - 1))
                    await pacSimilar.GetNextPageAsync();
            }
        });

        public Command ReviewsItemAppearingCommand => new Command(async () =>
        {
            // Runs each time the list nears its end while pages remain, but not while a page is
            // still being fetched, so fetches do not overlap.
            if (!IsSearching && pacReviews.TotalPages > 1 && pacReviews.CurrentPageNo < pacReviews.TotalPages)
            {
                await pacReviews.GetNextPageAsync();
            }
        });

        /// <summary>
        /// Tap guard for the streaming bottom sheet: a true result from SetClicked drops the tap,
        /// and the key is released only after the sheet has finished opening.
        /// </summary>
        public Command JustWatchCommand => new Command<BottomSheetControl>(async (BottomSheetControl bsc) =>
        {
            if (clickRegulator.SetClicked("JustWatchCommand"))
                return;

            await bsc.OpenSheetOnMainThread();
            clickRegulator.ClickDone("JustWatchCommand");
        });

        public Command ReviewCommand => new Command(() =>
        {
        });
    }
}
