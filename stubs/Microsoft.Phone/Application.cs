// Stand-in for the Windows Phone runtime: the Application, and the XAML loading that Application.LoadComponent does on the phone.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        internal static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        // the keys of the phone's theme that a modelled property takes
        private static readonly ResourceDictionary theme = new ResourceDictionary
        {
            { "PhoneForegroundBrush", new SolidColorBrush(Colors.White) },
            { "PhoneAccentBrush", new SolidColorBrush(new Color(255, 27, 161, 226)) },
        };

        public Application()
        {
            Current = this;
            Dispatcher.Clocked.Clear(); // a new app is a new process on the phone
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        // resourceLocator: "/Assembly;component/path"
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            new XamlLoader(component).Fill(component, ReadXaml(Assembly.Load(parts[0]), parts[1]));
        }

        internal static XElement ReadXaml(Assembly assembly, string path)
        {
            using (var stream = assembly.GetManifestResourceStream(path))
                return XElement.Load(stream);
        }

        private class XamlLoader
        {
            private readonly object component;
            private readonly Dictionary<string, object> nameScope = new Dictionary<string, object>();
            private readonly List<object> ancestors = new List<object>();

            public XamlLoader(object component)
            {
                this.component = component;
                ((FrameworkElement)component).NameScope = nameScope;
            }

            private object Create(XElement element)
            {
                object created = Activator.CreateInstance(TypeOf(element.Name.Namespace, element.Name.LocalName));
                Fill(created, element);
                return created;
            }

            public void Fill(object target, XElement element)
            {
                if (target is Storyboard storyboard)
                    storyboard.NameScopeOwner = (FrameworkElement)component;
                ancestors.Add(target);
                foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != Xaml + "Class" && a.Name != Xaml + "Key"))
                {
                    string[] name = attribute.Name.LocalName.Split('.');
                    if (attribute.Name == Xaml + "Name")
                    {
                        nameScope[attribute.Value] = target;
                        target.GetType().GetProperty("Name")?.SetValue(target, attribute.Value);
                    }
                    else if (name.Length == 2)
                    {
                        // Owner.Property calls Owner.SetProperty; an owner the stand-in does not model is passed over
                        MethodInfo setter = TypeOf(attribute.Name.Namespace, name[0])?.GetMethod("Set" + name[1]);
                        setter?.Invoke(null, new[] { target, Value(attribute.Value, setter.GetParameters()[1].ParameterType) });
                    }
                    else if (target.GetType().GetEvent(name[0]) is EventInfo handled)
                        handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, attribute.Value));
                    else if (target.GetType().GetProperty(name[0]) is PropertyInfo property && property.CanWrite)
                        property.SetValue(target, Value(attribute.Value, property.PropertyType));
                }
                // Only child elements are read, so text written inside an element, such as the
                // words inside a TextBlock element, is dropped here; Silverlight makes that text
                // the content.
                foreach (XElement child in element.Elements())
                {
                    string[] name = child.Name.LocalName.Split('.');
                    if (name.Length == 2)
                    {
                        // a property element: Grid.RowDefinitions, Grid.Resources, Ellipse.Projection
                        PropertyInfo property = target.GetType().GetProperty(name[1]);
                        object value = property.GetValue(target);
                        foreach (XElement item in child.Elements())
                        {
                            if (value is IDictionary resources)
                                resources[(string)item.Attribute(Xaml + "Key") ?? (string)item.Attribute(Xaml + "Name")] = Create(item);
                            else if (value is IList list)
                                list.Add(Create(item));
                            else
                                property.SetValue(target, Create(item));
                        }
                    }
                    else
                    {
                        // content: Children, KeyFrames, Child or Content
                        PropertyInfo content = new[] { "Children", "KeyFrames", "Child", "Content" }.Select(n => target.GetType().GetProperty(n)).First(p => p != null);
                        if (content.GetValue(target) is IList list)
                            list.Add(Create(child));
                        else
                            content.SetValue(target, Create(child));
                    }
                }
                ancestors.RemoveAt(ancestors.Count - 1);
            }

            private Type TypeOf(XNamespace xmlns, string name)
            {
                Match clr = Regex.Match(xmlns.NamespaceName, "^clr-namespace:([^;]*)(;assembly=(.*))?$");
                if (!clr.Success)
                    return typeof(UIElement).Assembly.GetTypes().FirstOrDefault(t => t.IsPublic && t.Name == name && t.Namespace.StartsWith("System.Windows"));
                Assembly assembly = clr.Groups[3].Success ? Assembly.Load(clr.Groups[3].Value) : component.GetType().Assembly;
                return assembly.GetType(clr.Groups[1].Value + "." + name);
            }

            private object Value(string text, Type type)
            {
                Match resource = Regex.Match(text, @"^\{StaticResource (.+)\}$");
                if (resource.Success)
                    return ancestors.OfType<FrameworkElement>().Reverse().Select(e => e.Resources).Append(Current?.Resources).Append(theme)
                        .First(r => r != null && r.ContainsKey(resource.Groups[1].Value))[resource.Groups[1].Value];
                CultureInfo invariant = CultureInfo.InvariantCulture;
                type = Nullable.GetUnderlyingType(type) ?? type;
                if (type.IsEnum)
                    return Enum.Parse(type, text);
                if (type == typeof(GridLength))
                    return text == "Auto" ? new GridLength(1, GridUnitType.Auto)
                        : text.EndsWith("*") ? new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), invariant), GridUnitType.Star)
                        : new GridLength(double.Parse(text, invariant), GridUnitType.Pixel);
                if (type == typeof(Thickness))
                {
                    double[] v = text.Split(',').Select(s => double.Parse(s, invariant)).ToArray();
                    return v.Length == 1 ? new Thickness(v[0]) : v.Length == 2 ? new Thickness(v[0], v[1], v[0], v[1]) : new Thickness(v[0], v[1], v[2], v[3]);
                }
                // Only a TimeSpan text is parsed; Automatic and Forever, which Silverlight accepts
                // for a Duration, make TimeSpan.Parse throw here.
                if (type == typeof(Duration))
                    return new Duration(TimeSpan.Parse(text, invariant));
                if (type == typeof(KeyTime))
                    return KeyTime.FromTimeSpan(TimeSpan.Parse(text, invariant));
                if (type == typeof(PropertyPath))
                    return new PropertyPath(text);
                // Any other type goes through Convert.ChangeType, so text that Silverlight turns
                // into a Brush or an ImageSource, such as a colour name or an image path, throws
                // InvalidCastException here.
                return type == typeof(object) ? text : Convert.ChangeType(text, type, invariant);
            }
        }
    }
}
