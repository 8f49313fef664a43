/*
 * Code-behind for a reusable Xamarin.Forms view with build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovieCreditsView : ContentView
    {
        public MovieCreditsView()
        {
            // Builds the XAML layout; named elements stay null before this.
            InitializeComponent();
        }
    }
}
