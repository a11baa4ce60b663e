// Stand-in for the Windows Phone 7.1 SDK: System.Windows.Controls and Shapes (Silverlight for Windows Phone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum ScrollBarVisibility { Disabled, Auto, Hidden, Visible }

    public sealed class UIElementCollection : Collection<UIElement>
    {
        readonly FrameworkElement owner;
        internal UIElementCollection(FrameworkElement owner) { this.owner = owner; }
        protected override void InsertItem(int index, UIElement item) { owner.Adopt(item); base.InsertItem(index, item); }
        protected override void SetItem(int index, UIElement item) { owner.Release(this[index]); owner.Adopt(item); base.SetItem(index, item); }
        protected override void RemoveItem(int index) { owner.Release(this[index]); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (var e in this) owner.Release(e); base.ClearItems(); }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Brush Background { get; set; }
        public UIElementCollection Children { get; private set; }
        public Panel() { Children = new UIElementCollection(this); }
        internal override IEnumerable<FrameworkElement> Nested() { return Children.OfType<FrameworkElement>(); }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty ZIndexProperty = new DependencyProperty(0);
        public static double GetLeft(UIElement e) { return (double)e.GetValue(LeftProperty); }
        public static void SetLeft(UIElement e, double v) { e.SetValue(LeftProperty, v); }
        public static double GetTop(UIElement e) { return (double)e.GetValue(TopProperty); }
        public static void SetTop(UIElement e, double v) { e.SetValue(TopProperty, v); }
        public static void SetZIndex(UIElement e, int v) { e.SetValue(ZIndexProperty, v); }
    }

    public class StackPanel : Panel { }

    public abstract class DefinitionBase
    {
        internal Grid Owner;
        internal abstract GridLength Length { get; }
    }
    public sealed class RowDefinition : DefinitionBase
    {
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
        internal override GridLength Length { get { return Height; } }
        /// <summary>
        /// Worked out anew on every read from the grid's current size and rows; the real value is
        /// set by a layout pass and is 0 before one has run.
        /// </summary>
        public double ActualHeight { get { return Owner == null ? 0 : Owner.Lengths(Owner.RowDefinitions, Owner.ActualHeight, true)[Owner.RowDefinitions.IndexOf(this)]; } }
    }
    public sealed class ColumnDefinition : DefinitionBase
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
        internal override GridLength Length { get { return Width; } }
        public double ActualWidth { get { return Owner == null ? 0 : Owner.Lengths(Owner.ColumnDefinitions, Owner.ActualWidth, false)[Owner.ColumnDefinitions.IndexOf(this)]; } }
    }
    public sealed class DefinitionCollection<T> : Collection<T> where T : DefinitionBase
    {
        readonly Grid owner;
        internal DefinitionCollection(Grid owner) { this.owner = owner; }
        protected override void InsertItem(int index, T item) { item.Owner = owner; base.InsertItem(index, item); }
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = new DependencyProperty(0);
        public static readonly DependencyProperty ColumnProperty = new DependencyProperty(0);
        public DefinitionCollection<RowDefinition> RowDefinitions { get; private set; }
        public DefinitionCollection<ColumnDefinition> ColumnDefinitions { get; private set; }
        public Grid() { RowDefinitions = new DefinitionCollection<RowDefinition>(this); ColumnDefinitions = new DefinitionCollection<ColumnDefinition>(this); }
        public static void SetRow(UIElement e, int v) { e.SetValue(RowProperty, v); }
        public static void SetColumn(UIElement e, int v) { e.SetValue(ColumnProperty, v); }
        public static int GetRow(UIElement e) { return (int)e.GetValue(RowProperty); }
        public static int GetColumn(UIElement e) { return (int)e.GetValue(ColumnProperty); }

        // Pixel rows/columns as written, Auto ones as their largest sized child, star ones share the rest.
        internal double[] Lengths<T>(Collection<T> defs, double total, bool rows) where T : DefinitionBase
        {
            var sizes = new double[defs.Count];
            double used = 0, stars = 0;
            for (int i = 0; i < defs.Count; i++)
            {
                GridLength l = defs[i].Length;
                if (l.GridUnitType == GridUnitType.Star) { stars += l.Value; continue; }
                if (l.GridUnitType == GridUnitType.Pixel) sizes[i] = l.Value;
                else
                    foreach (FrameworkElement c in Children.OfType<FrameworkElement>().Where(c => (rows ? GetRow(c) : GetColumn(c)) == i))
                    {
                        double s = rows ? c.Height : c.Width;
                        if (!double.IsNaN(s)) sizes[i] = Math.Max(sizes[i], s);
                    }
                used += sizes[i];
            }
            for (int i = 0; i < defs.Count; i++)
                if (defs[i].Length.GridUnitType == GridUnitType.Star)
                    sizes[i] = Math.Max(0, total - used) * defs[i].Length.Value / stars;
            return sizes;
        }

        internal override Size ChildRoom(FrameworkElement child)
        {
            double w = ActualWidth, h = ActualHeight;
            if (ColumnDefinitions.Count > 0) w = Lengths(ColumnDefinitions, w, false)[Math.Min(GetColumn(child), ColumnDefinitions.Count - 1)];
            if (RowDefinitions.Count > 0) h = Lengths(RowDefinitions, h, true)[Math.Min(GetRow(child), RowDefinitions.Count - 1)];
            return new Size(w, h);
        }
    }

    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        object content;
        public object Content
        {
            get { return content; }
            set { Release(content as UIElement); content = value; Adopt(content as UIElement); }
        }
        internal override IEnumerable<FrameworkElement> Nested() { return content is FrameworkElement f ? new[] { f } : Enumerable.Empty<FrameworkElement>(); }
        internal override string Shown() { return content as string; }
    }

    public class UserControl : ContentControl { }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;
        internal override void RaiseTap()
        {
            base.RaiseTap();
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public sealed class CheckBox : Button
    {
        public bool? IsChecked { get; set; } = false;
        internal override void RaiseTap()
        {
            IsChecked = IsChecked != true;
            base.RaiseTap();
        }
        internal override string Shown() { return (IsChecked == true ? "[x] " : "[ ] ") + base.Shown(); }
    }

    public sealed class ScrollViewer : ContentControl
    {
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; } = ScrollBarVisibility.Visible;
        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; } = ScrollBarVisibility.Disabled;
        public double VerticalOffset { get; private set; }
        /// <summary>
        /// The offset is stored as given; the real ScrollViewer keeps it within 0 and the
        /// scrollable height.
        /// </summary>
        public void ScrollToVerticalOffset(double offset) { VerticalOffset = offset; }
    }

    public sealed class ProgressBar : Control { }

    [ContentProperty("Child")]
    public sealed class Border : FrameworkElement
    {
        UIElement child;
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public Thickness Padding { get; set; }
        public CornerRadius CornerRadius { get; set; }
        public UIElement Child
        {
            get { return child; }
            set { Release(child); child = value; Adopt(child); }
        }
        internal override IEnumerable<FrameworkElement> Nested() { return child is FrameworkElement f ? new[] { f } : Enumerable.Empty<FrameworkElement>(); }
    }

    public sealed class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public double FontSize { get; set; }
        public Brush Foreground { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public TextWrapping TextWrapping { get; set; }
        internal override string Shown() { return Text; }
    }

    public sealed class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        internal override string Shown() { return Source is Media.Imaging.BitmapImage b ? b.UriSource.OriginalString : null; }
    }

    public sealed class SelectionChangedEventArgs : RoutedEventArgs { }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public sealed class ListBox : Control
    {
        int selected = -1;
        public IEnumerable ItemsSource { get; set; }
        public event SelectionChangedEventHandler SelectionChanged;
        public int SelectedIndex
        {
            get { return selected; }
            set
            {
                if (selected == value) return;
                selected = value;
                // Raised with empty arguments; the real event lists the items added and removed.
                if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs());
            }
        }
        /// <summary>
        /// Does nothing here; the real ListBox scrolls the list until the item is in view.
        /// </summary>
        public void ScrollIntoView(object item) { }
        internal List<string> Items() { return ItemsSource == null ? new List<string>() : ItemsSource.Cast<object>().Select(o => o.ToString()).ToList(); }
    }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
    }
    public sealed class Rectangle : Shape { }
    public sealed class Ellipse : Shape { }
}

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public string Name { get; private set; }
        public ContentPropertyAttribute(string name) { Name = name; }
    }
}
