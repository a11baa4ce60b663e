// Stand-in for the Windows Phone 7.1 SDK: the XAML reader behind Application.LoadComponent.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    internal static class XamlLoader
    {
        const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // The root element is the component itself; everything below is built and hung onto it.
        public static void Load(object component, Stream stream)
        {
            Apply(XDocument.Load(stream).Root, component, component);
        }

        static Type Resolve(string ns, string name)
        {
            if (ns == Presentation)
                return typeof(XamlLoader).Assembly.GetExportedTypes().First(t => t.Name == name && t.Namespace.StartsWith("System.Windows"));
            string clr = ns.Substring("clr-namespace:".Length).Split(';')[0];
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(clr + "." + name)).First(t => t != null);
        }

        static object Create(XElement e, object component)
        {
            object o = Activator.CreateInstance(Resolve(e.Name.NamespaceName, e.Name.LocalName));
            Apply(e, o, component);
            return o;
        }

        static PropertyInfo Property(Type t, string name) { return t.GetProperties().First(p => p.Name == name); }

        static void Apply(XElement e, object o, object component)
        {
            foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = a.Name.LocalName;
                if (a.Name.Namespace == X || name == "Name")
                {
                    if (name == "Name") Name(o, a.Value, component);
                    continue;
                }
                int dot = name.IndexOf('.');
                if (dot > 0)
                {
                    Attached(a.Name.Namespace == XNamespace.None ? Presentation : a.Name.NamespaceName, name, o, a.Value, component);
                    continue;
                }
                EventInfo ev = o.GetType().GetEvent(name);
                if (ev != null)
                    ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, component, component.GetType().GetMethod(a.Value, Members)));
                else
                {
                    PropertyInfo p = Property(o.GetType(), name);
                    p.SetValue(o, Convert(a.Value, p.PropertyType));
                }
            }
            foreach (var c in e.Elements())
            {
                string name = c.Name.LocalName;
                int dot = name.IndexOf('.');
                if (dot < 0)
                {
                    var content = o.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
                    Fill(o, Property(o.GetType(), content.Name), new[] { c }, component);
                    continue;
                }
                Type owner = Resolve(c.Name.NamespaceName, name.Substring(0, dot));
                MethodInfo set = owner.GetMethod("Set" + name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
                if (set != null)
                    set.Invoke(null, new[] { o, Create(c.Elements().Single(), component) });
                else
                    Fill(o, Property(o.GetType(), name.Substring(dot + 1)), c.Elements().ToArray(), component);
            }
        }

        static void Attached(string ns, string name, object o, string value, object component)
        {
            int dot = name.IndexOf('.');
            MethodInfo set = Resolve(ns, name.Substring(0, dot)).GetMethod("Set" + name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
            set.Invoke(null, new[] { o, Convert(value, set.GetParameters()[1].ParameterType) });
        }

        static void Fill(object o, PropertyInfo p, XElement[] elements, object component)
        {
            object current = p.GetValue(o);
            if (current is ResourceDictionary resources)
                foreach (var c in elements)
                    resources[(string)c.Attribute(X + "Key") ?? (string)c.Attribute(X + "Name")] = Create(c, component);
            else if (current is IList list)
                foreach (var c in elements) list.Add(Create(c, component));
            else
                p.SetValue(o, Create(elements.Single(), component));
        }

        static void Name(object o, string name, object component)
        {
            if (o is FrameworkElement fe) fe.Name = name;
            if (o == component) return;
            FieldInfo field = component.GetType().GetField(name, Members);
            if (field != null) field.SetValue(component, o);
        }

        static object Convert(string s, Type t)
        {
            if (s.StartsWith("{")) return Extension(s);
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(string) || t == typeof(object)) return s;
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t == typeof(double)) return s == "Auto" ? double.NaN : double.Parse(s, Inv);
            if (t == typeof(int)) return int.Parse(s, Inv);
            if (t == typeof(bool)) return bool.Parse(s);
            double[] n = s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.TryParse(v, NumberStyles.Float, Inv, out double d) ? d : 0).ToArray();
            if (t == typeof(Thickness)) return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
            // A CornerRadius gets its first number for all four corners in this stub, while phone
            // XAML also takes four numbers, one per corner.
            if (t == typeof(CornerRadius)) return new CornerRadius(n[0]);
            if (t == typeof(GridLength))
                return s == "Auto" ? new GridLength(1, GridUnitType.Auto)
                    : s.EndsWith("*") ? new GridLength(s == "*" ? 1 : double.Parse(s.TrimEnd('*'), Inv), GridUnitType.Star)
                    : new GridLength(n[0]);
            if (t == typeof(Color)) return ParseColor(s);
            if (typeof(Brush).IsAssignableFrom(t)) return new SolidColorBrush(ParseColor(s));
            if (t == typeof(ImageSource)) return new BitmapImage(new Uri(s, UriKind.Relative));
            // Duration is read only as a time span here, so "Automatic" or "Forever", which phone
            // XAML accepts, would fail TimeSpan.Parse in this stub.
            if (t == typeof(Duration)) return new Duration(TimeSpan.Parse(s, Inv));
            if (t == typeof(Uri)) return new Uri(s, UriKind.RelativeOrAbsolute);
            return Activator.CreateInstance(t, s);
        }

        static Color ParseColor(string s)
        {
            if (!s.StartsWith("#")) return (Color)typeof(Colors).GetProperty(s).GetValue(null);
            uint v = uint.Parse(s.Substring(1), NumberStyles.HexNumber, Inv);
            if (s.Length == 7) v |= 0xFF000000;
            return Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
        }

        // {StaticResource key} and {Binding Path=a.b, Source={StaticResource key}}, evaluated once.
        static object Extension(string s)
        {
            // Unlike Silverlight, where a Binding follows later changes of a source that raises
            // PropertyChanged, this stub copies the value while loading and never updates it.
            string key = Regex.Match(s, @"StaticResource\s+([^\s}]+)").Groups[1].Value;
            object value = key.Length > 0 ? Application.Current.Resources[key] : null;
            if (!s.StartsWith("{Binding")) return value;
            foreach (string part in Regex.Match(s, @"\{Binding\s+(?:Path=)?([^,}\s]+)").Groups[1].Value.Split('.'))
                value = value.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(value);
            return value;
        }
    }
}
