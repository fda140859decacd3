/*
 * Start page: level_Click opens GamePage with the tapped button's content as Level, so a button
 * reading Easy navigates to /GamePage.xaml?Level=Easy.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace FruitMemory4
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
        }

        private void level_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/GamePage.xaml?Level=" + (sender as Button).Content, UriKind.Relative));
        }
    }
}
