/*
 * Gives the shared movie results list a pager over the now-playing movie request, created only
 * after base initialization has run.
 */
namespace ScreenSearch.ViewModels
{
    public class NowPlayingViewModel : MovieResultsListViewModel
    {
        public NowPlayingViewModel()
        {
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            pacResults = new Helpers.PagedAPICaller<Models.MovieListResult>(Results, App.TMDBService.GetMoviesNowPlayingAsync);
        }

    }
}
