// Stand-in for Silverlight's System.Windows.Shapes: the rectangle the pages' XAML places (not drawn).
using System.Windows.Media;

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
    }

    public sealed class Rectangle : Shape
    {
    }
}
