// Stand-in for Silverlight's System.Windows.Controls: the controls the phone pages and their XAML use.
// They keep their properties and raise their events when told; nothing is laid out or drawn.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation
    {
        Vertical,
        Horizontal,
    }

    public enum ScrollBarVisibility
    {
        Disabled,
        Auto,
        Hidden,
        Visible,
    }

    /// <summary>
    /// The children of a panel; an element added here gets the panel as its Parent.
    /// </summary>
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            if (item is FrameworkElement child)
            {
                child.Parent = owner;
            }
        }
    }

    public class Panel : FrameworkElement
    {
        private readonly UIElementCollection children;

        public Panel()
        {
            children = new UIElementCollection(this);
        }

        public Brush Background { get; set; }

        public UIElementCollection Children
        {
            get { return children; }
        }
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; }
    }

    public enum GridUnitType
    {
        Auto,
        Pixel,
        Star,
    }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }

        public GridUnitType GridUnitType { get; }
    }

    public class Grid : Panel
    {
        private static readonly ConditionalWeakTable<UIElement, int[]> cells = new ConditionalWeakTable<UIElement, int[]>();
        private readonly List<RowDefinition> rowDefinitions = new List<RowDefinition>();
        private readonly List<ColumnDefinition> columnDefinitions = new List<ColumnDefinition>();

        public List<RowDefinition> RowDefinitions
        {
            get { return rowDefinitions; }
        }

        public List<ColumnDefinition> ColumnDefinitions
        {
            get { return columnDefinitions; }
        }

        private static int[] Cell(UIElement element)
        {
            return cells.GetValue(element, e => new[] { 0, 0, 1, 1 });
        }

        public static void SetRow(UIElement element, int value)
        {
            Cell(element)[0] = value;
        }

        public static void SetColumn(UIElement element, int value)
        {
            Cell(element)[1] = value;
        }

        public static void SetRowSpan(UIElement element, int value)
        {
            Cell(element)[2] = value;
        }

        public static void SetColumnSpan(UIElement element, int value)
        {
            Cell(element)[3] = value;
        }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Control : FrameworkElement
    {
        private bool isEnabled = true;

        public Brush Foreground { get; set; }

        public Brush Background { get; set; }

        public FontFamily FontFamily { get; set; }

        public double FontSize { get; set; }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                if (value is FrameworkElement child)
                {
                    child.Parent = this;
                }
            }
        }
    }

    public class UserControl : Control
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                if (value is FrameworkElement child)
                {
                    child.Parent = this;
                }
            }
        }
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// Raises Click as a press of the button would; a disabled button takes no press.
        /// </summary>
        internal void OnClick()
        {
            if (IsEnabled)
            {
                Click?.Invoke(this, new RoutedEventArgs());
            }
        }
    }

    public class Button : ButtonBase
    {
    }

    public class ToggleButton : ButtonBase
    {
        private bool? isChecked = false;

        /// <summary>
        /// False (unchecked) until set.
        /// </summary>
        public bool? IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; }
        }
    }

    public class CheckBox : ToggleButton
    {
    }

    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty("Text");

        private string text = string.Empty;

        /// <summary>
        /// Empty, not null, until set.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public Brush Foreground { get; set; }

        public double FontSize { get; set; }

        public TextWrapping TextWrapping { get; set; }
    }

    public class TextBox : Control
    {
        private string text = string.Empty;

        /// <summary>
        /// Empty, not null, until set.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public System.Windows.Input.InputScope InputScope { get; set; }

        public TextWrapping TextWrapping { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }

        public Stretch Stretch { get; set; }
    }

    /// <summary>
    /// Nothing is laid out, so the content never exceeds the viewport: the scrollable extent is 0
    /// and offsets stay at 0.
    /// </summary>
    public class ScrollViewer : ContentControl
    {
        public double HorizontalOffset { get; private set; }

        public double VerticalOffset { get; private set; }

        public double ScrollableWidth
        {
            get { return 0; }
        }

        public double ScrollableHeight
        {
            get { return 0; }
        }

        public void ScrollToHorizontalOffset(double offset)
        {
            HorizontalOffset = Math.Max(0, Math.Min(offset, ScrollableWidth));
        }

        public void ScrollToVerticalOffset(double offset)
        {
            VerticalOffset = Math.Max(0, Math.Min(offset, ScrollableHeight));
        }

        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }

        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }
    }

    public class ItemsControl : Control
    {
        public IEnumerable ItemsSource { get; set; }

        public DataTemplate ItemTemplate { get; set; }
    }

    public class Selector : ItemsControl
    {
        private int selectedIndex = -1;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value; }
        }

        /// <summary>
        /// The selected one of ItemsSource; null when none is.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                var list = new List<object>();
                foreach (object item in ItemsSource ?? new object[0])
                {
                    list.Add(item);
                }
                return selectedIndex >= 0 && selectedIndex < list.Count ? list[selectedIndex] : null;
            }
        }
    }

    public class ListBox : Selector
    {
    }

    public class RangeBase : Control
    {
        private double value;

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public double Value
        {
            get { return value; }
            // Value is not pulled into Minimum..Maximum here: with Maximum 10, setting 15 keeps 15
            // and ValueChanged reports 15, whereas Silverlight's RangeBase coerces it to 10.
            set
            {
                double old = this.value;
                this.value = value;
                if (old != value)
                {
                    ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>(old, value));
                }
            }
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;
    }

    public class Slider : RangeBase
    {
        public Orientation Orientation { get; set; }
    }
}

namespace System.Windows
{
    using System.Xml.Linq;

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }

    /// <summary>
    /// A template written in XAML; it keeps its XAML, which is not built (items are not drawn).
    /// </summary>
    public class DataTemplate
    {
        internal XElement Xaml;
    }
}
