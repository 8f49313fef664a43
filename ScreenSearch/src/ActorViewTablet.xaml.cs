/*
 * Code-behind for a XAML content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ScreenSearch {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActorViewTablet : ContentView {
        public ActorViewTablet() {
            // Builds the controls declared in the XAML before the view is used.
            InitializeComponent();
        }
    }
}
