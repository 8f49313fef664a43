/*
 * Phone TV detail model; all behaviour comes from TVViewModel.
 */
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class TVTabbedViewModel : TVViewModel
    {
        public TVTabbedViewModel() { }
    }
}
