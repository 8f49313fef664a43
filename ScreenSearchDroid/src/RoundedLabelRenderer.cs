/*
 * Renders RoundedLabel elements on Android as single-line text on a GradientDrawable rectangle
 * filled and stroked in RoundedBackgroundColor, with corner radius taken from RoundedRadius or,
 * when that is zero, from half the desired height, converted from dp to pixels.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.App;
using XFShapeView.Droid;
using ScreenSearch.Models;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

[assembly: ExportRenderer(typeof(ScreenSearch.RoundedLabel), typeof(ScreenSearch.Droid.RoundedLabelRenderer))]

namespace ScreenSearch.Droid
{
    public class RoundedLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        #region Constructors

        private Android.Graphics.Drawables.GradientDrawable _gradientBackground;

        public RoundedLabelRenderer(Android.Content.Context context) : base(context)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            // Other Label types keep the default rendering with no background.
            if (!(Element is RoundedLabel rLabel))
            {
                return;
            }

            rLabel.MaxLines = 1;

            _gradientBackground = new Android.Graphics.Drawables.GradientDrawable();

            _gradientBackground.SetShape(Android.Graphics.Drawables.ShapeType.Rectangle);
            _gradientBackground.SetColor(rLabel.RoundedBackgroundColor.ToAndroid());
            // The 4-pixel stroke matches the fill colour, so it widens the shape without showing a
            // separate border.
            _gradientBackground.SetStroke(4, rLabel.RoundedBackgroundColor.ToAndroid());

            if (rLabel.RoundedRadius == 0)
            {
                // A zero radius means half the desired height: a 40-unit height gives 20, rounding
                // the ends fully.
                var size = GetDesiredSize((int)rLabel.Width, (int)rLabel.Height);
                _gradientBackground.SetCornerRadius(DpToPixels(Context, Convert.ToSingle(size.Request.Height / 2)));
            }
            else
            {
                _gradientBackground.SetCornerRadius(DpToPixels(Context, Convert.ToSingle(rLabel.RoundedRadius)));
            }

            base.OnElementChanged(e);

            // Text shorter than two characters gets 20 px side padding, else 15; null Text
            // compares false and gets 15.
            Control.SetPadding((rLabel.Text?.Length < 2) ? 20 : 15, 0, (rLabel.Text?.Length < 2) ? 20 : 15, 0);
            Control.SetBackground(_gradientBackground);
        }

        #endregion Methods

        #region Static Functionality

        public static float DpToPixels(Android.Content.Context context, float valueInDp)
        {
            // Scales by display density: 10 dp at density 2 gives 20 px.
            Android.Util.DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, valueInDp, metrics);
        }

        #endregion Static Functionality
    }
}
