// Stand-in for the phone's pages and frame (Microsoft.Phone.Controls), Silverlight's navigation types
// (System.Windows.Navigation), the application service (Microsoft.Phone.Shell), the store's licence
// (Microsoft.Phone.Marketplace) and the vibration motor (Microsoft.Devices).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e) => OnNavigatedTo(e);

        internal void NavigatedFrom(NavigationEventArgs e) => OnNavigatedFrom(e);

        internal void RaiseBackKeyPress(CancelEventArgs e) => BackKeyPress?.Invoke(this, e);
    }

    /// <summary>
    /// Navigation as Silverlight does it: Navigate queues the target, and the frame carries it out once the
    /// input that asked for it has been handled; a later request replaces an earlier one.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();
        private Uri pending;
        private int busy;

        public bool Navigate(Uri source)
        {
            pending = source;
            if (busy == 0)
                Settle();
            return true;
        }

        private void GoBack()
        {
            var page = (PhoneApplicationPage)Content;
            var previous = backStack.Pop();
            var args = new NavigationEventArgs(NavigationMode.Back);
            page.NavigatedFrom(args);
            Content = previous;
            previous.NavigatedTo(args);
        }

        /// <summary>Delivers one input to the app, then carries out the navigation it asked for.</summary>
        internal void Deliver(Action input)
        {
            if (Application.Current.Closed)
                return;
            busy++;
            try
            {
                input();
            }
            finally
            {
                busy--;
            }
            Settle();
        }

        internal void PressBack()
        {
            Deliver(() =>
            {
                var e = new CancelEventArgs();
                ((PhoneApplicationPage)Content).RaiseBackKeyPress(e);
                if (e.Cancel || pending != null || Application.Current.Closed)
                    return;
                if (backStack.Count > 0)
                    GoBack();
                else
                    Application.Current.Terminate();
            });
        }

        private void Settle()
        {
            busy++;
            try
            {
                while (pending != null && !Application.Current.Closed)
                {
                    Uri target = pending;
                    pending = null;
                    Show(target);
                }
            }
            finally
            {
                busy--;
            }
        }

        private void Show(Uri target)
        {
            string[] parts = target.OriginalString.Split(new[] { '?' }, 2);
            var page = (PhoneApplicationPage)Activator.CreateInstance(
                XamlLoader.Class(Application.Current.GetType().Assembly, parts[0].TrimStart('/')));
            var args = new NavigationEventArgs(NavigationMode.New);
            if (Content is PhoneApplicationPage old)
            {
                old.NavigatedFrom(args);
                backStack.Push(old);
            }
            var query = new Dictionary<string, string>();
            if (parts.Length > 1)
                foreach (string pair in parts[1].Split('&'))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    query[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
                }
            page.NavigationService = new NavigationService(this);
            page.NavigationContext = new NavigationContext(query);
            Content = page;
            page.NavigatedTo(args);
        }
    }

    /// <summary>
    /// The phone's input, as it reaches the app: the console phone and the tests make these calls. Each is
    /// followed by the navigation it asked for.
    /// </summary>
    public static class PhoneDevice
    {
        /// <summary>Called when the app starts the vibration motor.</summary>
        public static Action<TimeSpan> Vibrated;

        private static PhoneApplicationFrame Frame => (PhoneApplicationFrame)Application.Current.RootVisual;

        public static void Click(ButtonBase button) => Frame.Deliver(button.RaiseClick);

        /// <summary>A tap: a check box or radio button is checked, a text block or image gets Tap.</summary>
        public static void Tap(FrameworkElement element)
        {
            if (element is CheckBox box)
                Frame.Deliver(box.Press);
            else
                Frame.Deliver(element.RaiseTap);
        }

        public static void Type(TextBox box, string text) => Frame.Deliver(() => box.Text = text);

        public static void Back() => Frame.PressBack();

        /// <summary>Raises Tick once on every started timer.</summary>
        public static void Tick() => Frame.Deliver(System.Windows.Threading.DispatcherTimer.TickStarted);
    }
}

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source) => frame.Navigate(source);
    }

    public class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString)
        {
            QueryString = queryString;
        }

        public IDictionary<string, string> QueryString { get; }
    }

    public enum NavigationMode
    {
        New,
        Back,
    }

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(NavigationMode mode)
        {
            NavigationMode = mode;
        }

        public NavigationMode NavigationMode { get; }
    }
}

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The store's answer: trial (unpaid). Only a test's own call switches it to the full version.</summary>
    public class LicenseInformation
    {
        internal static bool Trial = true;

        public bool IsTrial() => Trial;
    }
}

namespace Microsoft.Devices
{
    public class VibrateController
    {
        public static VibrateController Default { get; } = new VibrateController();

        public void Start(TimeSpan duration) => Microsoft.Phone.Controls.PhoneDevice.Vibrated?.Invoke(duration);
    }
}
