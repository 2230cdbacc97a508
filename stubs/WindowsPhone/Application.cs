// Stand-in for Silverlight's System.Windows: the application, the element base classes and the message box.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            DispatcherTimer.Started.Clear();
        }

        public static Application Current { get; private set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public UIElement RootVisual { get; set; }

        /// <summary>Set once Terminate has run: the app is closed.</summary>
        public bool Closed { get; private set; }

        public void Terminate()
        {
            // In this stub only the flag is set, and the console loop stops on it; on the phone
            // Terminate ends the app at once.
            Closed = true;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        /// <summary>Opens a content file that lies beside the application's assembly.</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string folder = Path.GetDirectoryName(new Uri(Current.GetType().Assembly.CodeBase).LocalPath);
            string path = Path.Combine(folder, uriResource.OriginalString.TrimStart('/'));
            // The file is read from the disk beside the assembly, not from the app package as on
            // the phone, and the content type is left null.
            return new StreamResourceInfo(File.OpenRead(path), null);
        }
    }

    public enum Visibility { Visible, Collapsed }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
        public event EventHandler<GestureEventArgs> Tap;

        internal void RaiseTap()
        {
            Tap?.Invoke(this, new GestureEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public object Tag { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        internal FrameworkElement Parent { get; set; }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren
        {
            get { yield break; }
        }

        public object FindName(string name)
        {
            foreach (FrameworkElement child in LogicalChildren)
            {
                if (child.Name == name)
                    return child;
                object found = child.FindName(name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public static class MessageBox
    {
        /// <summary>Set by the device: shows the text and returns the user's answer.</summary>
        public static Func<string, string, MessageBoxButton, MessageBoxResult> Handler;

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            // With no handler set, nothing is shown and OK comes back at once, where the phone
            // shows the box and waits for the user.
            return Handler == null ? MessageBoxResult.OK : Handler(messageBoxText, caption, button);
        }
    }

    /// <summary>A missing key gives null, as a lookup in the page's resources does.</summary>
    public class ResourceDictionary
    {
        private readonly Dictionary<object, object> items = new Dictionary<object, object>();

        public object this[object key]
        {
            get { object value; return items.TryGetValue(key, out value) ? value : null; }
            set { items[key] = value; }
        }
    }
}
