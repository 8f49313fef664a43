using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovieDetailsView
    {
    }
}
