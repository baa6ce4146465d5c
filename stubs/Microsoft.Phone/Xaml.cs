/*
 * Stand-in for Silverlight's XAML reader behind Application.LoadComponent: builds a page's element
 * tree from the XAML embedded in its assembly. Layout, style and theme attributes, attached
 * properties, markup extensions and property elements are the renderer's and are skipped.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    public partial class Application
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // The XAML behind /Assembly;component/Path.xaml, or null when that assembly is not loaded.
        static XDocument ReadXaml(Uri uri, out Assembly assembly)
        {
            var path = uri.OriginalString.Split('?')[0].TrimStart('/').Split(";component/");
            assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == path[0]);
            using var stream = assembly?.GetManifestResourceStream(path[1]);
            return stream == null ? null : XDocument.Load(stream);
        }

        internal static Type XamlClass(Uri uri)
        {
            var root = ReadXaml(uri, out var assembly)?.Root;
            return root == null ? null : assembly.GetType((string)root.Attribute(X + "Class"));
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var root = ReadXaml(resourceLocator, out _).Root;
            Fill(component, root, component, (FrameworkElement)component);
        }

        static void Fill(object element, XElement xaml, object component, FrameworkElement scope)
        {
            foreach (var attribute in xaml.Attributes())
            {
                var name = attribute.Name.LocalName;
                if (attribute.Name == X + "Name")
                {
                    scope.names[attribute.Value] = element;
                    ((FrameworkElement)element).Name = attribute.Value;
                }
                if (attribute.Name.Namespace != XNamespace.None || name.Contains('.') || attribute.Value.StartsWith("{"))
                    continue;
                var property = element.GetType().GetProperty(name);
                var handler = element.GetType().GetEvent(name);
                // Attribute text reaches a property only through Enum.Parse or Convert.ChangeType,
                // so a value such as Fill="Red" throws here, where Silverlight's type converters
                // would build a brush.
                if (property != null)
                    property.SetValue(element, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, attribute.Value)
                        : property.PropertyType.IsAssignableFrom(typeof(string)) ? attribute.Value
                        : Convert.ChangeType(attribute.Value, property.PropertyType));
                else if (handler != null)
                    handler.AddEventHandler(element, Delegate.CreateDelegate(handler.EventHandlerType, component,
                        component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)));
            }
            foreach (var child in xaml.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                var created = (UIElement)Activator.CreateInstance(ElementType(child.Name));
                Fill(created, child, component, scope);
                if (element is Panel panel)
                    panel.Children.Add(created);
                else
                    ((ContentControl)element).Content = created;
            }
        }

        // The default namespace names Silverlight's elements; clr-namespace:N;assembly=A names N in A.
        static Type ElementType(XName name)
        {
            var clr = name.NamespaceName.Split("clr-namespace:", 2);
            if (clr.Length == 2)
                return Type.GetType(clr[1].Split(";assembly=")[0] + "." + name.LocalName + ", " + clr[1].Split(";assembly=")[1], true);
            return typeof(UIElement).Assembly.GetTypes().Single(t => t.Name == name.LocalName && t.Namespace.StartsWith("System.Windows"));
        }
    }
}
