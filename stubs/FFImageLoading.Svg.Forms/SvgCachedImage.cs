// Stand-in for FFImageLoading.Svg.Forms: an SVG image is a CachedImage here.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
