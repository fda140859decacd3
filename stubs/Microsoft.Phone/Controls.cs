// Stand-in for the Windows Phone runtime: the controls and shapes of System.Windows.Controls and .Shapes, and the tap of System.Windows.Input.
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
        internal override IEnumerable<UIElement> VisualChildren => Children;
    }

    public class Grid : Panel
    {
        private static readonly DependencyProperty RowProperty = new DependencyProperty();
        private static readonly DependencyProperty ColumnProperty = new DependencyProperty();

        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static void SetRow(UIElement element, int value) => element.SetValue(RowProperty, value);
        public static int GetRow(UIElement element) => (int)(element.GetValue(RowProperty) ?? 0);
        public static void SetColumn(UIElement element, int value) => element.SetValue(ColumnProperty, value);
        public static int GetColumn(UIElement element) => (int)(element.GetValue(ColumnProperty) ?? 0);
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
        /// <summary>
        /// There is no SetZIndex here, so a Canvas.ZIndex attribute in XAML finds no setter and is
        /// passed over; Silverlight applies it to the drawing order.
        /// </summary>
        public static readonly DependencyProperty ZIndexProperty = new DependencyProperty();
    }

    public class Border : FrameworkElement
    {
        public UIElement Child { get; set; }
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public Thickness Padding { get; set; }
        internal override IEnumerable<UIElement> VisualChildren => Child == null ? base.VisualChildren : new[] { Child };
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }
        public event EventHandler<RoutedEventArgs> Click;

        public override void RaiseTap()
        {
            base.RaiseTap();
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Shapes
{
    public class Ellipse : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
    }
}
