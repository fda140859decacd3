// Stand-in for the Windows Phone runtime: brushes, images and transforms of System.Windows.Media, held as values and never drawn.
namespace System.Windows.Media
{
    public readonly record struct Color(byte A, byte R, byte G, byte B);

    /// <summary>
    /// Only Black and White exist here; Silverlight's Colors also has others, such as Red and
    /// Transparent.
    /// </summary>
    public static class Colors
    {
        public static Color Black => new Color(255, 0, 0, 0);
        public static Color White => new Color(255, 255, 255, 255);
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public class Brush : DependencyObject
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }

        public Color Color { get; }
    }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
        public Stretch Stretch { get; set; }
    }

    public class ImageSource : DependencyObject
    {
    }

    public class Transform : DependencyObject
    {
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
    }

    public class Projection : DependencyObject
    {
    }

    public class PlaneProjection : Projection
    {
        public double CenterOfRotationY { get; set; } = 0.5;
        public double RotationY { get; set; }
        public double GlobalOffsetZ { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    // the image is named, not read: there is no renderer
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }

        public Uri UriSource { get; }
    }
}
