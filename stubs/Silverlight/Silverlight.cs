// Stand-in for the Silverlight 2 runtime and plug-in, which no registry serves: only what the page, App,
// Page.xaml and the host call. Nothing is drawn; changes are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Silverlight;

namespace System.Windows
{
    /// <summary>
    /// Imitates the Silverlight classes the page uses for a console host. Values live in
    /// dictionaries, and changes to a named element's visible properties are printed rather than
    /// drawn. XAML is built by reflection, and storyboards, downloads and mouse input become work
    /// on the host's queue.
    /// </summary>
    public class DependencyProperty
    {
        internal readonly Type Type;
        internal DependencyProperty(Type type) { Type = type; }
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new();
        internal Dictionary<string, DependencyObject> Scope;
        public string Name { get; set; }
        public void SetValue(DependencyProperty dp, object value) => values[dp] = value;
        /// <summary>
        /// A property that was never set gives null here, where Silverlight gives the property's
        /// default, such as 0 for Canvas.Left.
        /// </summary>
        public object GetValue(DependencyProperty dp) => values.GetValueOrDefault(dp);
        public object FindName(string name) => Scope.GetValueOrDefault(name);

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

        /// <summary>
        /// Only the named element's own handlers run: unlike Silverlight, a click does not bubble
        /// up to its parent elements.
        /// </summary>
        internal void OnMouse(string action)
        {
            switch (action)
            {
                case "enter": MouseEnter?.Invoke(this, new Input.MouseEventArgs()); break;
                case "leave": MouseLeave?.Invoke(this, new Input.MouseEventArgs()); break;
                case "click": MouseLeftButtonDown?.Invoke(this, new Input.MouseButtonEventArgs()); break;
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// An unset Width is 0 here, where Silverlight gives NaN.
        /// </summary>
        public double Width { get; set; }
        public List<DependencyObject> Resources { get; } = new();
        public event RoutedEventHandler Loaded;
        internal void OnLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
    }

    public class StartupEventArgs : EventArgs { }
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class Application
    {
        public Application() { Current = this; }
        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public event StartupEventHandler Startup;
        internal void OnStartup() => Startup?.Invoke(this, new StartupEventArgs());
        static readonly Dictionary<string, Type> types = typeof(Application).Assembly.GetExportedTypes().ToDictionary(t => t.Name);

        // The XAML loader: Page.xaml is embedded in the component's assembly under its file name.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var name = Path.GetFileName(resourceLocator.OriginalString);
            using var xaml = component.GetType().Assembly.GetManifestResourceStream(name);
            Build(XElement.Load(xaml), component, new(), component);
        }

        static object Build(XElement element, object component, Dictionary<string, DependencyObject> scope, object made = null)
        {
            var item = (DependencyObject)(made ?? Activator.CreateInstance(types[element.Name.LocalName]));
            var type = item.GetType();
            item.Scope = scope;
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.LocalName != "Class"))
            {
                string[] name = attribute.Name.LocalName.Split('.');
                var handler = type.GetEvent(name[0]);
                if (name.Length == 2)
                {
                    var attached = (DependencyProperty)types[name[0]].GetField(name[1] + "Property").GetValue(null);
                    item.SetValue(attached, FromText(attribute.Value, attached.Type));
                }
                else if (handler != null)
                {
                    var method = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.NonPublic);
                    handler.AddEventHandler(item, Delegate.CreateDelegate(handler.EventHandlerType, component, method));
                }
                else
                {
                    var property = type.GetProperty(name[0]) ?? throw new InvalidOperationException("Unknown attribute " + name[0]);
                    property.SetValue(item, FromText(attribute.Value, property.PropertyType));
                }
            }
            if (item.Name != null)
            {
                scope[item.Name] = item;
            }
            foreach (var child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                var property = dot > 0 ? type.GetProperty(child.Name.LocalName.Substring(dot + 1)) : type.GetProperty("Children") ?? type.GetProperty("Content");
                foreach (var value in dot > 0 ? child.Elements() : new[] { child })
                {
                    var built = Build(value, component, scope);
                    if (property.GetValue(item) is IList list)
                    {
                        list.Add(built);
                    }
                    else
                    {
                        property.SetValue(item, built);
                    }
                }
            }
            return item;
        }

        static object FromText(string text, Type type) =>
            type == typeof(TimeSpan) ? TimeSpan.Parse(text, CultureInfo.InvariantCulture) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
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
        public List<UIElement> Children { get; } = new();
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new(typeof(double));
    }

    public class TextBlock : FrameworkElement
    {
        string text = "";
        public string Text { get => text; set => Show(nameof(Text), text = value); }
        public double FontSize { get; set; } = 11;

        // Nothing lays text out here: a glyph is taken as half the font size wide.
        public double ActualWidth => Text.Length * FontSize / 2;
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
        string source;

        /// <summary>
        /// Nothing is decoded here, unlike Silverlight: the stream is read to its end and only the
        /// file's name is kept, for printing.
        /// </summary>
        public void SetSource(Stream streamSource)
        {
            streamSource.CopyTo(Stream.Null);
            source = Path.GetFileName((streamSource as FileStream)?.Name);
        }

        public override string ToString() => source;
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
        public static readonly DependencyProperty TargetNameProperty = new(typeof(string));
        public static readonly DependencyProperty TargetPropertyProperty = new(typeof(string));
        public List<Timeline> Children { get; } = new();
        int runs;
        public event EventHandler Completed;

        // Completes after its Duration (if none, its longest child's): each animation's target takes To.
        public void Begin()
        {
            // Unlike Silverlight, nothing is interpolated here: each target jumps straight to To
            // when the duration ends. The run number lets a later Begin or a Stop cancel this
            // pending completion.
            int run = ++runs;
            Host.Post(Duration > TimeSpan.Zero ? Duration : Children.Max(c => c.Duration), () =>
            {
                if (run == runs)
                {
                    foreach (DoubleAnimation animation in Children)
                    {
                        var target = FindName((string)animation.GetValue(TargetNameProperty));
                        target.GetType().GetProperty((string)animation.GetValue(TargetPropertyProperty)).SetValue(target, animation.To);
                    }
                    Completed?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        /// <summary>
        /// Only the pending completion is cancelled here: unlike Silverlight, targets already set
        /// keep their values rather than going back to their base ones.
        /// </summary>
        public void Stop() => runs++;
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
        public Stream Result { get { RaiseExceptionIfNecessary(); return result; } }
    }

    public delegate void OpenReadCompletedEventHandler(object sender, OpenReadCompletedEventArgs e);

    public class WebClient
    {
        public event OpenReadCompletedEventHandler OpenReadCompleted;

        // Reads the file under the site of origin that the relative address names.
        public void OpenReadAsync(Uri address, object userToken) => Host.Post(TimeSpan.Zero, () =>
        {
            Stream result = null;
            Exception error = null;
            try { result = File.OpenRead(new Uri(Host.Site, address).LocalPath); }
            catch (Exception e) { error = e; }
            OpenReadCompleted?.Invoke(this, new OpenReadCompletedEventArgs(result, error, userToken));
        });
    }
}

namespace Silverlight
{
    // The plug-in's part: it starts the application and runs one queue of timed work on one thread.
    public static class Host
    {
        static readonly List<(TimeSpan Due, Action Work)> queue = new();
        static TimeSpan now;
        internal static Uri Site;

        public static void Start(Application app, string siteOfOrigin)
        {
            queue.Clear();
            now = TimeSpan.Zero;
            Site = new Uri(siteOfOrigin);
            app.OnStartup();
            RaiseLoaded(app.RootVisual);
        }

        static void RaiseLoaded(object element)
        {
            if (element is UserControl control)
            {
                RaiseLoaded(control.Content);
            }
            if (element is Panel panel)
            {
                panel.Children.ForEach(RaiseLoaded);
            }
            (element as FrameworkElement)?.OnLoaded();
        }

        // Mouse input: "enter", "leave" or "click" on the element of that name.
        public static void Mouse(string action, string name) =>
            Post(TimeSpan.Zero, () => ((UIElement)Application.Current.RootVisual.FindName(name))?.OnMouse(action));

        internal static void Post(TimeSpan delay, Action work) => queue.Add((now + delay, work));

        // Runs the work due within span, in virtual or in real time.
        public static void Run(TimeSpan span, bool realTime)
        {
            // With realTime false no time is waited, so a test can pass minutes of timers at once;
            // due work still runs in order of its time.
            var end = now + span;
            while (true)
            {
                // OrderBy is stable: work due at the same time runs in the order it was posted.
                var next = queue.Where(w => w.Due <= end).OrderBy(w => w.Due).FirstOrDefault();
                var until = next.Work == null ? end : next.Due;
                if (realTime)
                {
                    Thread.Sleep(until - now);
                }
                now = until;
                if (next.Work == null)
                {
                    return;
                }
                queue.Remove(next);
                next.Work();
            }
        }
    }
}
