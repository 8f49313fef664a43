/*
 * A content view compiled from XAML at build time; its code-behind only loads the layout defined
 * in markup.
 */
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;

namespace ScreenSearch
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReviewsView : ContentView
	{

		public ReviewsView()
		{
			// Named XAML elements stay null until this call builds them.
			InitializeComponent();	
		}
		
	}


}
