using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch.Pages
{
    /// <summary>
    /// The flyout menu; its entries run BaseViewModel's menu commands.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();
        }
    }
}
