/*
 * Code-behind for a build-time-compiled XAML content view; its constructor just builds the
 * markup's element tree and adds no logic.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BioViewScrollable : ContentView
    {
        public BioViewScrollable()
        {
            InitializeComponent();
        }
    }
}
