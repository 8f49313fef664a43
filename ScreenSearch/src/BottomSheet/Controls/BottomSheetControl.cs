/*
 * Builds a bottom-aligned view that hides itself when constructed and holds a PanContainer, whose
 * content always follows SheetContent. OpenSheetOnMainThread sets the sheet's height and its
 * starting offset from SheetHeight, then makes it visible. It then slides the sheet up into place
 * on the main thread.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BottomSheet.Controls
{
    /// <summary>
    /// A sheet of SheetHeight that holds SheetContent in a PanContainer; it stays hidden until
    /// OpenSheetOnMainThread brings it into view.
    /// </summary>
    public class BottomSheetControl : ContentView
    {
        public static readonly BindableProperty SheetHeightProperty = BindableProperty.Create(nameof(SheetHeight), typeof(double), typeof(BottomSheetControl), 0d);

        /// <summary>
        /// The callback passes each new SheetContent straight to the PanContainer, which is this
        /// view's Content, so the sheet shows whatever was set last.
        /// </summary>
        public static readonly BindableProperty SheetContentProperty = BindableProperty.Create(nameof(SheetContent), typeof(View), typeof(BottomSheetControl), propertyChanged: (b, o, n) => ((BottomSheetControl)b)._panContainer.Content = (View)n);

        readonly PanContainer _panContainer = new PanContainer();

        public BottomSheetControl()
        {
            IsVisible = false;
            // End alignment pins the sheet to the bottom of its parent, so an offset of
            // SheetHeight puts it just below the visible edge.
            VerticalOptions = LayoutOptions.End;
            Content = _panContainer;
        }

        public double SheetHeight
        {
            get { return (double)GetValue(SheetHeightProperty); }
            set { SetValue(SheetHeightProperty, value); }
        }

        public View SheetContent
        {
            get { return (View)GetValue(SheetContentProperty); }
            set { SetValue(SheetContentProperty, value); }
        }

        public Task OpenSheetOnMainThread()
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // The height and offset are set before IsVisible, so the sheet first appears fully
                // off-screen. For example, with a SheetHeight of 300 it starts at TranslationY 300
                // and slides to 0 over 250 ms. The returned task ends when the slide has finished.
                HeightRequest = SheetHeight;
                TranslationY = SheetHeight;
                IsVisible = true;
                await this.TranslateTo(0, 0, 250, Easing.CubicOut);
            });
        }
    }
}
