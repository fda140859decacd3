// Stand-in for the Windows Phone runtime: Silverlight's base types in System.Windows, with no drawing and no layout.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace System.Windows
{
    public sealed class DependencyProperty
    {
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty dp, object value) => values[dp] = value;
        /// <summary>
        /// A property that was never set gives null here, while Silverlight gives the property's
        /// registered default, so Grid.GetRow and GetColumn supply 0 themselves.
        /// </summary>
        public object GetValue(DependencyProperty dp) => values.TryGetValue(dp, out object value) ? value : null;
    }

    public class UIElement : DependencyObject
    {
        public double Opacity { get; set; } = 1;
        public Transform RenderTransform { get; set; }
        public Projection Projection { get; set; }
        public event EventHandler<Input.GestureEventArgs> Tap;

        // what a finger on the screen does
        public virtual void RaiseTap() => Tap?.Invoke(this, new Input.GestureEventArgs());
        internal virtual IEnumerable<UIElement> VisualChildren => Enumerable.Empty<UIElement>();
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> NameScope;

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public double ActualWidth => 0; // no layout
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;
        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        // the x:Name scope first, then the elements that code named under this one
        public object FindName(string name) => NameScope != null && NameScope.TryGetValue(name, out object found) ? found : Find(this, name);

        private static object Find(UIElement element, string name) =>
            element is FrameworkElement fe && fe.Name == name ? element : element.VisualChildren.Select(child => Find(child, name)).FirstOrDefault(found => found != null);
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public enum GridUnitType { Auto, Pixel, Star }

    public readonly record struct GridLength(double Value, GridUnitType GridUnitType);

    public readonly record struct Thickness(double Left, double Top, double Right, double Bottom)
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
    }

    public readonly record struct Duration(TimeSpan? TimeSpan)
    {
        public static implicit operator Duration(TimeSpan timeSpan) => new Duration(timeSpan);
    }

    public sealed class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }

        public string Path { get; }
    }
}

namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
    }
}
