/*
 * Renders every Xamarin.Forms SearchBar on Android and, once the native control exists, makes the
 * platform search plate behind the text field transparent.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using ScreenSearch.Droid;
using ScreenSearch.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SearchBar), typeof(CustomSearchBarRenderer))]

namespace ScreenSearch.Droid.Renderers
{
    class CustomSearchBarRenderer : SearchBarRenderer
    {
        public CustomSearchBarRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // Looks up the framework search plate by resource name; guarded by the Control
                // check above.
                var searchPlateId = Resources.GetIdentifier("android:id/search_plate", null, null);
                var plate = Control.FindViewById(searchPlateId);
                plate.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }

        }
    }
}
