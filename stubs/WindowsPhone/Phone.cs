// Stand-in for the Windows Phone 8 SDK, the phone and its camera: the Microsoft.Phone types that
// MiniFlashLight uses, and the phone that launches the app and delivers the user's input to it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Xml;
using Microsoft.Phone;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public UIElement Content { get; set; }
        public ApplicationBar ApplicationBar { get; set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e) { }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        internal static PhoneApplicationFrame Current;
        readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationFrame()
        {
            Current = this;
        }

        public PhoneApplicationPage Content { get; private set; }
        public bool CanGoBack => backStack.Count > 0;
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        // The page is the view's x:Class, in the app's assembly.
        public bool Navigate(Uri source)
        {
            var assembly = Application.Current.GetType().Assembly;
            var type = assembly.GetType(Xaml.Read(assembly, source).GetAttribute("Class", "http://schemas.microsoft.com/winfx/2006/xaml"));
            if (Content != null) backStack.Push(Content);
            // The page is built and shown at once, true is returned every time, and
            // NavigationFailed is never raised here. The SDK's frame navigates asynchronously.
            Show((PhoneApplicationPage)Activator.CreateInstance(type));
            return true;
        }

        public void GoBack()
        {
            Show(backStack.Pop());
        }

        void Show(PhoneApplicationPage page)
        {
            // The same empty arguments go to OnNavigatedFrom, OnNavigatedTo and Navigated, so no
            // handler can read the target URI or the navigation mode, both of which the SDK's
            // NavigationEventArgs supplies.
            var e = new NavigationEventArgs();
            Content?.OnNavigatedFrom(e);
            Content = page;
            page.OnNavigatedTo(e);
            Navigated?.Invoke(this, e);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class ApplicationBar
    {
        public List<ApplicationBarIconButton> Buttons { get; } = new List<ApplicationBarIconButton>();
        public Color ForegroundColor { get; set; }
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }
        public Uri IconUri { get; set; }
        public bool IsEnabled { get; set; } = true;
        public event EventHandler Click;

        internal void RaiseClick()
        {
            if (IsEnabled) Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void RaiseLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void RaiseClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }
}

namespace Microsoft.Phone
{
    // The camera: its lamp is lit while it is enabled and the camera records.
    public class VideoCamera
    {
        internal static VideoCamera Current;

        public VideoCamera()
        {
            Current = this;
            new Dispatcher().BeginInvoke(() => Initialized?.Invoke(this, EventArgs.Empty));
        }

        public bool LampEnabled { get; set; }
        public bool IsRecording { get; private set; }
        public event EventHandler Initialized;

        internal bool LampLit => LampEnabled && IsRecording;

        public void StartRecording()
        {
            IsRecording = true;
        }

        public void StopRecording()
        {
            IsRecording = false;
        }

        public void Dispose()
        {
            IsRecording = false;
            if (Current == this) Current = null;
        }
    }

    public class CameraVisualizer : UIElement
    {
        public void SetSource(VideoCamera camera) { }
    }
}

namespace Microsoft.Devices
{
    /// <summary>
    /// PhotoCamera has no members in this stub, unlike the SDK class it names.
    /// </summary>
    public class PhotoCamera { }
}

namespace WindowsPhone
{
    // The phone: launches the app, delivers taps and the Back key, and shows the screen as text.
    public class Phone
    {
        public Phone(Type app, bool darkTheme)
        {
            Application.DarkTheme = darkTheme;
            Dispatcher.Queue.Clear();
            Activator.CreateInstance(app);
            PhoneApplicationService.Current.RaiseLaunching();
            var manifest = new XmlDocument();
            manifest.Load(app.Assembly.GetManifestResourceStream("WMAppManifest.xml"));
            var task = (XmlElement)manifest.GetElementsByTagName("DefaultTask")[0];
            PhoneApplicationFrame.Current.Navigate(new Uri("/" + task.GetAttribute("NavigationPage"), UriKind.Relative));
            Dispatcher.Run();
        }

        public bool Closed { get; private set; }
        public bool LampLit => VideoCamera.Current?.LampLit == true;
        PhoneApplicationPage Page => ((PhoneApplicationFrame)Application.Current.RootVisual).Content;

        // Taps the app bar button with this text, or the element with this x:Name.
        public bool Tap(string target)
        {
            var button = Page.ApplicationBar.Buttons.FirstOrDefault(b => b.Text == target);
            var element = Page.FindName(target);
            if (button != null) button.RaiseClick();
            else if (element is Button b) b.RaiseClick();
            else if (element is UIElement u) u.RaiseTap();
            else return false;
            Dispatcher.Run();
            return true;
        }

        public void Back()
        {
            var e = new CancelEventArgs();
            Page.OnBackKeyPress(e);
            if (!e.Cancel && PhoneApplicationFrame.Current.CanGoBack) PhoneApplicationFrame.Current.GoBack();
            else if (!e.Cancel)
            {
                PhoneApplicationService.Current.RaiseClosing();
                Closed = true;
            }
            Dispatcher.Run();
        }

        public string Screen()
        {
            var text = new StringBuilder();
            Show(text, Page, "");
            text.AppendLine("app bar, foreground " + Page.ApplicationBar.ForegroundColor);
            foreach (var b in Page.ApplicationBar.Buttons) text.AppendLine($"  [{b.Text}] {b.IconUri}{(b.IsEnabled ? "" : " (disabled)")}");
            return text.Append("camera lamp " + (LampLit ? "lit" : "off")).ToString();
        }

        static void Show(StringBuilder text, UIElement element, string indent)
        {
            if (element == null || element.Visibility != Visibility.Visible) return;
            var looks = element switch { TextBlock t => t.Text, Button b => b.Content, Image i => i.Source, Grid g => g.Background, _ => null };
            var parts = new[] { element.GetType().Name, (element as FrameworkElement)?.Name, looks?.ToString() };
            text.AppendLine(indent + string.Join(" ", parts.Where(part => !string.IsNullOrEmpty(part))));
            var children = element switch { Grid g => g.Children, PhoneApplicationPage p => new List<UIElement> { p.Content }, _ => new List<UIElement>() };
            foreach (var child in children) Show(text, child, indent + "  ");
        }
    }
}
