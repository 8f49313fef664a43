/*
 * Code-behind for a Xamarin.Forms content view whose XAML is compiled at build time; construction
 * only builds the declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BioView : ContentView
    {
        public BioView()
        {
            InitializeComponent();
        }
    }
}
