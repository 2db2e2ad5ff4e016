// Stand-in for the Windows Phone 8 SDK: the System.Windows types that MiniFlashLight and its views use.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public class RoutedEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs { }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public Dispatcher Dispatcher { get; } = new Dispatcher();
        public event EventHandler<Input.GestureEventArgs> Tap;

        internal void RaiseTap()
        {
            Tap?.Invoke(this, new Input.GestureEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string Name { get; set; }

        public object FindName(string name)
        {
            return Names.GetValueOrDefault(name);
        }
    }

    public class Application
    {
        internal static bool DarkTheme;

        public static Application Current { get; private set; }
        public Dictionary<string, object> Resources { get; } = new Dictionary<string, object>();
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public UIElement RootVisual { get; set; }
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
            Resources["PhoneDarkThemeVisibility"] = DarkTheme ? Visibility.Visible : Visibility.Collapsed;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var view = Xaml.Read(component.GetType().Assembly, resourceLocator);
            Xaml.Fill(component, view, component);
        }
    }

    // The phone shows the box on the console and reads the answer from it.
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine(caption + ": " + messageBoxText + " [ok/cancel]");
            return Console.ReadLine()?.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
        public Brush Background { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }
        public event EventHandler<RoutedEventArgs> Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Media
{
    public readonly record struct Color(string Name)
    {
        /// <summary>
        /// Colors are kept by name and print that name. The SDK's Color holds alpha, red, green and
        /// blue bytes and prints as a hex string.
        /// </summary>
        public override string ToString() => Name;
    }

    public static class Colors
    {
        public static Color White => new Color("White");
        public static Color Black => new Color("Black");
    }

    public abstract class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
        public override string ToString() => Color.ToString();
    }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
        public override string ToString() => ImageSource?.ToString();
    }

    public abstract class ImageSource { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
        public override string ToString() => UriSource.ToString();
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs { }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Threading
{
    // One queue for the whole app; the phone runs it after each input it delivers.
    public class Dispatcher
    {
        internal static readonly Queue<Action> Queue = new Queue<Action>();

        /// <summary>
        /// Queued work runs only when the phone calls Run after launch or after an input, and every
        /// element's Dispatcher feeds the one static queue. The SDK's dispatcher runs such work on
        /// the UI thread by itself.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            Queue.Enqueue(a);
        }

        internal static void Run()
        {
            while (Queue.Count > 0) Queue.Dequeue()();
        }
    }
}

namespace System.Windows.Ink
{
    public class Stroke { }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard { }
}
