/*
 * A content page whose whole user interface is declared in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovieTabbedPage : ContentPage
    {
        public MovieTabbedPage()
        {
            // Builds the controls declared in XAML; they cannot be used before this call.
            InitializeComponent();
        }
    }
}
