/*
 * Runs one round-based memory game on a grid. OnNavigatedTo reads the Level query value, sets the
 * static grid size and image limits, and builds one cover tile and one flip storyboard per cell.
 * Each question fills a Question matrix with image numbers and lays the face images under the
 * covers. sbRotateCard flips the covers open and shut, then its completion slides in the prompt
 * showing the target image, starts the countdown and enables taps. A tap flips one cover, and
 * finding every copy of the target adds score; sbCrossTick_Completed calls playGame, which changes
 * the image count before the next question.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Resources;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using System.Windows.Threading;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;

namespace FruitMemory4
{
    public partial class GamePage : PhoneApplicationPage
    {
        /// <summary>
        /// One cover Border per cell, indexed [row, col]. They are the first ROW*COL children of
        /// ContentPanel, which resetForQ relies on when it removes face images.
        /// </summary>
        private Border[,] matrixCover;

        private Ellipse crossImage;
        private Ellipse tickImage;

        /// <summary>
        /// The Level value from the query string, sent on to the result page together with the
        /// score.
        /// </summary>
        private string level;
        /// <summary>
        /// Added to the score of every solved question: 0 on Easy, 10 on Medium, 20 otherwise.
        /// </summary>
        private int levelBonus = 0;

        // matrix values
        static int ROW;
        /// <summary>
        /// These grid values are static so the nested Question class can read ROW and COL.
        /// OnNavigatedTo sets them before initGame, and every array below is sized from them.
        /// </summary>
        static int COL;
        static int MAX_VIS_IMAGES;
        static int MIN_VIS_IMAGES;

        /// <summary>
        /// A 100 ms timer; dt_Tick turns every tenth tick into one second of countdown.
        /// </summary>
        private DispatcherTimer dt;
        private DateTime dtStart = System.DateTime.Now;
        
        //game related logic
        private int iCurrentQuestion = 0;
        /// <summary>
        /// Count of questions solved in a row, set to 0 by any wrong tap. It feeds the score bonus
        /// and playGame's difficulty steps.
        /// </summary>
        private int iCorrectSequence = 0;
        /// <summary>
        /// Number of face images placed in the current question, kept between MIN_VIS_IMAGES and
        /// MAX_VIS_IMAGES by playGame.
        /// </summary>
        private int iNumOfImagesInQ = 0;
        /// <summary>
        /// Copies of the target image in the current matrix; the question is solved when
        /// iNumOfOpCorrect reaches this value.
        /// </summary>
        private int iCorrectCount = 0;
        private int iNumOfOpCorrect = 0;
        private int iCorrectImage = 0;
        /// <summary>
        /// Image number for each cell of the current question, with 0 marking an empty cell.
        /// </summary>
        private int[,] matrixImage;
        /// <summary>
        /// Builds one random question. The constructor runs four steps in a fixed order, and each
        /// step reads what the previous ones set: the number of distinct images, their numbers, the
        /// target image, then the matrix.
        /// </summary>
        private class Question{
            //input
            private int iNumOfImages;
            private int iNumOfUniqueImages;
            private int[,] matrixImageNum;
            private int iCount;
            private int iCorrectImage;
            Random rand = new Random();
            private int[] arrUniqueImages;

            public Question(int iNumOfImages)
            {
                this.iNumOfImages = iNumOfImages;
                initQuestion();
            }
            private void initQuestion()
            {
                initNumOfUniqueImages();
                initUniqueImages();
                initCorrectImage();
                initMatrix();        
            }
            private void initNumOfUniqueImages()
            {
                // Picks a value from 2 to iNumOfImages-1 by redrawing whenever 1 or iNumOfImages
                // comes up. For example, with 4 images only 2 or 3 is kept. At least 3 images are
                // needed for any draw to pass, and every level's minimum is 4 or more.
                int iRandNum = rand.Next(iNumOfImages) + 1;
                while (iRandNum == 1 || iRandNum == iNumOfImages)
                {
                    iRandNum = rand.Next(iNumOfImages) + 1;
                }
                iNumOfUniqueImages = iRandNum;
            }
            private void initUniqueImages()
            {
                // Draws distinct image numbers from 1 to 20. The zero-filled array never falsely
                // matches, because every draw is at least 1. No level asks for more than 14.
                arrUniqueImages = new int[iNumOfUniqueImages];
                for (int i = 0; i < iNumOfUniqueImages; i++)
                {
                    int iRandNum = rand.Next(20) + 1;
                    while (arrUniqueImages.Contains(iRandNum))
                    {
                        iRandNum = rand.Next(20) + 1;
                    }
                    arrUniqueImages[i] = iRandNum;
                }
            }
            private void initCorrectImage()
            {
                // The target is always one of the distinct images, so the matrix is built to
                // contain it at least once.
                iCorrectImage = arrUniqueImages[rand.Next(iNumOfUniqueImages)];
            }
            private void initMatrix()
            {
                // iCount starts at 0, so the body runs at least once. It rebuilds the whole matrix
                // until the target appears 1 to 5 times.
                while (iCount == 0 || iCount >= 6) // create a new matrix while the correct image count is out of range
                {
                    iCount = 0;
                    matrixImageNum = new int[ROW, COL];
                    // make sure the unique images are there in the matrix atleast once
                    
                    for (int i = 0; i < iNumOfUniqueImages && i <= 6; i++)
                    {
                        // Redraws random cells until an empty one turns up. This needs the image
                        // count to fit the grid: 5 of 12 on Easy, 10 of 20 on Medium, 15 of 28
                        // otherwise.
                        int iRandRow = rand.Next(ROW);
                        int iRandCol = rand.Next(COL);
                        while (matrixImageNum[iRandRow, iRandCol] != 0)
                        {
                            iRandRow = rand.Next(ROW);
                            iRandCol = rand.Next(COL);
                        }
                        int iRandImage = rand.Next(iNumOfUniqueImages);
                        // Redraws until it finds a distinct image not yet in the matrix, so each
                        // of these is placed once.
                        while (contains(matrixImageNum, arrUniqueImages[iRandImage]))
                        {
                            iRandImage = rand.Next(iNumOfUniqueImages);
                        }
                        matrixImageNum[iRandRow, iRandCol] = arrUniqueImages[iRandImage];
                        if (matrixImageNum[iRandRow, iRandCol] == iCorrectImage)
                        {
                            iCount++;
                        }
                    }

                    // Fills the remaining images with random distinct images, repeats allowed.
                    // These repeats are what can raise the target count above one. For example, 5
                    // images with 3 distinct ones place the 3 once, then 2 more random picks,
                    // giving 1 to 3 target copies.
                    for (int i = iNumOfUniqueImages; i < iNumOfImages; i++)
                    {
                        int iRandRow = rand.Next(ROW);
                        int iRandCol = rand.Next(COL);
                        while (matrixImageNum[iRandRow, iRandCol] != 0)
                        {
                            iRandRow = rand.Next(ROW);
                            iRandCol = rand.Next(COL);
                        }
                        int iRandImage = rand.Next(iNumOfUniqueImages);
                        matrixImageNum[iRandRow, iRandCol] = arrUniqueImages[iRandImage];
                        if (matrixImageNum[iRandRow, iRandCol] == iCorrectImage)
                        {
                            iCount++;
                        }
                    }
                }
            }
            /// <summary>
            /// Linear scan of every cell. Empty cells hold 0, which never equals an image number.
            /// </summary>
            public bool contains(int[,] arr, int k)
            {
                for (int i = 0; i < arr.GetLength(0); i++)
                {
                    for (int j = 0; j < arr.GetLength(1); j++)
                    {
                        if(k == arr[i,j]){
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Returns the matrix array itself; GamePage keeps it as matrixImage.
            /// </summary>
            public int[,] getMatrix(){
                return matrixImageNum;
            }
            public int getCorrectCount()
            {
                return iCount;
            }
            public int getCorrectImage()
            {
                return iCorrectImage;
            }
            
        }

        /// <summary>
        /// iTickerCount counts timer ticks. bTickerOn lets the countdown run only from the end of
        /// the reveal until initQ starts the next question.
        /// </summary>
        private int iTickerCount = 0;
        private bool bTickerOn = false;
        
       //animations list
        private DoubleAnimationUsingKeyFrames[] arrDAnim;
        /// <summary>
        /// One flip storyboard per cell, started when that cover is tapped.
        /// </summary>
        private Storyboard[,] arrSB;
        
        public GamePage()
        {
            InitializeComponent();
        }
        
        private void initTicker()
        {
            // 100 ms ticks, so ten ticks make one displayed second.
            dt = new DispatcherTimer();
            dt.Interval = new TimeSpan(0, 0, 0, 0, 100);
            dt.Tick += new EventHandler(dt_Tick);
            dt.Start();
        }

        private void initGame()
        {
            // Zeroes the game state; iNumOfImagesInQ is set back to the minimum further down.
            resetVars();
            
            matrixCover = new Border[ROW, COL];       
            
            //flip animation
            initSB();

            //create rows
            for (int iRows = 0; iRows < ROW; iRows++)
            {
                RowDefinition row = new RowDefinition();
                // Star sizing splits ContentPanel evenly among the rows and, below, the columns.
                row.Height = new GridLength(1, GridUnitType.Star);
                ContentPanel.RowDefinitions.Add(row);
            }
            //create columns
            for (int iCols = 0; iCols < COL; iCols++)
            {
                ColumnDefinition col = new ColumnDefinition();
                col.Width = new GridLength(1, GridUnitType.Star);
                ContentPanel.ColumnDefinitions.Add(col);
            }
            //caching the images

            for (int i = 0; i < ROW; i++)
            {
                for (int j = 0; j < COL; j++)
                {
                    // createImage(0) gives the cover picture. These are added before any face
                    // image so that they occupy the first ROW*COL child slots.
                    UIElement image = createImage(0);
                    ContentPanel.Children.Add(image);

                    matrixCover[i, j] = image as Border;
                    matrixCover[i, j].Name = "Cover" + i + "_" + j;
                    image.Opacity = 1;
                    Grid.SetRow(matrixCover[i, j], i);
                    Grid.SetColumn(matrixCover[i, j], j);

                    // ZIndex 1 keeps the covers above the face images added later at the default
                    // ZIndex, so a face shows only while its cover is rotated.
                    matrixCover[i, j].SetValue(Canvas.ZIndexProperty, 1);
                    matrixCover[i, j].Tap += new EventHandler<GestureEventArgs>(coverImage_Tap);
                    // Targets the cover's PlaneProjection created in createImage; the animation
                    // changes its RotationY.
                    Storyboard.SetTarget(arrSB[i, j].Children[0], matrixCover[i, j].Projection);
                }
            }
            //set number of visible images to minimum
            iNumOfImagesInQ = MIN_VIS_IMAGES;
            //init Double Animations
            initDAnims();

            //cross, tick graphics
            initCrossTick();
        }
        /// <summary>
        /// Attaches or detaches coverImage_Tap on every cover. Removing with a new delegate works
        /// because delegates with the same target and method are equal. Removing a handler that is
        /// not attached does nothing.
        /// </summary>
        private  void coverImageTapOn(bool bOn)
        {
            if(bOn){
                for (int i = 0; i < ROW; i++)
                {
                    for (int j = 0; j < COL; j++)
                    {
                        matrixCover[i,j].Tap += new EventHandler<GestureEventArgs>(coverImage_Tap);
                    }
                }
            } else { 
                for (int i = 0; i < ROW; i++)
                {
                    for (int j = 0; j < COL; j++)
                    {
                        matrixCover[i, j].Tap -= new EventHandler<GestureEventArgs>(coverImage_Tap);
                    }
                }
            }
        }
        private void resetVars()
        {
            //variables which need to be reset
            iNumOfImagesInQ = 0;
            iNumOfOpCorrect = 0;
            iCorrectCount = 0;
            iCorrectImage = 0;
            matrixImage = null;
            iTickerCount = 0;
            iCurrentQuestion = 0;
            iCorrectSequence = 0;
            bTickerOn = false;

        }
        /// <summary>
        /// Detaching the handler first means a cover counts only once per question;
        /// sbRotateCard_Completed attaches it again for the next question.
        /// </summary>
        private void coverImage_Tap(object sender, GestureEventArgs e)
        {
            Border img = sender as Border;
            //a cover counts once a question
            img.Tap -= new EventHandler<GestureEventArgs>(coverImage_Tap);
            int iRow = Grid.GetRow(img);
            int iCol = Grid.GetColumn(img);
            
            // Rotates the cover edge-on so the face image under it shows.
            arrSB[iRow, iCol].Begin();

            lock (this)
            {
                // A wrong tap resets the streak and plays the cross feedback, but it does not end
                // the question.
                if (matrixImage[iRow, iCol] == iCorrectImage)
                {
                    iNumOfOpCorrect++;
                }
                else
                {
                    iCorrectSequence = 0;
                    sbCross.Begin();
                }
                // Checked after every tap, so the score is added on the tap that finds the last
                // copy of the target.
                if (iNumOfOpCorrect == iCorrectCount)
                {
                   
                    iCorrectSequence++;
                    // Score gain = 10 per image + 10 per streak step + levelBonus. For example,
                    // Medium with 5 images on a second straight success gives 50 + 20 + 10 = 80.
                    textScore.Text = "" + ((Int16.Parse(textScore.Text)) + ((10 * iNumOfImagesInQ) + (iCorrectSequence * 10)) + levelBonus);
                    sbTick.Begin();
                    
                }
            }
        }

        /// <summary>
        /// Each cell's storyboard turns RotationY from 0 to 90 degrees in 0.75 s and has no return
        /// frame. resetForQ stops it, which puts the cover back to its base rotation of 0.
        /// </summary>
        private void initSB()
        {
            arrSB = new Storyboard[ROW, COL];
            for (int i = 0; i < ROW; i++)
            {
                for (int j = 0; j < COL; j++)
                {
                    arrSB[i, j]= new Storyboard();
                    DoubleAnimationUsingKeyFrames anim = new DoubleAnimationUsingKeyFrames();
                    anim.Duration = TimeSpan.FromSeconds(.75);

                    LinearDoubleKeyFrame ld = new LinearDoubleKeyFrame();
                    ld.Value = 0;
                    ld.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
                    anim.KeyFrames.Add(ld);
                
                    ld = new LinearDoubleKeyFrame();
                    ld.Value = 90;
                    ld.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(.75));
                    anim.KeyFrames.Add(ld);

                    Storyboard.SetTargetProperty(anim, new PropertyPath("RotationY"));
                    arrSB[i,j].Children.Add(anim);
                }
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // With the handler detached, ticks no longer change the text or navigate. The text
            // goes back to 00:30 because dt_Tick parses it to count down from there next time.
            dt.Tick -= new EventHandler(dt_Tick);
            textTimeLeft.Text = "00:30";
        }

        /// <summary>
        /// Opens a cover from 0 to 1 s, holds it open until 2.5 s, and closes it by 3.5 s. The hold
        /// is the player's time to memorize. Targets are assigned per question in initQ.
        /// </summary>
        private void initDAnims()
        {
            arrDAnim = new DoubleAnimationUsingKeyFrames[MAX_VIS_IMAGES];
            for (int i = 0; i < MAX_VIS_IMAGES; i++)
            {
                DoubleAnimationUsingKeyFrames anim = new DoubleAnimationUsingKeyFrames();
                anim.Duration = TimeSpan.FromSeconds(3.5);

                LinearDoubleKeyFrame ld = new LinearDoubleKeyFrame();
                ld.Value = 0;
                ld.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
                anim.KeyFrames.Add(ld);

                ld = new LinearDoubleKeyFrame();
                ld.Value = 90;
                ld.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1));
                anim.KeyFrames.Add(ld);

                ld = new LinearDoubleKeyFrame();
                ld.Value = 90;
                ld.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.50));
                anim.KeyFrames.Add(ld);

                ld = new LinearDoubleKeyFrame();
                ld.Value = 0;
                ld.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3.5));
                anim.KeyFrames.Add(ld);

                Storyboard.SetTargetProperty(anim, new PropertyPath("RotationY"));
                arrDAnim[i] = anim;
            }
        }

        private void initCrossTick()
        {
            ImageBrush brush = new ImageBrush();
            crossImage = new Ellipse();
            
            // The ellipses start at opacity 0 and only become visible when sbCross and sbTick
            // animate them. The storyboards find them by the Name set below.
            brush.ImageSource = new BitmapImage(new Uri("/FruitMemory4;component/Assets/Images/Cross.png", UriKind.Relative));
                       
            crossImage.Fill = brush;
            crossImage.Opacity = 0;
            crossImage.Height = 70;
            crossImage.Width = 70;
            crossImage.HorizontalAlignment = HorizontalAlignment.Left;
            crossImage.VerticalAlignment = VerticalAlignment.Top;
            // ZIndex 2 draws the feedback marks above the covers.
            crossImage.SetValue(Canvas.ZIndexProperty, 2);

            crossImage.Name = "CrossImage";
            sbCross.SetValue(Storyboard.TargetNameProperty, crossImage.Name);

            crossTick.Children.Add(crossImage);


            brush = new ImageBrush();
            brush.ImageSource = new BitmapImage(new Uri("/FruitMemory4;component/Assets/Images/Tick.png", UriKind.Relative));

            tickImage = new Ellipse();
            tickImage.Fill = brush;
            tickImage.Opacity = 0;
            tickImage.Width = 70;
            tickImage.Height = 70;
            tickImage.HorizontalAlignment = HorizontalAlignment.Left;
            tickImage.VerticalAlignment = VerticalAlignment.Top;
            tickImage.Name = "TickImage";
            tickImage.SetValue(Canvas.ZIndexProperty, 2);           

            sbTick.SetValue(Storyboard.TargetNameProperty, tickImage.Name);
            crossTick.Children.Add(tickImage);
           
        }

        private void initQAnim()
        {
            // Starts QGrid off to the left by txtCount's laid-out width plus 95. sbQuestion's
            // first animation is then pointed at this new transform, because the previous one was
            // replaced.
            TranslateTransform tt = new TranslateTransform();
            tt.X = -txtCount.ActualWidth - 95;

            QGrid.RenderTransform = tt;
            
            Storyboard.SetTarget(sbQuestion.Children[0], QGrid.RenderTransform);
        }

        private void resetForQ()
        {

            // All question storyboards are stopped so none is still running or completes while the
            // next question is built.
            sbQuestion.Stop();
            sbRotateCard.Stop();
            sbTick.Stop();
            sbCross.Stop();
            sbRotateCard.Stop();
            //clear variables
            iNumOfOpCorrect = 0;
            iCorrectCount = 0;
            iCorrectImage = 0;
            matrixImage = null;
            //remove the previous question's images, the covers come first
            while (ContentPanel.Children.Count > ROW * COL)
            {
                ContentPanel.Children.RemoveAt(ROW * COL);
            }
            //stop the flip animations
            for (int i = 0; i < ROW; i++)
            {
                for (int j = 0; j < COL; j++)
                {
                    // Stopping each flip storyboard turns an opened cover back to 0 degrees,
                    // covering its cell again.
                    arrSB[i, j].Stop();
                }
            }
            QGrid.Opacity = 1;
            // Emptied so the same arrDAnim objects can be added again without repeating.
            sbRotateCard.Children.Clear();
        }
        private void initQ(int iNumOfImages)
        {
            resetForQ();

            Question q = new Question(iNumOfImages);
            matrixImage = q.getMatrix();
            // k counts the filled cells, so the placed images use arrDAnim[0] up to
            // arrDAnim[count-1]. The count never exceeds MAX_VIS_IMAGES.
            int k = 0;
            for (int i = 0; i < ROW; i++)
            {
                for (int j = 0; j < COL; j++)
                {
                    if (matrixImage[i, j] != 0)
                    {
                        Border img = createImage(matrixImage[i, j]) as Border;
                        img.Opacity = 1;
                        
                        ContentPanel.Children.Add(img);
                        Grid.SetRow(img, i);
                        Grid.SetColumn(img, j);
                        
                        sbRotateCard.Children.Add(arrDAnim[k]);
                        Storyboard.SetTarget(arrDAnim[k], matrixCover[i, j].Projection);
                        k++;
                    }
                }
            }
            iCorrectImage = q.getCorrectImage();

            //question
            QGrid.Children.Clear();
            QGrid.Children.Add(txtCount);
            Border txtImg = createImage(q.getCorrectImage()) as Border;

            QGrid.Children.Add(txtImg);
            Grid.SetColumn(txtImg, 1);
            txtImg.Height = Double.NaN;
            txtImg.Width = 80;

            initQAnim();
            iCorrectCount = q.getCorrectCount();
            // The countdown stays paused and taps are off while the reveal plays;
            // sbRotateCard_Completed turns both back on.
            bTickerOn = false;
            coverImageTapOn(false);
            Start_Animation();
        }

        private void dt_Tick(object sender, EventArgs e)
        {
            // Every tenth counted tick removes one second from the "00:SS" text. For example,
            // "00:07" becomes "00:06". At 00 the page leaves for the result page, passing level
            // and score in the query string.
            if (bTickerOn)
            {
                iTickerCount++;
                if (iTickerCount % 10 == 0)
                {
                    Int16 iSec = Int16.Parse(textTimeLeft.Text.Split(':')[1]);
                    if (iSec > 0)
                    {
                        iSec--;
                        textTimeLeft.Text = "00:" + (iSec.ToString("00"));
                    }
                    else
                    {
                        dt.Tick -= new EventHandler(dt_Tick);
                        NavigationService.Navigate(new Uri("/ResultPage.xaml?Level=" + level + "&Score=" + textScore.Text, UriKind.Relative));
                    }
                }
            }
        }
        /// <summary>
        /// Image number 0 gives the cover picture; any other number loads the asset with that
        /// number.
        /// </summary>
        private UIElement createImage(int iImageNum)
        {
            Border border = new Border();
            border.BorderBrush = new SolidColorBrush(Colors.Black);
            border.BorderThickness = new Thickness(5);
            border.Padding = new Thickness(3);
            ImageBrush brush = new ImageBrush();
            if (iImageNum != 0)
            {
                brush.ImageSource = new BitmapImage(new Uri("/FruitMemory4;component/Assets/Images/" + iImageNum + ".png", UriKind.Relative));
            }
            else
            {
                brush.ImageSource = new BitmapImage(new Uri("/FruitMemory4;component/Assets/Images/cover.png", UriKind.Relative));
            }
            brush.Stretch = Stretch.Fill;
            border.Background = brush;
            border.HorizontalAlignment = HorizontalAlignment.Center;
            border.VerticalAlignment = VerticalAlignment.Center;
            // Every tile gets a PlaneProjection so the flip and reveal animations have a RotationY
            // to animate.
            PlaneProjection projection = new PlaneProjection();
            projection.CenterOfRotationY = 0;
            projection.RotationY = 0; //start default
            border.Projection = projection;
            

            return border;
        }
        private void Start_Animation()
        {
            //just to make sure
            sbRotateCard.Stop();
            sbRotateCard.Begin();
        }

        /// <summary>
        /// Once the covers have closed, the prompt slides in, the countdown resumes and every cover
        /// becomes tappable.
        /// </summary>
        private void sbRotateCard_Completed(object sender, EventArgs e)
        {
            
            sbQuestion.Stop();
            sbQuestion.Begin();
            bTickerOn = true;
            coverImageTapOn(true);
        }

        private void sbQuestion_Completed(object sender, EventArgs e)
        {
        }

        private void sbCrossTick_Completed(object sender, EventArgs e)
        {
            // Moves on to the next question after the feedback storyboard ends.
            playGame();
            
        }

        private void home_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            //Clearing out in case re load
            //and game not restarted
            sbRotateCard.Stop();
            sbQuestion.Stop();
            sbCross.Stop();
            sbTick.Stop();
            ContentPanel.Children.Clear();
            ContentPanel.ColumnDefinitions.Clear();
            ContentPanel.RowDefinitions.Clear();
            crossTick.Children.Clear();
            sbRotateCard.Children.Clear();

            InitializeComponent();
            // Easy is a 3x4 grid with 4 to 5 images, and Medium is 4x5 with 5 to 10. Any other
            // value gets 4x7 with 7 to 15. With no Level value the game does not start.
            if (NavigationContext.QueryString.TryGetValue("Level", out level))
            {
                if (level.Equals("Easy"))
                {
                    ROW = 3;
                    COL = 4;
                    MIN_VIS_IMAGES = 4;
                    MAX_VIS_IMAGES = 5;
                }
                else if (level.Equals("Medium"))
                {
                    ROW = 4;
                    COL = 5;
                    MIN_VIS_IMAGES = 5;
                    MAX_VIS_IMAGES = 10;
                    levelBonus = 10;
                }
                else
                {
                    ROW = 4;
                    COL = 7;
                    MIN_VIS_IMAGES = 7;
                    MAX_VIS_IMAGES = 15;
                    levelBonus = 20;
                }
                initGame();
                initTicker();
                playGame();
            }
         }

        private void playGame()
        {
            //don't do this on the first question
            if (iCurrentQuestion != 0)
            {
                //increment difficulty if user got 2 dots correct
                if (iCorrectSequence % 2 == 0 && iCorrectSequence > 0 && iNumOfImagesInQ < MAX_VIS_IMAGES)
                {
                    iNumOfImagesInQ++;
                }//decrement difficulty if the first try is wrong
                else if (iCorrectSequence == 0 && iNumOfImagesInQ > MIN_VIS_IMAGES)
                {
                    iNumOfImagesInQ--;
                }
            }
            iCurrentQuestion++;
            initQ(iNumOfImagesInQ);
        }
    }
}
