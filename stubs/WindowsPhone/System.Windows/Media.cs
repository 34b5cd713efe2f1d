// Stand-in for Silverlight's System.Windows.Media and System.Windows.Media.Imaging: brushes, colours,
// transforms and image sources as plain values (nothing of Silverlight is drawn).
namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public class Brush : DependencyObject
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class FontFamily
    {
        internal readonly string Source;

        public FontFamily(string familyName)
        {
            Source = familyName;
        }
    }

    public enum Stretch
    {
        None,
        Fill,
        Uniform,
    }

    public class Transform : DependencyObject
    {
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }

        public double CenterX { get; set; }

        public double CenterY { get; set; }
    }

    public sealed class CompositeTransform : Transform
    {
        public double TranslateY { get; set; }
    }

    public class ImageSource : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
    }

    /// <summary>
    /// An image named by URI (a resource of the app or a web address); it is only referred to, not
    /// decoded, as nothing of Silverlight is drawn.
    /// </summary>
    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }

        /// <summary>
        /// Takes the image from a stream; it is not decoded (nothing is drawn).
        /// </summary>
        public void SetSource(System.IO.Stream streamSource)
        {
            UriSource = null;
        }
    }

    /// <summary>
    /// A bitmap whose pixels (premultiplied ARGB, row-major) the app writes itself.
    /// </summary>
    public sealed class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            Pixels = new int[pixelWidth * pixelHeight];
        }

        public int[] Pixels { get; }

        /// <summary>
        /// Asks for the bitmap to be redrawn from Pixels; there is no Silverlight drawing here.
        /// </summary>
        public void Invalidate()
        {
        }
    }
}
