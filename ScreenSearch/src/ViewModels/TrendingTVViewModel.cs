/*
 * TV list of trending shows: after the base setup, Init builds a paged caller that fills Results
 * from the service's trending query.
 */
using ScreenSearch.Helpers;
using ScreenSearch.Models;
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class TrendingTVViewModel : TVResultsListViewModel
    {
        public TrendingTVViewModel() { }

        public override void Init(object initData)
        {
            base.Init(initData);

            pacResults = new PagedAPICaller<TVListResult>(Results, App.TMDBService.GetTVTrendingAsync);
        }
    }
}
