/*
 * Gives the shared movie results list a pager over the popular movie request, created only after
 * base initialization has run.
 */
namespace ScreenSearch.ViewModels
{
    public class PopularViewModel : MovieResultsListViewModel
    {
        public PopularViewModel()
        {
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            pacResults = new Helpers.PagedAPICaller<Models.MovieListResult>(Results, App.TMDBService.GetMoviesPopularAsync);
        }
    }
}
