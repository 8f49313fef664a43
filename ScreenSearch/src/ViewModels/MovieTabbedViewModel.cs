/*
 * Phone movie detail page model; it adds nothing to MovieViewModel.
 */
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class MovieTabbedViewModel : MovieViewModel
    {
        public MovieTabbedViewModel()
        {
        }
    }
}
