/*
 * Drives the page through the host in virtual time and checks what it shows after startup, as the
 * slideshow advances, when a thumbnail is clicked and when the mouse enters or leaves a thumbnail.
 * Each test starts a fresh App in the constructor, then moves the clock on by set spans and posts
 * mouse input by element name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using PhotoGalleryWallCSharp;
using Silverlight;
using Xunit;

// The host's state is static: all tests stay in this class, each starting a new App.
public class JobTests
{
    const string Photo0Label = "My eyes are an ocean in which my dreams are reflected.";
    readonly Page page;

    public JobTests()
    {
        Host.Start(new App(), AppContext.BaseDirectory);
        page = (Page)Application.Current.RootVisual;
        // Runs the work due at time zero, such as WebClient reads, so the photos have loaded
        // before any test looks at the page.
        Host.Run(TimeSpan.Zero, false);
    }

    T Find<T>(string name) => (T)page.FindName(name);

    string Text(string name) => Find<TextBlock>(name).Text;

    ImageSource Bitmap(string name) => Find<ImageBrush>(name).ImageSource;

    double Thickness(string name) => Find<Path>(name).StrokeThickness;

    [Fact]
    public void StartFillsTheWallAndCentresPhotoZerosCaption()
    {
        Assert.Equal("Photo Gallery", Text("galleryTitleText"));
        for (int i = 0; i < 16; i++)
        {
            Assert.NotNull(Bitmap($"imageBrush{i:00}"));
            // Only thumbnails 8 to 15 have a reflection brush.
            Assert.True(i < 8 || Bitmap($"reflectionBrush{i:00}") != null);
        }
        Assert.NotNull(Bitmap("displayImage"));
        Assert.NotNull(Bitmap("displayImagePaneReflectionImage"));
        Assert.All(new[] { "labelText", "labelTextShadow", "labelTextReflection", "labelTextShadowReflection" }, n => Assert.Equal(Photo0Label, Text(n)));
        var label = Find<TextBlock>("labelText");
        // The caption is centred on the right wall: its left edge is half the wall's width minus
        // half the text's width.
        Assert.Equal(Find<Canvas>("rightWall").Width / 2 - label.ActualWidth / 2, (double)label.GetValue(Canvas.LeftProperty));
        Host.Start(new App(), "/"); // no photos there: each download fails and is skipped
        Host.Run(TimeSpan.FromSeconds(6), false);
    }

    [Fact]
    public void SlideshowShowsTheNextPhotoEachPeriodAndWrapsAfterFifteen()
    {
        Host.Run(TimeSpan.FromSeconds(6), false);
        Assert.Equal("Crescent Glacier, Mt. Adams - June 14th, 2007", Text("labelText"));
        Assert.Same(Bitmap("imageBrush01"), Bitmap("displayImage"));
        // After 81 seconds in all, the slideshow has wrapped back to photo 0.
        Host.Run(TimeSpan.FromSeconds(75), false);
        Assert.Equal(Photo0Label, Text("labelText"));
        Assert.Same(Bitmap("imageBrush00"), Bitmap("displayImage"));
    }

    [Fact]
    public void ClickStopsTheTimerShowsTheThumbnailsPhotoAndGoesOnFromIt()
    {
        // The click comes before the change that the previous test sees by 6 s, so only the click
        // decides what is showing at 5.9 s.
        Host.Run(TimeSpan.FromSeconds(4.9), false);
        Host.Mouse("click", "image03");
        Host.Run(TimeSpan.FromSeconds(1), false);
        Assert.Equal("Sunrise over Mt. Adams (from Mt. St. Helens)", Text("labelText"));
        Assert.Same(Bitmap("imageBrush03"), Bitmap("displayImage"));
        // The timer starts again from the clicked photo: five seconds later photo 4 is showing.
        Host.Run(TimeSpan.FromSeconds(5), false);
        Assert.Same(Bitmap("imageBrush04"), Bitmap("displayImage"));
    }

    [Fact]
    public void HoverOutlinesInRedWithTheReflectionFromThumbnailEightOn()
    {
        Host.Mouse("enter", "image09");
        // Mouse only posts the input, so it takes this run to deliver it.
        Host.Run(TimeSpan.Zero, false);
        Assert.Equal(Colors.Red, ((SolidColorBrush)Find<Path>("reflectionImage09").Stroke).Color);
        Assert.Equal(new double[] { 2, 2 }, new[] { Thickness("image09"), Thickness("reflectionImage09") });
        Host.Mouse("leave", "image09");
        Host.Mouse("enter", "image03");
        // The leave and the enter run in the order they were posted; leaving clears the outline
        // from both the thumbnail and its reflection.
        Host.Run(TimeSpan.Zero, false);
        Assert.Equal(new double[] { 0, 0, 2 }, new[] { Thickness("image09"), Thickness("reflectionImage09"), Thickness("image03") });
    }
}
