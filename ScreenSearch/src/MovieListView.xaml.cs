/*
 * Backs a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovieListView : ContentView
    {
        public MovieListView()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
