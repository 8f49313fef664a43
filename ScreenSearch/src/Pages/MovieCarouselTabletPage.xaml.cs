/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovieCarouselTabletPage : ContentPage
    {
        public MovieCarouselTabletPage()
        {
            // Builds the XAML-declared controls, which stay null until this runs.
            InitializeComponent();
        }
    }
}
