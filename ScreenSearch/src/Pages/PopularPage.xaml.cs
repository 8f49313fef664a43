/*
 * Code-behind page that, like its sibling, does nothing but build the view declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopularPage : ContentPage
    {
        public PopularPage()
        {
            InitializeComponent();
        }
    }
}
