// Stand-in for the Windows Phone runtime: the page and the frame of Microsoft.Phone.Controls, and the navigation of System.Windows.Navigation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public UIElement Content { get; set; }
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();
        internal override IEnumerable<UIElement> VisualChildren => new[] { Content };

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        public object Content { get; private set; }
        public Uri CurrentSource { get; private set; }

        // "/Page.xaml?Key=Value&Key=Value": a new page of the x:Class of that XAML, as forward navigation makes
        public bool Navigate(Uri source)
        {
            // The new page is built and shown before Navigate returns, and no back stack is kept;
            // on the phone navigation completes later and earlier pages can be gone back to.
            string[] parts = source.OriginalString.Split('?');
            Assembly app = Application.Current.GetType().Assembly;
            string pageClass = (string)Application.ReadXaml(app, parts[0].TrimStart('/')).Attribute(Application.Xaml + "Class");
            var page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(pageClass));
            page.NavigationService = new NavigationService(this);
            if (parts.Length > 1)
                foreach (string[] pair in parts[1].Split('&').Select(pair => pair.Split('=')))
                    page.NavigationContext.QueryString[pair[0]] = Uri.UnescapeDataString(pair[1]);
            var e = new NavigationEventArgs();
            (Content as PhoneApplicationPage)?.OnNavigatedFrom(e);
            Content = page;
            CurrentSource = source;
            page.OnNavigatedTo(e);
            return true;
        }
    }
}

namespace System.Windows.Navigation
{
    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }

        public bool Navigate(Uri source) => frame.Navigate(source);
    }

    public sealed class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public class NavigationEventArgs : EventArgs
    {
    }
}
