/*
 * Xamarin.Forms page whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TrendingTVPage : ContentPage
	{
		public TrendingTVPage()
		{
			// Builds the XAML-declared controls, which must exist before use.
			InitializeComponent();
		}
	}
}
