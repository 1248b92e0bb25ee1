/*
 * Runs a photo slideshow on a canvas, with a caption and a reflected copy of the main picture.
 * When the canvas loads, sixteen image paths and captions are filled in and each photo is
 * downloaded asynchronously into a named brush. A shared completion handler puts each downloaded
 * bitmap into the element whose name was passed as the download's state. Each time the timer
 * storyboard completes, the index advances and a fade-out runs, and its completion swaps in the
 * next brush's image and caption and fades back in. Clicking a thumbnail stops the timer and jumps
 * to that photo through the same fade path, and hovering outlines the thumbnail and, for photos 8
 * and up, its reflection.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;

namespace PhotoGalleryWallCSharp
{
    public partial class Page : UserControl
    {
        /// <summary>
        /// Brush name that showNextImage displays; a click sets it to "imageBrush" plus the clicked
        /// thumbnail's two digits, and it starts as "imageBrush00".
        /// </summary>
        string displayImageName = "";
        /// <summary>
        /// Index into photoArray and photoLabels for the next slide; doSlideshow can leave it at 16
        /// until nextSlide wraps it to 0.
        /// </summary>
        int nextImageToDisplay = 0;

        /// <summary>
        /// Relative image paths, indexed by the same number that appears in the two-digit suffix of
        /// the brush names.
        /// </summary>
        string[] photoArray = new string[16];
        /// <summary>
        /// Captions paired by index with photoArray; an empty string shows an empty caption.
        /// </summary>
        string[] photoLabels = new string[16];

        public Page()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        private void rootCanvas_Loaded(
            object sender,
            RoutedEventArgs e)
        {
            String photoGalleryTitle = "Photo Gallery";

            photoArray[0] = "images/eyes640x480.jpg";
            photoArray[1] = "images/crescentGlacier640x480.jpg";
            photoArray[2] = "images/adams640x480.jpg";
            photoArray[3] = "images/adamsSunrise640x480.jpg";
            photoArray[4] = "images/msh640x480.jpg";
            photoArray[5] = "images/fireworks640x480.jpg";
            photoArray[6] = "images/cityNight640x480.jpg";
            photoArray[7] = "images/beeFlower640x480.jpg";
            photoArray[8] = "images/softWater640x480.jpg";
            photoArray[9] = "images/columbiaRiver640x480.jpg";
            photoArray[10] = "images/pacific640x480.jpg";
            photoArray[11] = "images/crownPoint640x480.jpg";
            photoArray[12] = "images/yellowFlower640x480.jpg";
            photoArray[13] = "images/purpleFlower640x480.jpg";
            photoArray[14] = "images/yellowRose640x480.jpg";
            photoArray[15] = "images/marigold640x480.jpg";

            photoLabels[0] = "My eyes are an ocean in which my dreams are reflected.";
            photoLabels[1] = "Crescent Glacier, Mt. Adams - June 14th, 2007";
            photoLabels[2] = "";
            photoLabels[3] = "Sunrise over Mt. Adams (from Mt. St. Helens)";
            photoLabels[4] = "";
            photoLabels[5] = "";
            photoLabels[6] = "";
            photoLabels[7] = "";
            photoLabels[8] = "";
            photoLabels[9] = "The Columbia River";
            photoLabels[10] = "Pacific Ocean, Oregon Coast";
            photoLabels[11] = "Crown Point / Vista House";
            photoLabels[12] = "";
            photoLabels[13] = "";
            photoLabels[14] = "";
            photoLabels[15] = "";

            displayImageName = "imageBrush00";

            int i = 0;
            string tempImageBrushName;
            
            // Builds two-digit names so the download can be matched to a brush by name, for
            // example i = 3 gives "imageBrush03" and i = 12 gives "imageBrush12".
            for( i = 0; i < photoArray.Length; i++ )
            {
                if( i < 10 )
                {
                    tempImageBrushName = "imageBrush0" + i;
                }
                else
                {
                    tempImageBrushName = "imageBrush" + i;
                }
                // Each request gets its own WebClient, and the brush name travels as the user
                // state so the shared handler knows which element to fill.
                WebClient photoStreamDownloader = new WebClient();
                photoStreamDownloader.OpenReadCompleted +=
                    new OpenReadCompletedEventHandler(
                    downloader_OpenReadCompleted);
                photoStreamDownloader.OpenReadAsync(new Uri(photoArray[i], UriKind.Relative), tempImageBrushName);
            }
            
            // Reflection brushes are loaded only for photos 8 to 15, matching the imageNumber >= 8
            // checks in the hover handlers.
            for( i = 8; i < photoArray.Length; i++ )
            {
                if( i < 10 )
                {
                    tempImageBrushName = "reflectionBrush0" + i;
                }
                else
                {
                    tempImageBrushName = "reflectionBrush" + i;
                }
                WebClient photoStreamDownloader = new WebClient();
                photoStreamDownloader.OpenReadCompleted +=
                    new OpenReadCompletedEventHandler(
                    downloader_OpenReadCompleted);
                photoStreamDownloader.OpenReadAsync(new Uri(photoArray[i], UriKind.Relative), tempImageBrushName);
            }
            
            // The main display and its reflection start out showing photo 0, the same photo whose
            // caption is set below.
            WebClient mainDisplayImageDownloader = new WebClient();
            mainDisplayImageDownloader.OpenReadCompleted +=
                new OpenReadCompletedEventHandler(
                downloader_OpenReadCompleted);
            mainDisplayImageDownloader.OpenReadAsync(new Uri(photoArray[0], UriKind.Relative), "displayImage");
            WebClient mainDisplayImageReflectionDownloader = new WebClient();
            mainDisplayImageReflectionDownloader.OpenReadCompleted +=
                new OpenReadCompletedEventHandler(
                downloader_OpenReadCompleted);
            mainDisplayImageReflectionDownloader.OpenReadAsync(new Uri(photoArray[0], UriKind.Relative), "displayImagePaneReflectionImage");
            
            // Set up the initial display.     
            galleryTitleText.Text = photoGalleryTitle;
            labelText.Text = photoLabels[0];
            labelTextShadow.Text = photoLabels[0];
            labelTextReflection.Text = photoLabels[0];
            labelTextShadowReflection.Text = photoLabels[0];

            // Centers the caption horizontally in the wall: with a wall 600 wide and text 200
            // wide, Left is 300 - 100 = 200; all four caption layers get the same Left so they
            // stay stacked.
            double halfWallWidth = rightWall.Width / 2;
            double distFromCenter = halfWallWidth - labelText.ActualWidth / 2;
            labelText.SetValue(Canvas.LeftProperty, distFromCenter);
            labelTextShadow.SetValue(Canvas.LeftProperty, distFromCenter);
            labelTextReflection.SetValue(Canvas.LeftProperty, distFromCenter);
            labelTextShadowReflection.SetValue(Canvas.LeftProperty, distFromCenter );

            // The storyboard works as the slide interval; doSlideshow restarts it after each
            // advance, so slides follow one another until a click stops it.
            timer.Begin();
            timer.Completed += new EventHandler(doSlideshow);
        }
        
        private void downloader_OpenReadCompleted(
            object sender,
            OpenReadCompletedEventArgs e)
        {
            // A failed download returns early and leaves that brush without an image.
            if( e.Error != null )
            {
                return;
            }
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.SetSource( e.Result );
            // FindName returns null if no element in the XAML has the name passed as UserState,
            // and the cast and assignment then fail.
            ImageBrush imageBrush = (ImageBrush) rootCanvas.FindName( e.UserState.ToString() );
            imageBrush.ImageSource = bitmapImage;
        }

        private void doSlideshow( object sender, EventArgs args )
        {
            // Advances before displaying; from 15 this reaches 16, which nextSlide wraps back to
            // 0.
            nextImageToDisplay++;
            displayImages( sender, args );
            timer.Begin();
        }
        
        private void displayImages( object sender, EventArgs args )
        {   
            fadeOutImage.Begin();
            // The handler is attached on every call, so nextSlide must detach itself or the
            // handlers would pile up and fire several times per fade.
            fadeOutImage.Completed += new EventHandler( nextSlide );
        }
        
        private void nextSlide( object sender, EventArgs args )
        {
            // Removal works with a new delegate because delegates to the same method on the same
            // instance compare equal.
            fadeOutImage.Completed -= new EventHandler( nextSlide );

            // Wraps past the last photo; with 16 photos, index 16 becomes 0.
            if( nextImageToDisplay == photoArray.Length )
            {
                nextImageToDisplay = 0;
            }

            String imageBrushName = "";
            if( nextImageToDisplay < 10 )
            {
                imageBrushName = "imageBrush0" + nextImageToDisplay;
            }
            else
            {
                imageBrushName = "imageBrush" + nextImageToDisplay;
            }

            labelText.Text = photoLabels[nextImageToDisplay];
            labelTextShadow.Text = photoLabels[nextImageToDisplay];
            labelTextReflection.Text = photoLabels[nextImageToDisplay];
            labelTextShadowReflection.Text = photoLabels[nextImageToDisplay];
            
            double halfWallWidth = rightWall.Width / 2;
            double distFromCenter = halfWallWidth - labelText.ActualWidth / 2;
            labelText.SetValue(Canvas.LeftProperty, distFromCenter);
            labelTextShadow.SetValue(Canvas.LeftProperty, distFromCenter);
            labelTextReflection.SetValue(Canvas.LeftProperty, distFromCenter);
            labelTextShadowReflection.SetValue(Canvas.LeftProperty, distFromCenter );
            
            // Copies the preloaded bitmap from the hidden named brush instead of downloading
            // again; the reflection pane gets the same source.
            displayImage.ImageSource = ((ImageBrush) rootCanvas.FindName(imageBrushName)).ImageSource;
            displayImagePaneReflectionImage.ImageSource = ((ImageBrush) rootCanvas.FindName(imageBrushName)).ImageSource;
            
            fadeInImage.Begin();
        }

        private void showNextImage(
            object sender,
            EventArgs args )
        {   
            // Detaches itself for the same reason as nextSlide, since
            // DisplayImageOnMouseLeftButtonDown attaches it on every click.
            fadeOutImage.Completed -= new EventHandler( showNextImage );

            if( nextImageToDisplay == photoArray.Length )
            {
                nextImageToDisplay = 0;
            }

            // Uses the name stored by the click handler rather than rebuilding it from
            // nextImageToDisplay.
            String imageBrushName = displayImageName;
            
            labelText.Text = photoLabels[nextImageToDisplay];
            labelTextShadow.Text = photoLabels[nextImageToDisplay];
            labelTextReflection.Text = photoLabels[nextImageToDisplay];
            labelTextShadowReflection.Text = photoLabels[nextImageToDisplay];

            double halfWallWidth = rightWall.Width / 2;
            double distFromCenter = halfWallWidth - labelText.ActualWidth / 2;
            labelText.SetValue(Canvas.LeftProperty, distFromCenter);
            labelTextShadow.SetValue(Canvas.LeftProperty, distFromCenter);
            labelTextReflection.SetValue(Canvas.LeftProperty, distFromCenter);
            labelTextShadowReflection.SetValue(Canvas.LeftProperty, distFromCenter );

            displayImage.ImageSource = ((ImageBrush) rootCanvas.FindName(imageBrushName)).ImageSource;
            displayImagePaneReflectionImage.ImageSource = ((ImageBrush) rootCanvas.FindName(imageBrushName)).ImageSource;
            
            fadeInImage.Begin();
            // Restarts the timer that the click stopped, so the slideshow resumes from the clicked
            // photo.
            timer.Begin();
        }
        
        private void DisplayImageOnMouseLeftButtonDown(
            object sender,
            EventArgs args )
        {
            // Stopping the timer keeps doSlideshow from advancing while the clicked photo fades
            // in.
            timer.Stop();
            Path tempPath = (Path) sender;
            string pathName = tempPath.Name;
            // Reads the characters at positions 5 and 6 of the thumbnail's name as its two-digit
            // number; Substring throws on a name shorter than seven characters and Int32.Parse
            // throws if the two characters are not digits.
            string numberString = pathName.Substring(5, 2);
            int imageBrushNumber = Int32.Parse(numberString);

            // Keeps the zero-padded text, so "07" gives "imageBrush07", matching the names built
            // in rootCanvas_Loaded.
            displayImageName = "imageBrush" + numberString;

            nextImageToDisplay = imageBrushNumber;
            fadeOutImage.Begin();
            fadeOutImage.Completed += new EventHandler( showNextImage );
        }

        private void ShowOutlineOnMouseEnter(
            object sender,
            EventArgs args )
        {
            Path tempPath = (Path) sender;
            // Outline is 2 units wide and red; HideOutlineOnMouseLeave sets the thickness back to
            // 0 but leaves the red brush in place.
            tempPath.StrokeThickness = 2;
            tempPath.Stroke = new SolidColorBrush(Colors.Red);

            String pathName = tempPath.Name;
            string numberString = pathName.Substring(5, 2);
            int imageNumber = Int32.Parse(numberString);
            // Only photos 8 to 15 have a reflection path, named "reflectionImage" plus the same
            // two digits, which is outlined together with the thumbnail.
            if( imageNumber >= 8 )
            {
                string refPathName = "reflectionImage" + numberString;
                Path tempRefPath = (Path) rootCanvas.FindName(refPathName);
                tempRefPath.StrokeThickness = 2;
                tempRefPath.Stroke = new SolidColorBrush(Colors.Red);
            }
        }
        
        private void HideOutlineOnMouseLeave(
            object sender,
            EventArgs args )
        {
            Path tempPath = (Path) sender;
            // A thickness of 0 hides the outline without removing the stroke brush, so the next
            // hover only needs to set the thickness back.
            tempPath.StrokeThickness = 0;
            String pathName = tempPath.Name;
            string numberString = pathName.Substring(5, 2);
            int imageNumber = Int32.Parse(numberString);
            if( imageNumber >= 8 )
            {
                string refPathName = "reflectionImage" + numberString;
                Path tempRefPath = (Path) rootCanvas.FindName(refPathName);
                tempRefPath.StrokeThickness = 0;
            }
        }
    }
}
