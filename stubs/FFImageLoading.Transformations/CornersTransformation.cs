// Stand-in for FFImageLoading.Transformations: keeps the corner settings; nothing is drawn.
namespace FFImageLoading.Transformations
{
    public enum CornerTransformType
    {
        AllRounded,
    }

    public class CornersTransformation : ITransformation
    {
        public CornerTransformType CornersTransformType { get; set; }

        public double CropHeightRatio { get; set; }

        public double CropWidthRatio { get; set; }
    }
}
