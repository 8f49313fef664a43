/*
 * Code-behind for a XAML content page, compiled at build time, whose constructor only builds the
 * page from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using ScreenSearch.ViewModels;
using PanCardView.Controls;
using PanCardView;

namespace ScreenSearch.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVCarouselTabletPage : ContentPage
    {
        public TVCarouselTabletPage()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
