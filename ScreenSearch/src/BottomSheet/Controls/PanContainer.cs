/*
 * Declares a ContentView subclass that currently adds nothing beyond its base view.
 */
using Xamarin.Forms;

namespace BottomSheet.Controls
{
    public class PanContainer : ContentView
    {
        public PanContainer() { }
    }
}
