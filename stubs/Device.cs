// Stand-in for the Windows Phone 7.1 SDK: the device, the host's part. It starts an Application, opens its
// first page, takes the user's steps (tap, bar, back, turn, pinch, wait, quit) and shows the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Phone
{
    public sealed class Device
    {
        // How long the device waits, once its queue is empty, for work posted by the app's own threads.
        const int IdleWaitMs = 30;
        static readonly List<string> output = new List<string>();

        public static Device Current { get; private set; }
        Application app;
        public PhoneApplicationFrame Frame { get; private set; }
        public bool Closed { get; private set; }
        HashSet<FrameworkElement> loaded = new HashSet<FrameworkElement>();
        Dictionary<FrameworkElement, Size> sizes = new Dictionary<FrameworkElement, Size>();

        public static void Log(string line) { lock (output) output.Add(line); }

        // Where a content file the app ships ("/Images/x.png", "Sounds/y.wav") lies.
        internal static string ContentPath(string name) { return Path.Combine(AppContext.BaseDirectory, name.TrimStart('/')); }

        internal static void CheckFile(Uri uri, string what)
        {
            if (!File.Exists(ContentPath(uri.OriginalString))) Log(what + uri.OriginalString);
        }

        // A fresh start of the app, as after the phone was switched on: the store is read anew.
        public static Device Start(Func<Application> create, string firstPage)
        {
            Dispatcher.Current = new Dispatcher();
            IsolatedStorageSettings.Reset();
            MediaPlayer.State = MediaState.Stopped;
            lock (output) output.Clear();
            var device = Current = new Device();
            device.app = create();
            foreach (var service in device.app.ApplicationLifetimeObjects.OfType<IApplicationService>())
                service.StartService(new ApplicationServiceContext());
            device.Frame = new PhoneApplicationFrame();
            device.Frame.Navigate(new Uri(firstPage, UriKind.Relative));
            device.Settle();
            return device;
        }

        // One line of the user's: "tap <name or text>", "bar <text>", "back", "turn <orientation>",
        // "pinch <ratio>", "wait <ms>", "quit". Returns the screen after it.
        public string Do(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, 2);
            string arg = w.Length > 1 ? w[1].Trim() : "";
            if (Closed) return Screen();
            switch (w[0])
            {
                case "tap": Tap(arg); break;
                case "bar": Bar(arg); break;
                case "back": Back(); break;
                case "turn": if (Enum.TryParse(arg, true, out PageOrientation o)) Turn(o); else Log("bad argument: " + line); break;
                case "pinch": if (double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out double r)) Pinch(r); else Log("bad argument: " + line); break;
                case "wait": if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int ms)) Wait(ms); else Log("bad argument: " + line); break;
                case "quit": Close(); break;
                default: Log("unknown command: " + line); break;
            }
            return Screen();
        }

        void Tap(string what)
        {
            FrameworkElement target = null;
            int item = -1;
            foreach (var e in Visible(Frame.Content))
            {
                if (e is ListBox lb && (item = lb.Items().IndexOf(what)) >= 0) { target = e; break; }
                if (target == null && (e.Name == what || e.Shown() == what || (e is ContentControl cc && cc.Content as string == what))) target = e;
            }
            if (target == null) { Log("nothing to tap: " + what); return; }
            if (item >= 0) ((ListBox)target).SelectedIndex = item;
            for (FrameworkElement e = target; e != null; e = e.Parent) e.RaiseTap();
            Settle();
        }

        void Bar(string text)
        {
            ApplicationBar bar = Frame.Content.ApplicationBar;
            bool shown = bar != null && bar.IsVisible;
            var button = shown ? bar.Buttons.Cast<ApplicationBarMenuItem>().FirstOrDefault(b => Same(b.Text, text)) : null;
            var menuItem = shown && bar.IsMenuEnabled ? bar.MenuItems.Cast<ApplicationBarMenuItem>().FirstOrDefault(b => Same(b.Text, text)) : null;
            if (button != null) button.RaiseClick();
            else if (menuItem != null)
            {
                bar.RaiseStateChanged(true);
                menuItem.RaiseClick();
                bar.RaiseStateChanged(false);
            }
            else Log("no such bar item: " + text);
            Settle();
        }

        void Back() { Frame.GoBack(); Settle(); }

        void Turn(PageOrientation o)
        {
            if (Frame.Content.Supports(o)) Frame.Content.Turn(o);
            else Log("the page does not turn to " + o);
            Settle();
        }

        /// <summary>
        /// Time moves on here only by the amount asked for, through the dispatcher's own clock; on
        /// a phone it runs on by itself.
        /// </summary>
        void Pinch(double ratio) { GestureService.GetGestureListener(Frame.Content).Pinch(ratio); Settle(); }

        void Wait(int ms) { Dispatcher.Current.Advance(Dispatcher.Current.Now + ms); Settle(); }

        internal void Close()
        {
            if (Closed) return;
            Closed = true;
            foreach (var service in app.ApplicationLifetimeObjects.OfType<PhoneApplicationService>()) service.RaiseClosing();
            foreach (var service in app.ApplicationLifetimeObjects.OfType<IApplicationService>()) service.StopService();
        }

        static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

        // Runs the queue, then layout passes, until nothing more happens.
        void Settle()
        {
            for (int i = 0; i < 100 && !Closed; i++)
            {
                Dispatcher.Current.Run(IdleWaitMs);
                if (Closed) return;
                PhoneApplicationPage page = Frame.Content;
                if (!page.Supports(page.Orientation))
                    page.Turn(page.Supports(PageOrientation.Portrait) ? PageOrientation.Portrait : PageOrientation.LandscapeLeft);
                if (!Layout(page)) return;
            }
        }

        // Loaded on elements new to the page's tree, SizeChanged where a size changed, then LayoutUpdated.
        bool Layout(PhoneApplicationPage page)
        {
            var all = new List<FrameworkElement>();
            Collect(page, all);
            bool changed = false;
            foreach (var e in all.Where(e => !loaded.Contains(e)))
            {
                e.RaiseLoaded();
                changed = true;
            }
            loaded = new HashSet<FrameworkElement>(all);
            var now = new Dictionary<FrameworkElement, Size>();
            foreach (var e in all)
            {
                var size = new Size(e.ActualWidth, e.ActualHeight);
                Size old;
                sizes.TryGetValue(e, out old);
                now[e] = size;
                if (old.Width != size.Width || old.Height != size.Height)
                {
                    e.RaiseSizeChanged(old, size);
                    changed = true;
                }
            }
            sizes = now;
            foreach (var e in all) e.RaiseLayoutUpdated();
            return changed;
        }

        static void Collect(FrameworkElement e, List<FrameworkElement> all)
        {
            all.Add(e);
            foreach (var c in e.Nested().ToList()) Collect(c, all);
        }

        static IEnumerable<FrameworkElement> Visible(FrameworkElement e)
        {
            if (e.Visibility != Visibility.Visible) yield break;
            yield return e;
            foreach (var c in e.Nested().ToList())
                foreach (var v in Visible(c)) yield return v;
        }

        // The page as text: its visible elements, the app bar, then what was played or opened.
        public string Screen()
        {
            var sb = new StringBuilder();
            if (Closed) sb.AppendLine("(the app has closed)");
            else
            {
                PhoneApplicationPage page = Frame.Content;
                sb.AppendLine(page.GetType().Name + " " + page.Orientation.ToString().ToLowerInvariant());
                foreach (var e in page.Nested()) Draw(e, 1, sb);
                ApplicationBar bar = page.ApplicationBar;
                if (bar != null && bar.IsVisible)
                {
                    sb.AppendLine("bar: " + string.Join(" | ", bar.Buttons.Cast<ApplicationBarMenuItem>().Select(b => b.Text)));
                    if (bar.IsMenuEnabled && bar.MenuItems.Count > 0)
                        sb.AppendLine("menu: " + string.Join(" | ", bar.MenuItems.Cast<ApplicationBarMenuItem>().Select(b => b.Text)));
                }
            }
            lock (output)
            {
                foreach (var line in output) sb.AppendLine(line);
                output.Clear();
            }
            return sb.ToString();
        }

        static void Draw(FrameworkElement e, int depth, StringBuilder sb)
        {
            if (e.Visibility != Visibility.Visible) return;
            var line = new StringBuilder(e.GetType().Name);
            if (!string.IsNullOrEmpty(e.Name)) line.Append(' ').Append(e.Name);
            string text = e.Shown();
            if (text != null) line.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            if (e.HasValue(Canvas.LeftProperty) || e.HasValue(Canvas.TopProperty))
                line.Append(string.Format(CultureInfo.InvariantCulture, " @{0:0},{1:0}", Canvas.GetLeft(e), Canvas.GetTop(e)));
            if (!double.IsNaN(e.Width) || !double.IsNaN(e.Height))
                line.Append(string.Format(CultureInfo.InvariantCulture, " [{0:0}x{1:0}]", e.ActualWidth, e.ActualHeight));
            var children = e.Nested().ToList();
            if (string.IsNullOrEmpty(e.Name) && text == null && children.Count == 0 && !(e is ListBox)) return;
            sb.Append(' ', depth * 2).AppendLine(line.ToString());
            if (e is ListBox lb)
            {
                var items = lb.Items();
                for (int i = 0; i < items.Count; i++)
                    sb.Append(' ', depth * 2 + 2).AppendLine((i == lb.SelectedIndex ? "* " : "- ") + items[i]);
            }
            foreach (var c in children) Draw(c, depth + 1, sb);
        }
    }
}
