// Part of the Silverlight stand-in: the runtime XAML reader behind Application.LoadComponent and URI
// navigation. It reads a .xaml embedded in the app's assembly (named by its path, e.g.
// "Life/ModeSplash.xaml") and builds its elements onto the component: attributes become properties
// (converted from text), attached properties (Grid.Row) call the owner's Set method, event attributes
// hook the component's method of that name, x:Name fills the component's name scope for FindName, and
// children go to the parent's content (Children, Content, Resources with x:Key, storyboards).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace WindowsPhone.Host
{
    internal static class XamlLoader
    {
        private const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        // Where a tag of the default XAML namespace is looked for, in this order.
        private static readonly string[] PresentationClrNamespaces =
        {
            "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows.Shapes",
            "System.Windows.Media", "System.Windows.Media.Animation", "System.Windows.Media.Imaging",
            "System.Windows", "System.Windows.Documents",
        };

        private sealed class Context
        {
            public object Component;
            public Assembly Assembly;
            public Dictionary<string, object> NameScope;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Assembly assembly = component.GetType().Assembly;
            XElement root = Read(assembly, resourceLocator);
            var context = new Context
            {
                Component = component,
                Assembly = assembly,
                NameScope = new Dictionary<string, object>(),
            };
            if (component is FrameworkElement element)
            {
                element.NameScope = context.NameScope;
            }
            Apply(context, component, root);
        }

        /// <summary>
        /// The page class that navigating to uri creates: the x:Class of the XAML under that path.
        /// </summary>
        public static Type PageType(Uri uri)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            XElement root = Read(assembly, uri);
            string className = (string)root.Attribute(XName.Get("Class", XamlNamespace));
            if (className == null)
            {
                throw new InvalidOperationException(uri + " names no x:Class.");
            }
            return assembly.GetType(className, true);
        }

        private static XElement Read(Assembly assembly, Uri uri)
        {
            string name = uri.OriginalString;
            // The text before ";component/" names the assembly to load from in Silverlight, but
            // this stub drops it and always reads the embedded resource from the assembly passed
            // in, whether that is the component's or the application's.
            int component = name.IndexOf(";component/", StringComparison.Ordinal);
            if (component >= 0)
            {
                name = name.Substring(component + ";component/".Length);
            }
            int query = name.IndexOf('?');
            if (query >= 0)
            {
                name = name.Substring(0, query);
            }
            name = name.TrimStart('/');
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException("No XAML resource " + name + " in " + assembly.GetName().Name + ".", name);
                }
                return XDocument.Load(stream).Root;
            }
        }

        private static void Apply(Context context, object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (!attribute.IsNamespaceDeclaration)
                {
                    SetAttribute(context, target, element, attribute);
                }
            }
            foreach (XNode node in element.Nodes())
            {
                if (node is XText text && !string.IsNullOrWhiteSpace(text.Value))
                {
                    AddContent(target, text.Value.Trim());
                }
                else if (node is XElement child)
                {
                    if (child.Name.LocalName.Contains('.'))
                    {
                        SetPropertyElement(context, target, child);
                    }
                    else
                    {
                        AddContent(target, Build(context, child));
                    }
                }
            }
        }

        private static object Build(Context context, XElement element)
        {
            Type type = ResolveType(context, element.Name);
            if (type == typeof(DataTemplate))
            {
                return new DataTemplate { Xaml = element };
            }
            object created = Activator.CreateInstance(type);
            if (created is Storyboard storyboard)
            {
                storyboard.Scope = context.Component as FrameworkElement;
            }
            Apply(context, created, element);
            return created;
        }

        private static void SetAttribute(Context context, object target, XElement element, XAttribute attribute)
        {
            XName name = attribute.Name;
            if (name.Namespace == XamlNamespace)
            {
                if (name.LocalName == "Name")
                {
                    SetName(context, target, attribute.Value);
                }
                return;
            }
            if (name.LocalName.Contains('.'))
            {
                // An attached property: Owner.Property="value" calls Owner.SetProperty(target, value).
                string[] parts = name.LocalName.Split('.');
                XNamespace ns = name.Namespace == XNamespace.None ? element.GetDefaultNamespace() : name.Namespace;
                Type owner = ResolveType(context, ns + parts[0]);
                MethodInfo setter = owner.GetMethod("Set" + parts[1], BindingFlags.Public | BindingFlags.Static);
                if (setter == null)
                {
                    throw new InvalidOperationException("No attached property " + name.LocalName + ".");
                }
                object value = Value(context, attribute.Value, setter.GetParameters()[1].ParameterType, out bool found);
                if (found)
                {
                    setter.Invoke(null, new[] { target, value });
                }
                return;
            }
            if (name.LocalName == "Name")
            {
                SetName(context, target, attribute.Value);
                return;
            }
            EventInfo handlerEvent = target.GetType().GetEvent(name.LocalName);
            if (handlerEvent != null)
            {
                MethodInfo method = FindMethod(context.Component.GetType(), attribute.Value);
                if (method == null)
                {
                    throw new InvalidOperationException("No method " + attribute.Value + " on " + context.Component.GetType() + ".");
                }
                handlerEvent.AddEventHandler(target, Delegate.CreateDelegate(handlerEvent.EventHandlerType, context.Component, method));
                return;
            }
            PropertyInfo property = FindProperty(target.GetType(), name.LocalName);
            if (property == null)
            {
                throw new InvalidOperationException("No property " + name.LocalName + " on " + target.GetType() + ".");
            }
            object converted = Value(context, attribute.Value, property.PropertyType, out bool resolved);
            if (resolved)
            {
                property.SetValue(target, converted);
            }
        }

        private static void SetName(Context context, object target, string name)
        {
            context.NameScope[name] = target;
            if (target is FrameworkElement element)
            {
                element.Name = name;
            }
        }

        private static void SetPropertyElement(Context context, object target, XElement propertyElement)
        {
            string propertyName = propertyElement.Name.LocalName.Split('.')[1];
            PropertyInfo property = FindProperty(target.GetType(), propertyName);
            if (property == null)
            {
                throw new InvalidOperationException("No property " + propertyName + " on " + target.GetType() + ".");
            }
            object current = property.GetValue(target);
            foreach (XElement child in propertyElement.Elements())
            {
                object value = Build(context, child);
                if (current is ResourceDictionary resources)
                {
                    string key = (string)child.Attribute(XName.Get("Key", XamlNamespace)) ?? (string)child.Attribute(XName.Get("Name", XamlNamespace));
                    resources[key] = value;
                }
                else if (current is IList list && !(current is Array))
                {
                    list.Add(value);
                }
                else
                {
                    property.SetValue(target, value);
                }
            }
        }

        private static void AddContent(object parent, object child)
        {
            switch (parent)
            {
                case Panel panel:
                    panel.Children.Add((UIElement)child);
                    break;
                case ContentControl content:
                    content.Content = child;
                    break;
                case UserControl user:
                    user.Content = (UIElement)child;
                    break;
                case TextBlock text:
                    text.Text = (string)child;
                    break;
                case Storyboard storyboard:
                    storyboard.Children.Add((Timeline)child);
                    break;
                case DoubleAnimationUsingKeyFrames animation:
                    animation.KeyFrames.Add((EasingDoubleKeyFrame)child);
                    break;
                // A parent type outside these cases throws here, while Silverlight puts the child
                // into the property named by the parent's ContentProperty attribute, such as
                // Border.Child.
                default:
                    throw new InvalidOperationException(parent.GetType() + " takes no content.");
            }
        }

        private static Type ResolveType(Context context, XName name)
        {
            string ns = name.NamespaceName;
            IEnumerable<string> clrNamespaces;
            if (ns == PresentationNamespace)
            {
                clrNamespaces = PresentationClrNamespaces;
            }
            else if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                // The assembly part names the phone's assemblies; the types are looked for by namespace.
                clrNamespaces = new[] { ns.Substring("clr-namespace:".Length).Split(';')[0] };
            }
            else
            {
                throw new InvalidOperationException("Unknown XAML namespace " + ns + ".");
            }
            var assemblies = new List<Assembly> { context.Assembly, typeof(XamlLoader).Assembly };
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            foreach (string clrNamespace in clrNamespaces)
            {
                foreach (Assembly assembly in assemblies)
                {
                    Type type = assembly.GetType(clrNamespace + "." + name.LocalName);
                    if (type != null)
                    {
                        return type;
                    }
                }
            }
            throw new InvalidOperationException("No type for XAML element " + name + ".");
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            // The most derived one, where a class hides a property of its base.
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property;
                }
            }
            return null;
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        /// <summary>
        /// The attribute text as a value of type; a markup extension that resolves to nothing (a
        /// theme resource of the phone, a binding without a source) gives found = false.
        /// </summary>
        private static object Value(Context context, string text, Type type, out bool found)
        {
            found = true;
            if (text.StartsWith("{", StringComparison.Ordinal) && !text.StartsWith("{}", StringComparison.Ordinal))
            {
                object value = MarkupValue(context, text, out found);
                return found && value is string s && type != typeof(string) && type != typeof(object) ? Convert(s, type) : value;
            }
            return Convert(text, type);
        }

        private static object MarkupValue(Context context, string text, out bool found)
        {
            string body = text.Substring(1, text.Length - 2).Trim();
            int space = body.IndexOf(' ');
            string kind = space < 0 ? body : body.Substring(0, space);
            string[] arguments = space < 0 ? new string[0] : SplitArguments(body.Substring(space + 1));
            found = false;
            if (kind == "StaticResource")
            {
                return Resource(context, arguments[0].Trim(), out found);
            }
            if (kind == "Binding")
            {
                // A one-time binding to a property path of an explicit Source; there is no data
                // context here.
                var binding = new System.Windows.Data.Binding(null);
                bool hasSource = false;
                foreach (string argument in arguments)
                {
                    int equals = argument.IndexOf('=');
                    string key = equals < 0 || argument.TrimStart().StartsWith("{") ? null : argument.Substring(0, equals).Trim();
                    string value = key == null ? argument.Trim() : argument.Substring(equals + 1).Trim();
                    if (key == null || key == "Path")
                    {
                        binding = new System.Windows.Data.Binding(value) { Source = binding.Source };
                    }
                    else if (key == "Source")
                    {
                        binding.Source = Value(context, value, typeof(object), out hasSource);
                    }
                }
                found = hasSource;
                return hasSource ? binding.Evaluate() : null;
            }
            // Any markup extension other than StaticResource and Binding throws here, for example
            // {x:Null}, {TemplateBinding} or {RelativeSource}, all of which Silverlight resolves.
            throw new InvalidOperationException("Unknown markup extension " + text + ".");
        }

        private static object Resource(Context context, string key, out bool found)
        {
            var holders = new List<ResourceDictionary>();
            if (context.Component is FrameworkElement element)
            {
                holders.Add(element.Resources);
            }
            if (context.Component is Application app)
            {
                holders.Add(app.Resources);
            }
            if (Application.Current != null)
            {
                holders.Add(Application.Current.Resources);
            }
            foreach (ResourceDictionary resources in holders)
            {
                if (resources.TryGetValue(key, out object value))
                {
                    found = true;
                    return value;
                }
            }
            // The phone's own theme resources (PhoneFontSizeNormal, ...) are not here: left unset.
            found = false;
            return null;
        }

        private static string[] SplitArguments(string text)
        {
            var parts = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '{')
                {
                    depth++;
                }
                else if (text[i] == '}')
                {
                    depth--;
                }
                else if (text[i] == ',' && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts.ToArray();
        }

        private static object Convert(string text, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                type = underlying;
            }
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(double) && text == "Auto")
            {
                return double.NaN;
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Thickness))
            {
                double[] n = text.Split(',', ' ').Where(s => s.Length > 0).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(GridLength))
            {
                if (text == "Auto")
                {
                    return new GridLength(1, GridUnitType.Auto);
                }
                if (text.EndsWith("*", StringComparison.Ordinal))
                {
                    string factor = text.TrimEnd('*');
                    return new GridLength(factor.Length == 0 ? 1 : double.Parse(factor, CultureInfo.InvariantCulture), GridUnitType.Star);
                }
                return new GridLength(double.Parse(text, CultureInfo.InvariantCulture), GridUnitType.Pixel);
            }
            if (type == typeof(Color))
            {
                return ColorOf(text);
            }
            if (type.IsAssignableFrom(typeof(SolidColorBrush)))
            {
                return new SolidColorBrush(ColorOf(text));
            }
            if (type.IsAssignableFrom(typeof(BitmapImage)))
            {
                return new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
            }
            if (type == typeof(FontFamily))
            {
                return new FontFamily(text);
            }
            if (type == typeof(KeyTime))
            {
                return new KeyTime { TimeSpan = TimeSpan.Parse(text, CultureInfo.InvariantCulture) };
            }
            if (type == typeof(System.Windows.Input.InputScope))
            {
                return new System.Windows.Input.InputScope { NameValue = text };
            }
            if (type == typeof(Uri))
            {
                return new Uri(text, UriKind.RelativeOrAbsolute);
            }
            throw new InvalidOperationException("Cannot read \"" + text + "\" as " + type + ".");
        }

        /// <summary>
        /// Only these three colour names are known to this stub, so any other name throws in
        /// ColorOf, while Silverlight XAML also accepts named colours such as Red or Blue.
        /// </summary>
        private static readonly Dictionary<string, uint> NamedColors = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
        {
            { "Black", 0xFF000000 }, { "Transparent", 0x00FFFFFF }, { "White", 0xFFFFFFFF },
        };

        private static Color ColorOf(string text)
        {
            uint argb;
            if (text.StartsWith("#", StringComparison.Ordinal))
            {
                argb = uint.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                if (text.Length == 7)
                {
                    argb |= 0xFF000000;
                }
            }
            else if (!NamedColors.TryGetValue(text, out argb))
            {
                throw new InvalidOperationException("Unknown colour " + text + ".");
            }
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }
}
