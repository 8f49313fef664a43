using ScreenSearch.Models;
using ScreenSearch.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeasonView : ContentView
    {
        SeasonDisplayViewModel vm = new SeasonDisplayViewModel();

        public SeasonView(SeasonModel season)
        {
            InitializeComponent();

            // Replaces the field's default view model with one built from this season before
            // binding.
            vm = new SeasonDisplayViewModel( season);

            BindingContext = vm;
        }
    }
}
