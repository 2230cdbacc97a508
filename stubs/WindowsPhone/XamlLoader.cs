// Stand-in for Silverlight's XAML parser behind Application.LoadComponent: builds the component's element
// tree from its XAML, embedded in the component's assembly under the file's name.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static void Load(object component, Uri resourceLocator)
        {
            Fill(component, component, Root(component.GetType().Assembly, resourceLocator.OriginalString.Split('/').Last()));
        }

        /// <summary>The root element of the XAML file embedded in the assembly under that name.</summary>
        public static XElement Root(Assembly assembly, string fileName)
        {
            using (Stream xaml = assembly.GetManifestResourceStream(fileName))
            {
                if (xaml == null)
                    throw new InvalidOperationException("No XAML named '" + fileName + "' in " + assembly.GetName().Name + ".");
                return XDocument.Load(xaml).Root;
            }
        }

        /// <summary>The class that the root's x:Class names.</summary>
        public static Type Class(Assembly assembly, string fileName) =>
            assembly.GetType((string)Root(assembly, fileName).Attribute(X + "Class"), true);

        /// <summary>Sets the element's attributes, then creates its children and puts them in place.</summary>
        private static void Fill(object component, object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
                SetAttribute(component, target, attribute);
            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains("."))
                {
                    FillProperty(component, target, child);
                    continue;
                }
                AddChild(target, Create(component, child));
            }
        }

        private static object Create(object component, XElement element)
        {
            object created = Activator.CreateInstance(FindType(element.Name));
            Fill(component, created, element);
            return created;
        }

        /// <summary>A property element fills that property; one the stand-in type lacks is skipped.</summary>
        private static void FillProperty(object component, object target, XElement element)
        {
            PropertyInfo property = target.GetType().GetProperty(element.Name.LocalName.Split('.').Last());
            if (property == null)
                return;
            foreach (XElement child in element.Elements())
            {
                object value = Create(component, child);
                if (property.GetValue(target) is IList list)
                    list.Add(value);
                else
                    property.SetValue(target, value);
            }
        }

        private static void AddChild(object parent, object child)
        {
            if (parent is Panel panel)
                panel.Children.Add((UIElement)child);
            else if (parent is ContentControl control)
                control.Content = child;
            else
                throw new InvalidOperationException(parent.GetType().Name + " takes no child elements.");
        }

        private static Type FindType(XName name)
        {
            string xmlns = name.NamespaceName;
            // Any assembly= part of a clr-namespace is ignored and every loaded assembly is
            // searched, where the real parser looks only in the assembly it names.
            string[] namespaces = xmlns.StartsWith("clr-namespace:")
                ? new[] { xmlns.Substring("clr-namespace:".Length).Split(';')[0] }
                : new[] { "System.Windows.Controls", "System.Windows" };
            foreach (string ns in namespaces)
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetType(ns + "." + name.LocalName);
                    if (type != null)
                        return type;
                }
            throw new InvalidOperationException("Unknown XAML element " + name.LocalName + ".");
        }

        /// <summary>
        /// x:Name sets Name, an event attribute is wired to the component's handler, a plain attribute
        /// (text, object, bool, bool?, numbers, enums) is set; others, and attached or markup values, are skipped.
        /// </summary>
        private static void SetAttribute(object component, object target, XAttribute attribute)
        {
            if (attribute.IsNamespaceDeclaration)
                return;
            string name = attribute.Name.LocalName, value = attribute.Value;
            if (attribute.Name.Namespace == X)
            {
                if (name == "Name")
                    ((FrameworkElement)target).Name = value;
                return;
            }
            // Silverlight would evaluate such markup extensions and set attached properties; here
            // the element keeps its default.
            if (name.Contains(".") || value.StartsWith("{"))
                return;
            EventInfo handlerEvent = target.GetType().GetEvent(name);
            if (handlerEvent != null)
            {
                MethodInfo handler = component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                handlerEvent.AddEventHandler(target, Delegate.CreateDelegate(handlerEvent.EventHandlerType, component, handler));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(name);
            // An attribute that names no writable property is ignored silently, where
            // Silverlight's parser fails the load.
            if (property == null || !property.CanWrite)
                return;
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type == typeof(string) || type == typeof(object))
                property.SetValue(target, value);
            else if (type.IsEnum)
                property.SetValue(target, Enum.Parse(type, value));
            else if (type == typeof(bool) || type == typeof(int) || type == typeof(double))
                property.SetValue(target, Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
        }
    }
}
