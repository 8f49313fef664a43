/*
 * Content view whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVCastView : ContentView
    {
        public TVCastView()
        {
            // Builds the view tree declared in the XAML.
            InitializeComponent();
        }
    }
}
