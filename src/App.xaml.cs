using System.Windows;
using Microsoft.Phone.Controls;

namespace FruitMemory4
{
    public partial class App : Application
    {
        // The frame that holds the app's pages
        public PhoneApplicationFrame RootFrame { get; private set; }

        // Constructor
        public App()
        {
            RootFrame = new PhoneApplicationFrame();
            // The frame becomes the visual root, so the page it holds is what shows.
            RootVisual = RootFrame;
        }
    }
}
