/*
 * Shows the end-of-game result. On arrival the page reads the score and level from the navigation
 * query string, shows the score, and picks a gold, silver or bronze medal by level-specific
 * thresholds. It paints the medal into the result ellipse and starts that ellipse's storyboard.
 * The home button opens the main page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;

namespace FruitMemory4
{
    public partial class ResultPage : PhoneApplicationPage
    {
        // Constructor
        public ResultPage()
        {
            InitializeComponent();
        }
        
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            string level, score;
            // Nothing is shown unless both Score and Level are present; otherwise the page keeps
            // its XAML defaults.
            if (NavigationContext.QueryString.TryGetValue("Score", out score) && NavigationContext.QueryString.TryGetValue("Level", out level))
            {
                textScoreValue.Text = score;
                // This parses as a short, so a non-integer or a value outside -32768..32767 throws
                // here, after the score text is already set.
                int intScore = short.Parse(score);
                if (level.Equals("Easy"))
                {
                    // Thresholds are strict: on Easy, exactly 1000 gets silver and exactly 700
                    // gets bronze.
                    if (intScore > 1000)
                        loadImage("Assets/Images/GoldMedal.png");
                    else if (intScore > 700)
                        loadImage("Assets/Images/SilverMedal.png");
                    else
                        loadImage("Assets/Images/BronzeMedal.png");
                }
                else if (level.Equals("Medium"))
                {
                    if (intScore > 1250)
                        loadImage("Assets/Images/GoldMedal.png");
                    else if (intScore > 1000)
                        loadImage("Assets/Images/SilverMedal.png");
                    else
                        loadImage("Assets/Images/BronzeMedal.png");
                }
                else // Hard
                {
                    // Any level other than Easy or Medium, including an unexpected string, uses
                    // these Hard thresholds.
                    if (intScore > 1500)
                        loadImage("Assets/Images/GoldMedal.png");
                    else if (intScore > 1250)
                        loadImage("Assets/Images/SilverMedal.png");
                    else
                        loadImage("Assets/Images/BronzeMedal.png");
                }
            }
        }

        private void loadImage(string image)
        {
            ImageBrush ib = new ImageBrush();
            ib.ImageSource = new BitmapImage(new Uri(image, UriKind.Relative));
            ellipseResult.Fill = ib;
            // The storyboard starts after the new brush is set, so the animation plays with the
            // chosen medal.
            sbEllipse.Begin();
        }

        private void home_Click(object sender, RoutedEventArgs e)
        {
            // This navigates forward to a new main page instead of going back.
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
    }
}
