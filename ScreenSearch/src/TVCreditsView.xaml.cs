/*
 * Code-behind for a Xamarin.Forms content view whose layout comes entirely from compiled XAML and
 * which adds no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;

using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using XFShapeView;
using FFImageLoading.Svg.Forms;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVCreditsView : ContentView
    {
        public TVCreditsView()
        {
            // Builds the elements declared in the XAML, so named children exist only after this
            // call returns.
            InitializeComponent();
        }
    }
}
