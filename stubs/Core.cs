// Stand-in for the Windows Phone 7.1 SDK: the core of System.Windows (Silverlight for Windows Phone).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyProperty
    {
        internal readonly object DefaultValue;
        internal DependencyProperty(object defaultValue) { DefaultValue = defaultValue; }
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        public Dispatcher Dispatcher { get { return Dispatcher.Current; } }
        public object GetValue(DependencyProperty p) { object v; return values.TryGetValue(p, out v) ? v : p.DefaultValue; }
        public void SetValue(DependencyProperty p, object value) { values[p] = value; }
        internal bool HasValue(DependencyProperty p) { return values.ContainsKey(p); }
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextAlignment { Center, Left, Right, Justify }
    public enum TextWrapping { NoWrap, Wrap }
    public enum GridUnitType { Auto, Pixel, Star }

    public struct Thickness
    {
        public double Left, Top, Right, Bottom;
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }

    public struct CornerRadius
    {
        public double Radius;
        public CornerRadius(double uniform) { Radius = uniform; }
    }

    public struct GridLength
    {
        public double Value;
        public GridUnitType GridUnitType;
        public GridLength(double pixels) : this(pixels, GridUnitType.Pixel) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
    }

    public struct Size
    {
        public double Width, Height;
        public Size(double width, double height) { Width = width; Height = height; }
    }

    public struct Point
    {
        public double X, Y;
        public Point(double x, double y) { X = x; Y = y; }
    }

    public struct Duration
    {
        public TimeSpan TimeSpan;
        public bool HasTimeSpan;
        public Duration(TimeSpan timeSpan) { TimeSpan = timeSpan; HasTimeSpan = true; }
    }

    public sealed class PropertyPath
    {
        public object Path;
        public PropertyPath(object path) { Path = path; }
    }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public sealed class SizeChangedEventArgs : RoutedEventArgs
    {
        public Size NewSize { get; internal set; }
        public Size PreviousSize { get; internal set; }
    }
    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public class UIElement : DependencyObject
    {
        public static readonly DependencyProperty OpacityProperty = new DependencyProperty(1.0);
        public Visibility Visibility { get; set; }
        public double Opacity { get { return (double)GetValue(OpacityProperty); } set { SetValue(OpacityProperty, value); } }
        public Transform RenderTransform { get; set; }
        public bool UseLayoutRounding { get; set; }
        public event Input.MouseButtonEventHandler MouseLeftButtonDown;
        public event EventHandler<Input.ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<Input.ManipulationCompletedEventArgs> ManipulationCompleted;
        public event EventHandler<Input.GestureEventArgs> Tap;
        /// <summary>
        /// Does nothing; sizes here come from ActualWidth and ActualHeight, which are worked out on
        /// every read, so there is no layout pass to force.
        /// </summary>
        public void UpdateLayout() { }

        internal FrameworkElement Parent;

        // The user's finger on this element: what the phone raises on it as the tap passes up.
        internal virtual void RaiseTap()
        {
            if (ManipulationStarted != null) ManipulationStarted(this, new Input.ManipulationStartedEventArgs());
            if (ManipulationCompleted != null) ManipulationCompleted(this, new Input.ManipulationCompletedEventArgs { TotalManipulation = new Input.ManipulationDelta() });
            if (MouseLeftButtonDown != null) MouseLeftButtonDown(this, new Input.MouseButtonEventArgs());
            if (Tap != null) Tap(this, new Input.GestureEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;
        public string Name { get; set; }
        public object Tag { get; set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;
        public event SizeChangedEventHandler SizeChanged;
        public event EventHandler LayoutUpdated;

        /// <summary>
        /// Width if set, else the full room the parent gives; Margin, alignment, content and a
        /// Collapsed Visibility change nothing here, whereas the real values come from layout and
        /// are 0 until it has run.
        /// </summary>
        public double ActualWidth { get { return double.IsNaN(Width) ? Room().Width : Width; } }
        public double ActualHeight { get { return double.IsNaN(Height) ? Room().Height : Height; } }

        // The room the parent gives this element (the device's screen for a page).
        internal virtual Size Room() { return Parent == null ? new Size() : Parent.ChildRoom(this); }
        internal virtual Size ChildRoom(FrameworkElement child) { return new Size(ActualWidth, ActualHeight); }
        internal virtual IEnumerable<FrameworkElement> Nested() { return Enumerable.Empty<FrameworkElement>(); }
        internal virtual string Shown() { return null; }

        internal void RaiseLoaded() { if (Loaded != null) Loaded(this, new RoutedEventArgs()); }
        internal void RaiseUnloaded() { if (Unloaded != null) Unloaded(this, new RoutedEventArgs()); }
        internal void RaiseSizeChanged(Size old, Size now) { if (SizeChanged != null) SizeChanged(this, new SizeChangedEventArgs { PreviousSize = old, NewSize = now }); }
        internal void RaiseLayoutUpdated() { if (LayoutUpdated != null) LayoutUpdated(this, EventArgs.Empty); }

        internal void Adopt(UIElement child) { if (child != null) child.Parent = this; }
        internal void Release(UIElement child) { if (child != null && child.Parent == this) child.Parent = null; }
    }

    public sealed class ResourceDictionary : Dictionary<object, object> { }

    public interface IApplicationService
    {
        void StartService(ApplicationServiceContext context);
        void StopService();
    }
    public sealed class ApplicationServiceContext { }

    public sealed class SilverlightHost
    {
        /// <summary>
        /// Gives the page now shown, which answers ActualWidth and ActualHeight with the screen's
        /// room; the real Host.Content is a separate object describing the plug-in's area.
        /// </summary>
        public FrameworkElement Content { get { return Microsoft.Phone.Device.Current == null ? null : Microsoft.Phone.Device.Current.Frame.Content; } }
    }

    public class Application
    {
        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public SilverlightHost Host { get; } = new SilverlightHost();

        public Application()
        {
            Current = this;
            // Only this one theme resource is present, so looking up any other phone theme key
            // throws; the real application carries the whole phone theme.
            Resources["PhoneContrastBackgroundColor"] = Colors.White;
        }

        // The phone's own close: the lifetime objects hear of it, then the app ends.
        public void Terminate()
        {
            if (Microsoft.Phone.Device.Current != null) Microsoft.Phone.Device.Current.Close();
        }

        public static StreamResourceInfo GetResourceStream(Uri uri)
        {
            // Only a URI holding ;component/ resolves, to the named assembly's manifest resource
            // named by the rest of the path; any other URI gives null here, where the real method
            // also finds the package's content files.
            string s = uri.OriginalString.TrimStart('/');
            int i = s.IndexOf(";component/", StringComparison.Ordinal);
            if (i < 0) return null;
            string name = s.Substring(0, i);
            var asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            Stream stream = asm == null ? null : asm.GetManifestResourceStream(s.Substring(i + ";component/".Length));
            return stream == null ? null : new StreamResourceInfo(stream);
        }

        public static void LoadComponent(object component, Uri uri)
        {
            var info = GetResourceStream(uri);
            if (info == null) throw new IOException("no such view: " + uri.OriginalString);
            using (info.Stream) Markup.XamlLoader.Load(component, info.Stream);
        }
    }
}

namespace System.Windows.Resources
{
    public sealed class StreamResourceInfo
    {
        public Stream Stream { get; private set; }
        public StreamResourceInfo(Stream stream) { Stream = stream; }
    }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs { }
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
    public class GestureEventArgs : RoutedEventArgs { }
    public sealed class ManipulationStartedEventArgs : RoutedEventArgs { }
    public sealed class ManipulationDelta
    {
        public Point Scale;
        public Point Translation;
    }
    public sealed class ManipulationCompletedEventArgs : RoutedEventArgs
    {
        public ManipulationDelta TotalManipulation { get; internal set; }
    }
}

namespace System.Windows.Navigation
{
    public sealed class NavigationEventArgs : EventArgs { }

    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }
        /// <summary>
        /// Returns only after the new page is shown and its OnNavigatedTo has run; real navigation
        /// is asynchronous.
        /// </summary>
        public bool Navigate(Uri source) { return frame.Navigate(source); }
    }
}

namespace System.Windows.Documents
{
    public sealed class Run { public string Text { get; set; } }
}

namespace System.Windows.Ink
{
    public sealed class Stroke { }
}
