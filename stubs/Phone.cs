// Stand-in for the Windows Phone 7.1 SDK: Microsoft.Phone.Controls, Shell and Tasks, and the phone toolkit's parts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public enum PageOrientation { Portrait = 1, Landscape = 2, LandscapeLeft = 18, LandscapeRight = 34 }
    public enum SupportedPageOrientation { Portrait = 1, Landscape = 2, PortraitOrLandscape = 3 }

    public sealed class OrientationChangedEventArgs : EventArgs
    {
        public PageOrientation Orientation { get; private set; }
        public OrientationChangedEventArgs(PageOrientation orientation) { Orientation = orientation; }
    }

    public class PhoneApplicationPage : UserControl
    {
        public PageOrientation Orientation { get; set; } = PageOrientation.Portrait;
        public SupportedPageOrientation SupportedOrientations { get; set; } = SupportedPageOrientation.Portrait;
        public Shell.ApplicationBar ApplicationBar { get; set; }
        public NavigationService NavigationService { get; internal set; }
        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnBackKeyPress(CancelEventArgs e) { }

        internal static bool IsLandscape(PageOrientation o) { return ((int)o & (int)PageOrientation.Landscape) != 0; }
        internal bool Supports(PageOrientation o) { return ((int)SupportedOrientations & (IsLandscape(o) ? 2 : 1)) != 0; }
        /// <summary>
        /// The whole screen is given to the page; on a phone the system tray and application bar
        /// take part of it.
        /// </summary>
        internal override Size Room() { return IsLandscape(Orientation) ? new Size(800, 480) : new Size(480, 800); }

        internal void Turn(PageOrientation o)
        {
            Orientation = o;
            if (OrientationChanged != null) OrientationChanged(this, new OrientationChangedEventArgs(o));
        }
    }

    public sealed class PhoneApplicationFrame
    {
        readonly Stack<PhoneApplicationPage> back = new Stack<PhoneApplicationPage>();
        public PhoneApplicationPage Content { get; private set; }

        // "/Name.xaml" opens a new page of the class Name; the page left stays on the back stack.
        public bool Navigate(Uri uri)
        {
            // The page is found only by class name: folders and the query string are dropped,
            // where the real frame loads the XAML at that path.
            string name = Path.GetFileNameWithoutExtension(uri.OriginalString.Split('?')[0]);
            Type type = Application.Current.GetType().Assembly.GetTypes()
                .First(t => t.Name == name && typeof(PhoneApplicationPage).IsAssignableFrom(t));
            var page = (PhoneApplicationPage)Activator.CreateInstance(type);
            if (Content != null)
            {
                back.Push(Content);
                Content.RaiseUnloaded();
            }
            Show(page);
            return true;
        }

        // The back key: the page may cancel it; else the previous page returns, or the app closes.
        internal void GoBack()
        {
            var e = new CancelEventArgs();
            Content.OnBackKeyPress(e);
            if (e.Cancel) return;
            if (back.Count == 0)
            {
                Device.Current.Close();
                return;
            }
            Content.RaiseUnloaded();
            Show(back.Pop());
        }

        void Show(PhoneApplicationPage page)
        {
            PhoneApplicationPage old = Content;
            page.NavigationService = new NavigationService(this);
            Content = page;
            if (old != null && page.Orientation != old.Orientation && page.Supports(old.Orientation)) page.Turn(old.Orientation);
            page.OnNavigatedTo(new NavigationEventArgs());
        }
    }

    public class WrapPanel : Panel
    {
        public double ItemHeight { get; set; } = double.NaN;
        public double ItemWidth { get; set; } = double.NaN;
        internal override Size ChildRoom(FrameworkElement child)
        {
            // Each child is given the item size, or else the whole panel, and nothing wraps; the
            // real WrapPanel lays children out in lines.
            return new Size(double.IsNaN(ItemWidth) ? ActualWidth : ItemWidth, double.IsNaN(ItemHeight) ? ActualHeight : ItemHeight);
        }
    }

    public sealed class PinchGestureEventArgs : System.Windows.Input.GestureEventArgs
    {
        public double DistanceRatio { get; internal set; }
    }

    public sealed class GestureListener
    {
        public event EventHandler<PinchGestureEventArgs> PinchCompleted;
        internal void Pinch(double ratio) { if (PinchCompleted != null) PinchCompleted(this, new PinchGestureEventArgs { DistanceRatio = ratio }); }
    }

    public static class GestureService
    {
        static readonly DependencyProperty GestureListenerProperty = new DependencyProperty(null);
        public static GestureListener GetGestureListener(DependencyObject o)
        {
            if (o.GetValue(GestureListenerProperty) == null) o.SetValue(GestureListenerProperty, new GestureListener());
            return (GestureListener)o.GetValue(GestureListenerProperty);
        }
        public static void SetGestureListener(DependencyObject o, GestureListener listener) { o.SetValue(GestureListenerProperty, listener); }
    }
}

namespace Microsoft.Phone.Shell
{
    public sealed class ApplicationBarStateChangedEventArgs : EventArgs
    {
        public bool IsMenuVisible { get; private set; }
        public ApplicationBarStateChangedEventArgs(bool isMenuVisible) { IsMenuVisible = isMenuVisible; }
    }

    [ContentProperty("Buttons")]
    public sealed class ApplicationBar
    {
        public bool IsVisible { get; set; } = true;
        public bool IsMenuEnabled { get; set; } = true;
        public double Opacity { get; set; } = 1;
        public Color BackgroundColor { get; set; }
        public Color ForegroundColor { get; set; }
        public List<object> Buttons { get; } = new List<object>();
        public List<object> MenuItems { get; } = new List<object>();
        public event EventHandler<ApplicationBarStateChangedEventArgs> StateChanged;
        internal void RaiseStateChanged(bool menu) { if (StateChanged != null) StateChanged(this, new ApplicationBarStateChangedEventArgs(menu)); }
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;
        internal void RaiseClick() { if (Click != null) Click(this, EventArgs.Empty); }
    }

    public sealed class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        Uri icon;
        public Uri IconUri { get { return icon; } set { icon = value; Device.CheckFile(value, "missing icon: "); } }
        public ApplicationBarIconButton() { }
        public ApplicationBarIconButton(Uri iconUri) { IconUri = iconUri; }
    }

    public sealed class LaunchingEventArgs : EventArgs { }
    public sealed class ClosingEventArgs : EventArgs { }
    public sealed class DeactivatedEventArgs : EventArgs { }

    // The app's lifetime as the phone reports it: Launching when it starts, Closing when it ends.
    public sealed class PhoneApplicationService : IApplicationService
    {
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        /// <summary>
        /// Never raised here, and there is no Activated event; the real service raises Deactivated
        /// when the app leaves the foreground.
        /// </summary>
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public void StartService(ApplicationServiceContext context) { if (Launching != null) Launching(this, new LaunchingEventArgs()); }
        public void StopService() { }
        internal void RaiseClosing() { if (Closing != null) Closing(this, new ClosingEventArgs()); }
    }
}

namespace Microsoft.Phone.Tasks
{
    public sealed class MarketplaceDetailTask
    {
        public string ContentIdentifier { get; set; }
        /// <summary>
        /// Only logs; the real task opens the Marketplace page.
        /// </summary>
        public void Show() { Device.Log("marketplace: " + (ContentIdentifier ?? "this app")); }
    }

    public sealed class MarketplaceReviewTask
    {
        public void Show() { Device.Log("review: this app"); }
    }

    public sealed class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// Only logs; the real task opens the mail app with these fields filled in.
        /// </summary>
        public void Show() { Device.Log("mail: to " + To + ", subject " + Subject); }
    }
}
