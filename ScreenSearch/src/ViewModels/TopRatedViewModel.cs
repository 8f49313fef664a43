/*
 * Movie list of top-rated titles: after the base setup, Init builds a paged caller that fills
 * Results from the service's top-rated query.
 */
using ScreenSearch.Helpers;
using ScreenSearch.Models;
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class TopRatedViewModel : MovieResultsListViewModel
    {
        public TopRatedViewModel() { }

        public override void Init(object initData)
        {
            base.Init(initData);

            pacResults = new PagedAPICaller<MovieListResult>(Results, App.TMDBService.GetMoviesTopRatedAsync);
        }
    }
}
