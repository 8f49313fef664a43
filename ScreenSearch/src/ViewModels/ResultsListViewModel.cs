/*
 * Keeps a bindable list of T results with a total count, a warning text and a column width, and
 * leaves fetching to a PagedAPICaller that subclasses build over Results and assign to pacResults
 * in Init. pacResults must be set before the view appears, because appearing runs
 * GetResultsCommand, which reads it. The first page is requested only while the pager's page
 * number is zero, and later pages when the last item of Results comes into view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ScreenSearch.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class ResultsListViewModel<T> : BaseViewModel where T : class
    {
        private int totalResults;
        public int TotalResults 
        {
            get {
                return totalResults;
            }
            set {
                if(totalResults == value)
                        return;

                totalResults = value;
                // HasResults and NoResults are computed from TotalResults, so their changes are
                // raised here too; an unchanged value raises nothing.
                RaisePropertyChanged(nameof(HasResults));
                RaisePropertyChanged(nameof(NoResults));
                RaisePropertyChanged(nameof(TotalResults));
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


        private Helpers.PagedAPICaller<T> paginator;
        public Helpers.PagedAPICaller<T> pacResults
        {
            get
            {
                return paginator;
            }
            set
            {
                if (Equals(pacResults, value))
                    return;

                paginator = value;
                RaisePropertyChanged(nameof(pacResults));
            }
        }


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


        private ObservableCollection<T> resultsList = new ObservableCollection<T>();

        public ResultsListViewModel()
        {
            // Tablets get a star-sized column with weight 4, other idioms an auto-sized one.
            GridCol = Device.Idiom == TargetIdiom.Tablet ? new GridLength(4, GridUnitType.Star) : new GridLength(1, GridUnitType.Auto);
        }

        public ObservableCollection<T> Results
        {
            get
            {
                return resultsList;
            }
            set
            {
                if (Equals(Results, value))
                    return;

                resultsList = value;
                RaisePropertyChanged(nameof(Results));
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Runs on every appearance, but GetResultsCommand fetches only while no page is
            // loaded, so coming back to the view does not reload.
            GetResultsCommand.Execute(null);
        }


        #region Commands

        /// <summary>
        /// A new Command is built on each read. Count and warning are copied from the pager only
        /// after the first page, so later pages leave them as they were.
        /// </summary>
        public Command GetResultsCommand => new Command(async () =>
        {
            if (pacResults.CurrentPageNo == 0)
            {
                await pacResults.GetNextPageAsync();
                TotalResults = pacResults.TotalResults;
                WarningText = pacResults.WarningText;

                // Raised even when TotalResults did not change, so bindings refresh after the
                // first fetch in every case.
                RaisePropertyChanged(nameof(HasResults));
                RaisePropertyChanged(nameof(Results));
            }

        });

        public Command GetResultsNextPageCommand => new Command(async () =>
        {
            // Fetches with no page or position check of its own.
            await pacResults.GetNextPageAsync();
        });

        public Command ItemAppearingCommand => new Command<ItemVisibilityEventArgs>(GetNextPage);
        private async void GetNextPage(ItemVisibilityEventArgs e)
        {
            // Needs more than one page, a page not yet loaded, and the shown item to be the last
            // in Results; e.g. with 3 pages, page 1 loaded and 20 items, the item at index 19
            // starts page 2.
            if (pacResults.TotalPages > 1 && pacResults.CurrentPageNo < pacResults.TotalPages && Results.IndexOf(e.Item as T) == Results.Count - 1)
            {
                await pacResults.GetNextPageAsync();
            }
        }

        #endregion
    }
}
