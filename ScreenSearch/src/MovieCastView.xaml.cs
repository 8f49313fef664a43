/*
 * View whose constructor builds its layout from XAML compiled at build time, as the attribute on
 * the class requests. It also declares handlers matching the success, finish and error events of a
 * cached image.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace ScreenSearch
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MovieCastView : ContentView
	{
		public MovieCastView()
		{
			// Creates the elements declared in the XAML, so named elements are available only
			// after this call.
			InitializeComponent();
		}

		void CachedImage_Success(object sender, CachedImageEvents.SuccessEventArgs e)
		{
		}

		void CachedImage_Finish(object sender, CachedImageEvents.FinishEventArgs e)
		{
		}

		void CachedImage_Error(object sender, CachedImageEvents.ErrorEventArgs e)
		{
		}
	}
}
