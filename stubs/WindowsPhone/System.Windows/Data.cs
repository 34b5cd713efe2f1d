// Stand-in for Silverlight's System.Windows.Data: the value converter interface and one-time
// bindings to a property path of an explicit Source (there is no data context or change tracking).
using System.Globalization;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
    }

    public class Binding : BindingBase
    {
        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public object Source { get; set; }

        /// <summary>
        /// The value at the end of Path, read property by property from Source.
        /// </summary>
        internal object Evaluate()
        {
            object value = Source;
            foreach (string part in (Path ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                value = value?.GetType().GetProperty(part)?.GetValue(value);
            }
            return value;
        }
    }

    public static class BindingOperations
    {
        /// <summary>
        /// Sets the target's property to the binding's value now.
        /// </summary>
        public static void SetBinding(DependencyObject target, DependencyProperty dp, BindingBase binding)
        {
            target.GetType().GetProperty(dp.Name).SetValue(target, ((Binding)binding).Evaluate());
        }
    }
}
