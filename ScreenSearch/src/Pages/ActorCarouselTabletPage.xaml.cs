/*
 * Code-behind for a XAML page whose constructor only builds its markup.
 */
using PanCardView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActorCarouselTabletPage : ContentPage
    {
        public ActorCarouselTabletPage()
        {
            // Builds the XAML-declared views; named elements stay null before this call.
            InitializeComponent();
        }
    }
}
