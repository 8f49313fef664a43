/*
 * Xamarin.Forms view whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVListView : ContentView
    {
        public TVListView()
        {
            // Loads the XAML-declared elements into this view.
            InitializeComponent();
        }
    }
}
