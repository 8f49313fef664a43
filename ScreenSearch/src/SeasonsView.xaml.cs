/*
 * Code-behind for a content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeasonsView : ContentView
    {
        public SeasonsView()
        {
            // Creates the XAML-declared child elements.
            InitializeComponent();
        }
    }
}
