// Stand-in for the phone itself: starts the app on its start page, reads commands from standard input
// (show, tap NAME, wait SECONDS), passes the app its taps and time, and prints the screen as text.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

var app = new FruitMemory4.App();
app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
for (string line; (line = Console.ReadLine()) != null; )
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var page = (FrameworkElement)app.RootFrame.Content;
    if (words is ["show"])
    {
        Console.WriteLine(app.RootFrame.CurrentSource);
        Show(page, null, 0);
    }
    else if (words is ["tap", string name] && page.FindName(name) is UIElement element)
        element.RaiseTap();
    else if (words is ["wait", string time] && double.TryParse(time, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
        Dispatcher.Advance(TimeSpan.FromSeconds(seconds));
    else if (words.Length > 0)
        Console.WriteLine("error: unknown command or name: " + line + " (commands: show, tap NAME, wait SECONDS)");
}

static void Show(UIElement element, UIElement parent, int depth)
{
    string text = element.GetType().Name;
    if (element is FrameworkElement { Name: not null } named)
        text += " Name=" + named.Name;
    if (parent is Grid)
        text += " Row=" + Grid.GetRow(element) + " Column=" + Grid.GetColumn(element);
    if (element is TextBlock textBlock)
        text += " Text=\"" + textBlock.Text + "\"";
    if (element is Button button)
        text += " Content=\"" + button.Content + "\"";
    if (((element as Border)?.Background ?? (element as Ellipse)?.Fill) is ImageBrush { ImageSource: BitmapImage image })
        text += " Image=" + Path.GetFileName(image.UriSource.OriginalString);
    text += " Opacity=" + element.Opacity.ToString("0.##", CultureInfo.InvariantCulture);
    if (element.Projection is PlaneProjection projection)
        text += " RotationY=" + projection.RotationY.ToString("0.#", CultureInfo.InvariantCulture);
    Console.WriteLine(new string(' ', 2 * depth) + text);
    foreach (UIElement child in element.VisualChildren)
        Show(child, element, depth + 1);
}
