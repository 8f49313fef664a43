/*
 * A Xamarin.Forms content view whose layout is declared in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVView : ContentView
    {
        public TVView()
        {
            // Builds the XAML-declared child elements into this view.
            InitializeComponent();
        }
    }
}
