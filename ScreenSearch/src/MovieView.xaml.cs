/*
 * Code-behind for a XAML content view whose markup is compiled at build time and loaded in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovieView : ContentView
    {
        public MovieView()
        {
            InitializeComponent();
        }
    }
}
