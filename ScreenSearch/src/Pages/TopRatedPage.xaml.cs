/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads the layout defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopRatedPage : ContentPage
    {
        public TopRatedPage()
        {
            InitializeComponent();
        }
    }
}
