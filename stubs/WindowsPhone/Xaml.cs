// Stand-in for the Windows Phone 8 SDK's XAML reader: builds the views that the app embeds, with only
// what they use.
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace System.Windows
{
    internal static class Xaml
    {
        const string XamlNs = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static XmlElement Read(Assembly assembly, Uri view)
        {
            var doc = new XmlDocument();
            doc.Load(assembly.GetManifestResourceStream(Path.GetFileName(view.OriginalString)));
            return doc.DocumentElement;
        }

        // Sets the element's attributes and children on obj; events go to root's methods.
        internal static void Fill(object obj, XmlElement e, object root)
        {
            var type = obj.GetType();
            foreach (XmlAttribute a in e.Attributes)
            {
                if (a.NamespaceURI == XamlNs && a.LocalName == "Name")
                {
                    ((FrameworkElement)obj).Name = a.Value;
                    ((FrameworkElement)root).Names[a.Value] = obj;
                }
                else if (a.NamespaceURI == "" && type.GetProperty(a.Name) is PropertyInfo p)
                {
                    p.SetValue(obj, Value(a.Value, p.PropertyType));
                }
                else if (a.NamespaceURI == "" && type.GetEvent(a.Name) is EventInfo ev)
                {
                    ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, root, a.Value));
                }
            }
            foreach (var child in e.ChildNodes.OfType<XmlElement>())
            {
                if (child.LocalName.StartsWith(e.LocalName + "."))
                {
                    var p = type.GetProperty(child.LocalName.Substring(e.LocalName.Length + 1));
                    foreach (var item in child.ChildNodes.OfType<XmlElement>()) Put(obj, p, item, root);
                }
                else
                {
                    Put(obj, type.GetProperty("Children") ?? type.GetProperty("Buttons") ?? type.GetProperty("Content"), child, root);
                }
            }
        }

        static void Put(object obj, PropertyInfo p, XmlElement e, object root)
        {
            var ns = e.NamespaceURI.StartsWith("clr-namespace:") ? e.NamespaceURI.Split(':', ';')[1] : "System.Windows.Controls";
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(ns + "." + e.LocalName)).First(t => t != null);
            var value = Activator.CreateInstance(type);
            Fill(value, e, root);
            var held = p.GetValue(obj);
            if (held is IDictionary d) d.Add(e.GetAttribute("Key", XamlNs), value);
            else if (held is IList l) l.Add(value);
            else p.SetValue(obj, value);
        }

        static object Value(string text, Type type)
        {
            // Only StaticResource and a Binding with a Path and a StaticResource Source are
            // understood here. Any other markup extension is passed on as plain text.
            var m = Regex.Match(text, @"^\{StaticResource (\w+)\}$");
            if (m.Success) return Application.Current.Resources[m.Groups[1].Value];
            m = Regex.Match(text, @"^\{Binding Path=([\w.]+), Source=\{StaticResource (\w+)\}\}$");
            if (m.Success)
            {
                object source = Application.Current.Resources[m.Groups[2].Value];
                foreach (var name in m.Groups[1].Value.Split('.')) source = source.GetType().GetProperty(name).GetValue(source);
                return source;
            }
            if (type.IsEnum) return Enum.Parse(type, text);
            // Any text for a Brush property becomes a color of that name, with none of the checks
            // the SDK's parser makes that the text is a known color or a hex value.
            if (type == typeof(Brush)) return new SolidColorBrush(new Color(text));
            if (type == typeof(ImageSource)) return new BitmapImage(new Uri(text, UriKind.Relative));
            return text;
        }
    }
}
