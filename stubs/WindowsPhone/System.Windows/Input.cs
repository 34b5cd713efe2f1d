// Stand-in for Silverlight's System.Windows.Input: the touch, manipulation and mouse event arguments
// elements raise, and the input scope of a text box.
namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Where the touch was; nothing is laid out, so it is the same for every element.
        /// </summary>
        internal Point Position;

        public Point GetPosition(UIElement relativeTo)
        {
            return Position;
        }
    }

    public sealed class ManipulationStartedEventArgs : RoutedEventArgs
    {    }

    public sealed class ManipulationCompletedEventArgs : RoutedEventArgs
    {    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseButtonEventArgs : RoutedEventArgs
    {    }

    /// <summary>
    /// Which on-screen keyboard a text box asks for (XAML: InputScope="Number").
    /// </summary>
    public class InputScope
    {
        internal string NameValue;
    }
}
