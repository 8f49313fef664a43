/*
 * Code-behind for a content view whose layout and content come entirely from its compiled XAML.
 */
using DarkIce.Toolkit.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovieSimilarView : ContentView
    {
        public MovieSimilarView()
        {
            // Builds the children defined in the XAML, so it must run before they are used.
            InitializeComponent();
        }
    }
}
