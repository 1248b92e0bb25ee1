// Stand-in for the Silverlight 2 runtime (the browser plug-in's System.Windows.* and System.Net.WebClient),
// which no registry serves. It holds only what the page, App, Page.xaml and the host call. Nothing is drawn:
// what would change on screen is printed as "name.Property = value".
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Windows
{
    public class DependencyProperty
    {
        internal readonly Type Type;

        internal DependencyProperty(Type type) { Type = type; }
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        internal Dictionary<string, DependencyObject> Scope;

        public string Name { get; set; }

        public void SetValue(DependencyProperty dp, object value) => values[dp] = value;

        public object GetValue(DependencyProperty dp) => values.TryGetValue(dp, out var value) ? value : null;

        public object FindName(string name) => Scope != null && Scope.TryGetValue(name, out var found) ? found : null;

        internal void Show(string property, object value)
        {
            if (Name != null)
            {
                Console.WriteLine(Name + "." + property + " = " + value);
            }
        }
    }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        double opacity = 1;

        public double Opacity { get => opacity; set => Show(nameof(Opacity), opacity = value); }

        public event Input.MouseEventHandler MouseEnter;
        public event Input.MouseEventHandler MouseLeave;
        public event Input.MouseButtonEventHandler MouseLeftButtonDown;
    }

    public class FrameworkElement : UIElement
    {
        public double Width { get; set; }

        public List<DependencyObject> Resources { get; } = new List<DependencyObject>();

        public event RoutedEventHandler Loaded;
    }

    public class StartupEventArgs : EventArgs { }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public event StartupEventHandler Startup;

        public static void LoadComponent(object component, Uri resourceLocator) { }
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs { }

    public class MouseButtonEventArgs : MouseEventArgs { }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(typeof(double));
        public static readonly DependencyProperty TopProperty = new DependencyProperty(typeof(double));
    }

    public class TextBlock : FrameworkElement
    {
        string text = "";

        public string Text { get => text; set => Show(nameof(Text), text = value); }

        public double FontSize { get; set; } = 11;

        public double ActualWidth => 0;
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public static class Colors
    {
        public static Color Red => new Color { A = 255, R = 255 };
    }

    public class Brush : DependencyObject { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }

        public Color Color { get; set; }

        public override string ToString() => Color.ToString();
    }

    public class ImageSource : DependencyObject { }

    public class ImageBrush : Brush
    {
        ImageSource imageSource;

        public ImageSource ImageSource { get => imageSource; set => Show(nameof(ImageSource), imageSource = value); }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public void SetSource(Stream streamSource) { }
    }
}

namespace System.Windows.Media.Animation
{
    public class Timeline : DependencyObject
    {
        public TimeSpan Duration { get; set; }
    }

    public class DoubleAnimation : Timeline
    {
        public double To { get; set; }
    }

    public class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetNameProperty = new DependencyProperty(typeof(string));
        public static readonly DependencyProperty TargetPropertyProperty = new DependencyProperty(typeof(string));

        public List<Timeline> Children { get; } = new List<Timeline>();

        public event EventHandler Completed;

        public void Begin() { }

        public void Stop() { }
    }
}

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement
    {
        Media.Brush stroke;
        double strokeThickness;

        public Media.Brush Fill { get; set; }

        public Media.Brush Stroke { get => stroke; set => Show(nameof(Stroke), stroke = value); }

        public double StrokeThickness { get => strokeThickness; set => Show(nameof(StrokeThickness), strokeThickness = value); }
    }

    public class Path : Shape
    {
        public string Data { get; set; }
    }
}

namespace System.Windows.Ink
{
    // The page imports this namespace and uses nothing from it.
    public class StrokeCollection { }
}

namespace System.Net
{
    public class OpenReadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        readonly Stream result;

        internal OpenReadCompletedEventArgs(Stream result, Exception error, object userState)
            : base(error, false, userState) { this.result = result; }

        public Stream Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return result;
            }
        }
    }

    public delegate void OpenReadCompletedEventHandler(object sender, OpenReadCompletedEventArgs e);

    public class WebClient
    {
        public event OpenReadCompletedEventHandler OpenReadCompleted;

        public void OpenReadAsync(Uri address, object userToken) { }
    }
}
