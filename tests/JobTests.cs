using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PhotoGalleryWallCSharp;
using Silverlight;
using Xunit;

// The host's state is static, so every test stays in this one class and starts a new App.
public class JobTests
{
    readonly Page page;

    public JobTests()
    {
        Host.Start(new App(), AppContext.BaseDirectory);
        page = (Page)Application.Current.RootVisual;
        Host.Run(TimeSpan.Zero, false);
    }

    T Find<T>(string name) => (T)page.FindName(name);

    [Fact]
    public void StartFillsTheWallAndCentresPhotoZerosCaption()
    {
        Assert.Equal("Photo Gallery", Find<TextBlock>("galleryTitleText").Text);
        for (int i = 0; i < 16; i++)
        {
            Assert.NotNull(Find<ImageBrush>($"imageBrush{i:00}").ImageSource);
            Assert.True(i < 8 || Find<ImageBrush>($"reflectionBrush{i:00}").ImageSource != null);
        }
        Assert.NotNull(Find<ImageBrush>("displayImage").ImageSource);
        Assert.NotNull(Find<ImageBrush>("displayImagePaneReflectionImage").ImageSource);
        foreach (var name in new[] { "labelText", "labelTextShadow", "labelTextReflection", "labelTextShadowReflection" })
        {
            Assert.Equal("My eyes are an ocean in which my dreams are reflected.", Find<TextBlock>(name).Text);
        }
        var label = Find<TextBlock>("labelText");
        Assert.Equal(Find<Canvas>("rightWall").Width / 2 - label.ActualWidth / 2, (double)label.GetValue(Canvas.LeftProperty));
    }

    [Fact]
    public void SlideshowShowsTheNextPhotoEachPeriodAndWrapsAfterFifteen()
    {
        Host.Run(TimeSpan.FromSeconds(6), false);
        Assert.Equal("Crescent Glacier, Mt. Adams - June 14th, 2007", Find<TextBlock>("labelText").Text);
        Assert.Same(Find<ImageBrush>("imageBrush01").ImageSource, Find<ImageBrush>("displayImage").ImageSource);
        Host.Run(TimeSpan.FromSeconds(75), false);
        Assert.Equal("My eyes are an ocean in which my dreams are reflected.", Find<TextBlock>("labelText").Text);
        Assert.Same(Find<ImageBrush>("imageBrush00").ImageSource, Find<ImageBrush>("displayImage").ImageSource);
    }
}
