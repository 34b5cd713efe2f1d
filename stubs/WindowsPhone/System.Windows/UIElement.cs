// Stand-in for Silverlight's element base classes (DependencyObject, UIElement, FrameworkElement) and
// the small value types around them. Elements are plain objects: they keep their properties and
// raise their events when told; nothing is laid out or drawn.
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Collapsed,
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch,
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch,
    }

    public enum TextWrapping
    {
        NoWrap,
        Wrap,
    }

    public struct Thickness
    {
        public Thickness(double uniformLength)
            : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }
    }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>
    /// Names a property of an element for BindingOperations.SetBinding.
    /// </summary>
    public sealed class DependencyProperty
    {
        internal DependencyProperty(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public class DependencyObject
    {
        public Dispatcher Dispatcher
        {
            get { return Dispatcher.UIDispatcher; }
        }
    }

    public class UIElement : DependencyObject
    {
        private double opacity = 1.0;
        private bool isHitTestVisible = true;

        public Visibility Visibility { get; set; }

        public double Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }

        public bool IsHitTestVisible
        {
            get { return isHitTestVisible; }
            set { isHitTestVisible = value; }
        }

        public Transform RenderTransform { get; set; }

        public event EventHandler<GestureEventArgs> Tap;

        public event MouseButtonEventHandler MouseLeftButtonUp;

        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;

        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// Raises Tap as a touch on this element would.
        /// </summary>
        internal void RaiseTap(GestureEventArgs e)
        {
            Tap?.Invoke(this, e);
        }

        internal void RaiseMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            MouseLeftButtonUp?.Invoke(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        private readonly ResourceDictionary resources = new ResourceDictionary();
        private double width = double.NaN;
        private double height = double.NaN;

        /// <summary>
        /// Names registered by the XAML loaded onto this element (its name scope), for FindName.
        /// </summary>
        internal Dictionary<string, object> NameScope;

        public string Name { get; set; }

        /// <summary>
        /// The element that holds this one (a panel, content control or page).
        /// </summary>
        internal DependencyObject Parent;

        public ResourceDictionary Resources
        {
            get { return resources; }
        }

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        public Thickness Margin { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public Style Style { get; set; }

        /// <summary>
        /// The element named name in the name scope this element belongs to (the XAML it was built
        /// from), else null.
        /// </summary>
        public object FindName(string name)
        {
            for (DependencyObject e = this; e != null; e = (e as FrameworkElement)?.Parent)
            {
                var scope = (e as FrameworkElement)?.NameScope;
                if (scope != null)
                {
                    object found;
                    return scope.TryGetValue(name, out found) ? found : null;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A style named in XAML; its setters are not applied (nothing is drawn).
    /// </summary>
    public class Style
    {
    }
}
