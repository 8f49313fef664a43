/*
 * Code-behind for a tablet content view; the attribute compiles its paired XAML at build time, and
 * the constructor builds that layout.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using System.Runtime.CompilerServices;

namespace ScreenSearch
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class TVDetailsViewTablet : ContentView
    {
        public TVDetailsViewTablet ()
        {
            // Generated from the XAML; without this call none of the view's declared elements
            // would exist.
            InitializeComponent ();
        }
    }
}
