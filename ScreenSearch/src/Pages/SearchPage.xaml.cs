/*
 * Page code-behind whose XAML layout is compiled at build time and adds no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ScreenSearch.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        public SearchPage()
        {

            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();

        }
    }
}
