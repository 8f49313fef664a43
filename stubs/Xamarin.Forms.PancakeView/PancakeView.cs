// Stand-in for Xamarin.Forms.PancakeView: a content view that keeps its corners, border and
// gradient; the device stand-in draws nothing.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty BorderProperty = BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Border Border
        {
            get { return (Border)GetValue(BorderProperty); }
            set { SetValue(BorderProperty, value); }
        }

        /// <summary>
        /// These three are plain properties here, so bindings and styles cannot set them, whereas
        /// PancakeView makes them bindable properties.
        /// </summary>
        public Point BackgroundGradientStartPoint { get; set; }

        public Point BackgroundGradientEndPoint { get; set; }

        public GradientStopCollection BackgroundGradientStops { get; set; } = new GradientStopCollection();
    }

    public class Border
    {
        public Color Color { get; set; }

        public int Thickness { get; set; }
    }

    public class GradientStop : BindableObject
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(GradientStop), Color.Default);

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public float Offset { get; set; }
    }

    public class GradientStopCollection : List<GradientStop>
    {
    }

    /// <summary>
    /// {pcv:BorderMarkup Color=…, Thickness=…}
    /// </summary>
    public class BorderMarkupExtension : IMarkupExtension<Border>
    {
        public Color Color { get; set; }

        public int Thickness { get; set; }

        public Border ProvideValue(IServiceProvider serviceProvider) => new Border { Color = Color, Thickness = Thickness };

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    /// <summary>
    /// {pcv:Border Color=…, Thickness=…}, the same markup under the border's own name.
    /// </summary>
    public class BorderExtension : BorderMarkupExtension
    {
    }
}
