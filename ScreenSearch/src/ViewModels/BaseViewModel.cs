/*
 * Shared base for the app's page models: it supplies idiom-based image sizes, theme-based page and
 * icon colours, menu navigation commands and translated label text. The constructor picks the page
 * background from the app theme resources. Init subscribes to messages for searching state,
 * language changes and flyout events, which update IsSearching, relabel properties by reflection,
 * and reset the icon colours. ViewIsAppearing waits for App.startUp before touching
 * App.MasterDetail, then reapplies the icon colours after a short delay. Derived page models use
 * the clickRegulator to turn away repeated taps.
 */
using FreshMvvm;
using ScreenSearch.Helpers;
using ScreenSearch.Services;
using Xamarin.Forms;
using System;
using System.Linq;
using ScreenSearch.Models;
using Xamarin.Essentials;
using System.Threading.Tasks;
using System.Reflection;

namespace ScreenSearch.ViewModels
{
    public class BaseViewModel : FreshBasePageModel
    {
        protected readonly ITranslationService _translationService;
        /// <summary>
        /// Created in the constructor; derived commands call SetClicked and skip their work when it
        /// returns true.
        /// </summary>
        protected readonly ClickRegulator clickRegulator;

        /// <summary>
        /// Image sizes depend only on idiom: tablet 75 by 125, any other device 50 by 75.
        /// </summary>
        public int ImageWidth
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? 75 : 50;
            }
        }

        public int ImageHeight
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet ? 125 : 75;
            }
        }

        public string AppVer
        {
            get
            {
                return VersionTracking.CurrentVersion;
            }
        }

        public bool IsTablet
        {
            get
            {
                return Device.Idiom == TargetIdiom.Tablet;
            }
        }

        public IndexedProperty<string, string> LabelText
        {
            get
            {
                // Each read builds a new indexer. A key bound through it is forwarded to
                // App.TMDBService.GetLabelText, so the text follows the service's current language
                // whenever LabelText is raised again.
                return new IndexedProperty<string, string>(r => App.TMDBService.GetLabelText(r), null);
            }
        }

        /// <summary>
        /// Each command property builds a new Command on every read. FreshMvvm pushes About and
        /// Settings modally (second argument true) and the list pages non-modally; the list
        /// commands also close the flyout through App.MenuIsPresented.
        /// </summary>
        public Command GoHomeCommand => new Command(async () =>
        {
            await CoreMethods.PopToRoot(true);
        });

        public Command GoAboutCommand => new Command(async () =>
        {
            await CoreMethods.PushPageModel<AboutViewModel>(null, true, true);
        });

        public Command GoSettingsCommand => new Command(async () =>
        {
            await CoreMethods.PushPageModel<SettingsFormViewModel>(null, true, true);
        });

        public Command GoNowPlayingCommand => new Command(async () =>
        {
            await CoreMethods.PushPageModel<NowPlayingViewModel>(null, false, true);
            App.MenuIsPresented = false;
        });

        public Command GoTopRatedCommand => new Command(async () =>
        {
            App.MenuIsPresented = false;
            await CoreMethods.PushPageModel<TopRatedViewModel>(null, false, true);
        });

        public Command GoPopularCommand => new Command(async () =>
        {
            App.MenuIsPresented = false;
            await CoreMethods.PushPageModel<PopularViewModel>(null, false, true);
        });

        public Command CloseModalCommand => new Command(async () =>
        {
            // Pops a modal page with animation, then closes the flyout.
            await this.CoreMethods.PopPageModel(true, true);
            App.MenuIsPresented = false;
        });

        public double MaxWidth
        {
            get
            {
                // Falls back to 0 when there is no current application or no main page.
                return Application.Current?.MainPage?.Width ?? 0;
            }
        }

        /// <summary>
        /// Changed only by the Searching message subscribed in Init; the guard skips the
        /// notification when the value is unchanged.
        /// </summary>
        bool _isSearching;
        public bool IsSearching
        {
            get
            {
                return _isSearching;
            }
            set
            {
                if (_isSearching == value) return;

                _isSearching = value;
                this.RaisePropertyChanged(nameof(IsSearching));
            }
        }

        public Command GoTVTrendingCommand => new Command(async () =>
        {
            await CoreMethods.PushPageModel<TrendingTVViewModel>(null, false, true);
            App.MenuIsPresented = false;
        });

        Color _iconColour = Color.Black;
        public Color IconColour
        {
            get
            {
                return _iconColour;
            }
            set
            {
                _iconColour = value;
                this.RaisePropertyChanged(nameof(IconColour));
            }
        }

        Color _menuIconColour = Color.White;
        public Color MenuIconColour
        {
            get
            {
                return _menuIconColour;
            }
            set
            {
                _menuIconColour = value;
                this.RaisePropertyChanged(nameof(MenuIconColour));
            }
        }

        Color _pageBGColour;
        public Color PageBGColour
        {
            get
            {
                return _pageBGColour;
            }

            set
            {
                _pageBGColour = value;
                this.RaisePropertyChanged(nameof(PageBGColour));
            }
        }

        public Color SearchBarBG
        {
            get
            {
                return Color.Gray;
            }
        }

        bool _allowTouchEffect;
        public bool AllowTouchEffect
        {
            get
            {
                return _allowTouchEffect;
            }
            set
            {
                if (_allowTouchEffect == value) return;

                _allowTouchEffect = value;
                this.RaisePropertyChanged(nameof(AllowTouchEffect));
            }
        }

        /// <summary>
        /// Requires Application.Current, and its resources must hold the background key for the
        /// theme or the lookup throws. Unspecified and any other theme value fall back to the light
        /// background.
        /// </summary>
        public BaseViewModel()
        {
            clickRegulator = new ClickRegulator();

            IconColour = Color.Black;
            MenuIconColour = Color.White;

            AllowTouchEffect = true;
            switch (Xamarin.Forms.Application.Current.UserAppTheme)
            {
                case OSAppTheme.Unspecified:
                    PageBGColour = (Color)Xamarin.Forms.Application.Current.Resources["LightBackgroundColour"];
                    break;
                case OSAppTheme.Light:
                    PageBGColour = (Color)Xamarin.Forms.Application.Current.Resources["LightBackgroundColour"];
                    break;
                case OSAppTheme.Dark:
                    PageBGColour = (Color)Xamarin.Forms.Application.Current.Resources["DarkBackgroundColour"];
                    break;
                default:
                    PageBGColour = (Color)Xamarin.Forms.Application.Current.Resources["LightBackgroundColour"];
                    break;
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // GetIconColour first sets IconColour to transparent, and this assignment then applies
            // the theme colour, so bindings see two changes.
            IconColour = GetIconColour();
            MenuIconColour = Color.White;
            this.RaisePropertyChanged(nameof(IconColour));
            // The subscriptions are keyed on this page model, so they go with it once its page is
            // gone.
            MessagingCenter.Subscribe<Application, bool>(this, Events.Searching, (s, e) =>
            {
                IsSearching = e;
            });
            MessagingCenter.Subscribe<ITMDBService>(this, Events.LanguageChanged, (ea) =>
            {
                SetLabelTexts();
            });
            // Flyout messages, such as the one MovieResultsListViewModel sends when it appears,
            // reset the icon colours in every subscribed page model.
            MessagingCenter.Instance.Subscribe<Application, bool>(this, Events.Flyout, (s, e) =>
            {
                IconColour = GetIconColour();
                MenuIconColour = Color.White;
            });
        }

        protected async override void ViewIsAppearing(object sender, EventArgs e) 
        {
            base.ViewIsAppearing(sender, e);
            // MasterDetail exists only once startUp has finished; the splash page appears before.
            await App.startUp;
            ((FlyoutPage)App.MasterDetail).IsGestureEnabled = false;
            // After the 500 ms pause, MenuIconColour goes transparent and then back to white, and
            // IconColour is recomputed, each with an explicit change notification.
            await Task.Delay(500);
            MenuIconColour = Color.Transparent;
            IconColour = GetIconColour();
            this.RaisePropertyChanged(nameof(IconColour));
            MenuIconColour = Color.White;
            this.RaisePropertyChanged(nameof(MenuIconColour));
        }

        /// <summary>
        /// Maps the user theme to an icon colour: white only for Dark, black for Light, Unspecified
        /// or any other value. As a side effect it first sets IconColour to transparent, so a
        /// caller that assigns the result to IconColour makes the bound icon pass through
        /// transparent.
        /// </summary>
        protected Color GetIconColour()
        {
            IconColour = Color.Transparent;

            switch (Xamarin.Forms.Application.Current.UserAppTheme)
            {
                case OSAppTheme.Unspecified:
                    return Color.Black;
                case OSAppTheme.Light:
                    return Color.Black;
                case OSAppTheme.Dark:
                    return Color.White;
            }

            return Color.Black;
        }

        /// <summary>
        /// For each entry in App.TMDBService.LabelTexts, reflection looks up a property of that
        /// name on the runtime type and sets it to the English text or the translation. Names with
        /// no matching property are skipped by the null-conditional. Raising LabelText afterwards
        /// makes indexer bindings call GetLabelText again.
        /// </summary>
        void SetLabelTexts()
        {
            if(App.TMDBService.UsingEnglish())
                App.TMDBService.LabelTexts.ToList().ForEach(lt => this.GetType().GetProperty(lt.PropertyName)?.SetValue(this, lt.English));
            else
                App.TMDBService.LabelTexts.ToList().ForEach(lt => this.GetType().GetProperty(lt.PropertyName)?.SetValue(this, lt.Translation));
            this.RaisePropertyChanged(nameof(LabelText));
        }
    }
}
