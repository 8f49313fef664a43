/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActorView : ContentView
    {
        public ActorView()
        {
            // Builds the elements declared in XAML, which stay unset until this runs.
            InitializeComponent();
        }
    }
}
