using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ScreenSearch {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ActorViewTablet : global::Xamarin.Forms.ContentView {
        public ActorViewTablet() {
            // Builds the XAML tree; imgActor and gridActor stay null until then.
            this.InitializeComponent();
        }
    }
}
