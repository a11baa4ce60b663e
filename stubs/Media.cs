// Stand-in for the Windows Phone 7.1 SDK: System.Windows.Media, Imaging and Animation (Silverlight for Windows Phone).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Threading;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
    }

    public abstract class Brush : DependencyObject { }
    public sealed class SolidColorBrush : Brush
    {
        public Color Color { get; set; }
        public SolidColorBrush(Color color) { Color = color; }
    }

    public abstract class ImageSource : DependencyObject { }
    public abstract class Transform : DependencyObject { }
    public sealed class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
    }
}

namespace System.Windows.Media.Imaging
{
    public sealed class BitmapImage : ImageSource
    {
        public Uri UriSource { get; private set; }
        public BitmapImage(Uri uri)
        {
            UriSource = uri;
            Microsoft.Phone.Device.CheckFile(uri, "missing image: ");
        }
    }
    /// <summary>
    /// Has no constructors or pixels here.
    /// </summary>
    public sealed class WriteableBitmap : ImageSource { }
}

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }
        public bool AutoReverse { get; set; }
        public event EventHandler Completed;
        internal TimeSpan Length { get { return Duration.HasTimeSpan ? TimeSpan.FromTicks(Duration.TimeSpan.Ticks * (AutoReverse ? 2 : 1)) : TimeSpan.Zero; } }
        internal virtual void End() { }
        internal void RaiseCompleted() { if (Completed != null) Completed(this, EventArgs.Empty); }
    }

    [ContentProperty("Children")]
    public sealed class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetProperty = new DependencyProperty(null);
        public static readonly DependencyProperty TargetPropertyProperty = new DependencyProperty(null);
        public List<Timeline> Children { get; } = new List<Timeline>();
        Dispatcher.Alarm running;

        public static void SetTarget(Timeline timeline, DependencyObject target) { timeline.SetValue(TargetProperty, target); }
        public static void SetTargetProperty(Timeline timeline, PropertyPath path) { timeline.SetValue(TargetPropertyProperty, path); }

        // Runs for its Duration (or its longest child's), then leaves the animations' end values and completes.
        public void Begin()
        {
            Stop();
            TimeSpan length = Duration.HasTimeSpan ? Length : Children.Select(c => c.Length).DefaultIfEmpty(TimeSpan.Zero).Max();
            // No value changes while the storyboard runs: once the length has passed, each
            // animation jumps to its end value.
            running = Dispatcher.Current.After(length, () =>
            {
                running = null;
                foreach (var c in Children) c.End();
                RaiseCompleted();
            });
        }

        public void Stop()
        {
            if (running != null) Dispatcher.Current.Cancel(running);
            running = null;
        }
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
        internal override void End()
        {
            var target = GetValue(Storyboard.TargetProperty) as DependencyObject;
            var path = GetValue(Storyboard.TargetPropertyProperty) as PropertyPath;
            // With AutoReverse the value left is From, and nothing is set when that is null or the
            // path is not a DependencyProperty; the real animation returns to the property's base
            // value.
            double? value = AutoReverse ? From : To;
            if (target != null && path != null && path.Path is DependencyProperty p && value.HasValue)
                target.SetValue(p, value.Value);
        }
    }

    /// <summary>
    /// Has no End here, so a storyboard never changes a colour through it.
    /// </summary>
    public sealed class ColorAnimation : Timeline
    {
        public Color? From { get; set; }
        public Color? To { get; set; }
    }
}

namespace System.Windows.Threading
{
    // One UI thread: the device's. BeginInvoke queues from any thread; the device runs the queue.
    public sealed class Dispatcher
    {
        internal sealed class Alarm
        {
            public long Due;
            public Action Act;
        }

        internal static Dispatcher Current = new Dispatcher();
        internal long Now;
        readonly Queue<Action> queue = new Queue<Action>();
        readonly System.Threading.SemaphoreSlim posted = new System.Threading.SemaphoreSlim(0);
        readonly List<Alarm> alarms = new List<Alarm>();

        public void BeginInvoke(Action a)
        {
            lock (queue) queue.Enqueue(a);
            posted.Release();
        }

        // Runs what is queued; once empty, waits idleMs for posts from other threads before calling it idle.
        internal void Run(int idleMs)
        {
            while (true)
            {
                Action a = null;
                lock (queue) if (queue.Count > 0) a = queue.Dequeue();
                if (a != null) a();
                else if (idleMs <= 0 || !posted.Wait(idleMs)) return;
            }
        }

        internal Alarm After(TimeSpan t, Action act)
        {
            // Storyboards and DispatcherTimer wait on Now, which only Advance moves, not on real
            // time as on the phone; a zero wait becomes 1 ms.
            var alarm = new Alarm { Due = Now + Math.Max(1, (long)t.TotalMilliseconds), Act = act };
            alarms.Add(alarm);
            return alarm;
        }

        internal void Cancel(Alarm alarm) { alarms.Remove(alarm); }

        // Lets time pass up to 'until', firing each alarm at its time.
        internal void Advance(long until)
        {
            while (true)
            {
                var next = alarms.Where(a => a.Due <= until).OrderBy(a => a.Due).FirstOrDefault();
                if (next == null) break;
                alarms.Remove(next);
                Now = next.Due;
                next.Act();
                Run(0);
            }
            Now = until;
        }
    }

    public sealed class DispatcherTimer
    {
        Dispatcher.Alarm alarm;
        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            alarm = Dispatcher.Current.After(Interval, () =>
            {
                alarm = null;
                Start();
                if (Tick != null) Tick(this, EventArgs.Empty);
            });
        }

        public void Stop()
        {
            if (alarm != null) Dispatcher.Current.Cancel(alarm);
            alarm = null;
        }
    }
}
