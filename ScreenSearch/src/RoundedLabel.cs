/*
 * Defines a Label with three bindable properties. The radius and the background colour are only
 * stored here for a platform renderer to read. HideWhenZero is acted on here: UpdateVisibility
 * runs when HideWhenZero changes and again on every change of Text. The file also declares an
 * effect that hooks a search bar to platform styling by name.
 */
using Xamarin.Forms;

namespace ScreenSearch
{
    /// <summary>
    /// A label on a rounded background, drawn by the platform's renderer; with HideWhenZero it
    /// hides while its text is "0".
    /// </summary>
    public class RoundedLabel : Label
    {
        public static readonly BindableProperty RoundedRadiusProperty = BindableProperty.Create(nameof(RoundedRadius), typeof(double), typeof(RoundedLabel), 0d);

        public static readonly BindableProperty RoundedBackgroundColorProperty = BindableProperty.Create(nameof(RoundedBackgroundColor), typeof(Color), typeof(RoundedLabel), Color.Default);

        /// <summary>
        /// The callback applies the rule as soon as the flag changes, so turning it on while the
        /// text is already "0" hides the label at once.
        /// </summary>
        public static readonly BindableProperty HideWhenZeroProperty = BindableProperty.Create(nameof(HideWhenZero), typeof(bool), typeof(RoundedLabel), false, propertyChanged: (b, o, n) => ((RoundedLabel)b).UpdateVisibility());

        public double RoundedRadius
        {
            get { return (double)GetValue(RoundedRadiusProperty); }
            set { SetValue(RoundedRadiusProperty, value); }
        }

        public Color RoundedBackgroundColor
        {
            get { return (Color)GetValue(RoundedBackgroundColorProperty); }
            set { SetValue(RoundedBackgroundColorProperty, value); }
        }

        public bool HideWhenZero
        {
            get { return (bool)GetValue(HideWhenZeroProperty); }
            set { SetValue(HideWhenZeroProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Comparing the property name catches every Text change, including changes made by
            // bindings.
            if (propertyName == TextProperty.PropertyName)
            {
                UpdateVisibility();
            }
        }

        void UpdateVisibility()
        {
            if (HideWhenZero)
            {
                // Only the exact text "0" hides the label. "0.0", " 0" or a null text all give
                // true and keep the label visible.
                IsVisible = Text != "0";
            }
        }
    }

    /// <summary>
    /// Marks a search bar for the platform's search bar styling.
    /// </summary>
    public class SearchBarEffect : RoutingEffect
    {
        /// <summary>
        /// RoutingEffect looks up the platform effect by this full name. It has to equal the
        /// platform's resolution group name and export id joined by a dot.
        /// </summary>
        public SearchBarEffect() : base("ScreenSearch.SearchBarEffect")
        {
        }
    }
}
