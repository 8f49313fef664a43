/*
 * Code-behind for a XAML-compiled page whose constructor only loads the page's markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using PanCardView.Processors;

namespace ScreenSearch.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActorCarouselPage : ContentPage
    {
        public ActorCarouselPage()
        {
            // Builds the page from XAML; named elements are null until this call returns.
            InitializeComponent();
        }
    }
}
