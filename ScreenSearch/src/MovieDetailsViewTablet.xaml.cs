/*
 * Code-behind for a view whose XAML, compiled at build time, is loaded by the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovieDetailsViewTablet
    {
        public MovieDetailsViewTablet()
        {
            // Builds the elements declared in this view's XAML markup.
            InitializeComponent();
        }
    }
}
