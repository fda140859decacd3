/*
 * xUnit tests play the game in-process: each test starts on MainPage, taps named elements with
 * RaiseTap, moves game time with Dispatcher.Advance and reads pages back through FindName. Fruits
 * and Answer find the unnamed fruit Borders on ContentPanel, match their images against the one
 * QGrid shows, and tap covers by each fruit's row and column. Advance fires timer ticks and
 * storyboard ends in time order, so each Wait is an exact step of game time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Xunit;

namespace FruitMemory4.Tests
{
    // Each test starts the app as the phone host does; they run one at a time: the stand-in has one clock, and GamePage keeps static fields.
    public class GameTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test has its own App; its base
        /// constructor drops the timers and storyboards left on the clock, but the clock's time is
        /// not reset.
        /// </summary>
        private readonly App app = new App();

        public GameTests()
        {
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private PhoneApplicationPage Page => (PhoneApplicationPage)app.RootFrame.Content;

        /// <summary>
        /// The cast throws if the found element has another type.
        /// </summary>
        private T Named<T>(string name) => (T)Page.FindName(name);

        private void Tap(string name) => Named<UIElement>(name).RaiseTap();

        private static void Wait(double seconds) => Dispatcher.Advance(TimeSpan.FromSeconds(seconds));

        private static string ImageOf(object element) =>
            Path.GetFileName(((BitmapImage)((ImageBrush)((element as Border)?.Background ?? (element as Ellipse)?.Fill)).ImageSource).UriSource.OriginalString);

        /// <summary>
        /// Covers are named by cell, so a fruit at row 2, column 3 is tapped through Cover2_3.
        /// </summary>
        private void TapCoverOf(Border fruit) => Tap("Cover" + Grid.GetRow(fruit) + "_" + Grid.GetColumn(fruit));

        // the fruits on the board, and of those the asked ones
        private (Border[] All, Border[] Asked) Fruits()
        {
            // Fruits are the Borders without a name; the covers are the named ones.
            Border[] fruits = Named<Grid>("ContentPanel").Children.Cast<Border>().Where(e => e.Name == null).ToArray();
            string asked = ImageOf(Named<Grid>("QGrid").Children[1]);
            return (fruits, fruits.Where(f => ImageOf(f) == asked).ToArray());
        }

        // after the question's 3.5 s showing, taps the covers over every asked fruit, or over one other fruit; returns the question's fruits
        private Border[] Answer(bool right)
        {
            Wait(3.5);
            var fruits = Fruits();
            // A wrong answer taps only the cover of the first fruit that is not asked.
            foreach (Border fruit in right ? fruits.Asked : fruits.All.Except(fruits.Asked).Take(1))
                TapCoverOf(fruit);
            return fruits.All;
        }

        [Theory]
        [InlineData("Easy", 3, 4, 4)]
        [InlineData("Medium", 4, 5, 5)]
        [InlineData("Hard", 4, 7, 7)]
        public void StartPageOpensGameAtLevel(string level, int rows, int columns, int fruits)
        {
            Assert.IsType<MainPage>(Page);
            Tap(level.ToLower());

            Assert.IsType<GamePage>(Page);
            Grid board = Named<Grid>("ContentPanel");
            // Every cell has one cover, so Hard's 4 by 7 board holds 28 covers besides its 7
            // fruits.
            Assert.Equal((rows, columns), (board.RowDefinitions.Count, board.ColumnDefinitions.Count));
            Assert.Equal(rows * columns, board.Children.Cast<Border>().Count(e => e.Name?.StartsWith("Cover") == true));
            Assert.Equal(fruits, board.Children.Cast<Border>().Count(e => e.Name == null));
        }

        [Theory]
        [InlineData("Easy", true, "50")]
        [InlineData("Medium", true, "70")]
        [InlineData("Hard", true, "100")]
        [InlineData("Easy", false, "0")]
        public void AnsweredQuestionScoresShowsTickOrCrossThenMovesOn(string level, bool right, string score)
        {
            Tap(level.ToLower());
            Border[] fruits = Answer(right);
            // Read straight after the last tap: one right answer gives 50, 70 or 100 by level, a
            // wrong one leaves 0.
            Assert.Equal(score, Named<TextBlock>("textScore").Text);

            // Half a second in, only the tick or only the cross shows; at one second the next
            // round has as many fruits, all new Border objects, which Intersect compares by
            // reference.
            Wait(0.5);
            Assert.Equal(right ? 1 : 0, Named<Ellipse>("TickImage").Opacity);
            Assert.Equal(right ? 0 : 1, Named<Ellipse>("CrossImage").Opacity);
            Wait(0.5);
            Border[] next = Fruits().All;
            Assert.Equal(fruits.Length, next.Length);
            Assert.Empty(next.Intersect(fruits));
        }

        [Fact]
        public void CoverTappedAgainCountsOnce()
        {
            Tap("hard");
            Wait(3.5);
            // Answers wrongly until a round asks for at least two fruits; each miss costs 1 s of
            // feedback plus the next 3.5 s showing.
            while (Fruits().Asked.Length < 2)
            {
                TapCoverOf(Fruits().All.Except(Fruits().Asked).First());
                Wait(1 + 3.5);
            }
            Border[] asked = Fruits().Asked;
            // Taps the first asked fruit's cover once per asked fruit; the score staying 0 shows
            // the repeated taps never counted as the answer.
            foreach (Border fruit in Enumerable.Repeat(asked[0], asked.Length))
                TapCoverOf(fruit);

            Assert.Equal("0", Named<TextBlock>("textScore").Text);
        }

        [Fact]
        public void ThirtySecondsOfFindingEndOnResultPage()
        {
            // Counted from the level tap, the game is still open at 33.5 s and has moved to
            // ResultPage, carrying Level and the score of 70, by 43.5 s.
            Tap("medium");
            Answer(true);
            Wait(30);
            Assert.IsType<GamePage>(Page);

            Wait(10);
            Assert.IsType<ResultPage>(Page);
            Assert.Equal("Medium", Page.NavigationContext.QueryString["Level"]);
            Assert.Equal("70", Named<TextBlock>("textScoreValue").Text);
        }

        [Theory]
        [InlineData("Easy", "1001", "GoldMedal.png")]
        [InlineData("Easy", "1000", "SilverMedal.png")]
        [InlineData("Easy", "700", "BronzeMedal.png")]
        [InlineData("Medium", "1251", "GoldMedal.png")]
        [InlineData("Medium", "1001", "SilverMedal.png")]
        [InlineData("Medium", "1000", "BronzeMedal.png")]
        [InlineData("Hard", "1501", "GoldMedal.png")]
        [InlineData("Hard", "1251", "SilverMedal.png")]
        [InlineData("Hard", "1250", "BronzeMedal.png")]
        public void ResultPageShowsScoreAndMedalOfLevel(string level, string score, string medal)
        {
            // The cases sit on both sides of the medal bounds, e.g. on Medium 1000 gives bronze,
            // 1001 silver and 1251 gold.
            app.RootFrame.Navigate(new Uri("/ResultPage.xaml?Level=" + level + "&Score=" + score, UriKind.Relative));

            Assert.Equal(score, Named<TextBlock>("textScoreValue").Text);
            Assert.Equal(medal, ImageOf(Named<Ellipse>("ellipseResult")));
            Wait(1);
            Assert.Equal(1, Named<Ellipse>("ellipseResult").Opacity);
        }

        [Fact]
        public void HomeButtonsBringBackStartPage()
        {
            Tap("easy");
            Tap("home");
            Assert.IsType<MainPage>(Page);

            app.RootFrame.Navigate(new Uri("/ResultPage.xaml?Level=Easy&Score=0", UriKind.Relative));
            Tap("home");
            Assert.IsType<MainPage>(Page);
        }

        [Fact]
        public void FruitsGoUpAfterTwoRightAndDownAfterWrongWithinLevelRange()
        {
            Tap("easy");
            // Select is lazy: the seven rounds are played only when ToArray runs in the assertion,
            // in order, each followed by its 1 s of feedback.
            var fruits = new[] { true, true, true, true, false, false, false }.Select(right =>
            {
                int count = Answer(right).Length;
                Wait(1);
                return count;
            });

            // Two rights lift 4 fruits to 5, two more keep 5 on Easy, and the wrongs bring it to 4
            // and keep it there.
            Assert.Equal(new[] { 4, 4, 5, 5, 5, 4, 4 }, fruits.ToArray());
        }

        [Fact]
        public async Task QuestionOnHardBoardAsksOneToFiveOfItsFruitWithoutHanging()
        {
            Tap("hard");
            // The private nested Question is built directly 300 times, with 15 as its constructor
            // argument, on a worker task.
            Type question = typeof(GamePage).GetNestedType("Question", BindingFlags.NonPublic);
            var questions = Task.Run(() => Enumerable.Range(0, 300).Select(_ =>
            {
                object q = Activator.CreateInstance(question, 15);
                int asked = (int)question.GetMethod("getCorrectImage").Invoke(q, null);
                int inMatrix = ((int[,])question.GetMethod("getMatrix").Invoke(q, null)).Cast<int>().Count(image => image == asked);
                return (count: (int)question.GetMethod("getCorrectCount").Invoke(q, null), inMatrix);
            }).ToList());

            // WhenAny gives whichever task ends first, so this fails if the 300 questions take
            // over 5 s; the worker is not stopped then.
            Assert.True(questions == await Task.WhenAny(questions, Task.Delay(TimeSpan.FromSeconds(5))), "a question hung");
            Assert.All(await questions, q => Assert.InRange(q.inMatrix, 1, 5));
            Assert.All(await questions, q => Assert.Equal(q.inMatrix, q.count));
        }
    }
}
