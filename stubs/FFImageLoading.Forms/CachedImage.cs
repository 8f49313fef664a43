// Stand-in for FFImageLoading.Forms: an image view that keeps its source; the device stand-in
// draws nothing, so no image is fetched or decoded.
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace FFImageLoading
{
    /// <summary>
    /// A transformation applied to a loaded image.
    /// </summary>
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);

        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Aspect Aspect
        {
            get { return (Aspect)GetValue(AspectProperty); }
            set { SetValue(AspectProperty, value); }
        }

        public bool DownsampleToViewSize
        {
            get { return (bool)GetValue(DownsampleToViewSizeProperty); }
            set { SetValue(DownsampleToViewSizeProperty, value); }
        }

        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }

    public static class CachedImageEvents
    {
        /// <summary>
        /// These argument classes carry nothing in this stub, while in FFImageLoading the success
        /// arguments carry the image information and loading result, and the error arguments carry
        /// the exception.
        /// </summary>
        public class SuccessEventArgs : EventArgs
        {
        }

        public class FinishEventArgs : EventArgs
        {
        }

        public class ErrorEventArgs : EventArgs
        {
        }
    }

    /// <summary>
    /// A http(s) address becomes a URI source, anything else a file source.
    /// </summary>
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            if (value.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || value.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return ImageSource.FromUri(new Uri(value));
            }
            return ImageSource.FromFile(value);
        }
    }
}
