// Stand-in for Silverlight's small types: gestures (System.Windows.Input), resource streams
// (System.Windows.Resources), the dispatcher timer (System.Windows.Threading), brushes (System.Windows.Media),
// and one empty placeholder each for System.Windows.Ink and System.Windows.Media.Animation, whose usings
// the app's files carry.
using System.Collections.Generic;
using System.IO;

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType)
        {
            Stream = stream;
        }

        public Stream Stream { get; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>Ticks when the device says so (PhoneDevice.Tick), not by the clock.</summary>
    public class DispatcherTimer
    {
        internal static readonly List<DispatcherTimer> Started = new List<DispatcherTimer>();

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            if (!Started.Contains(this))
                Started.Add(this);
        }

        public void Stop() => Started.Remove(this);

        internal static void TickStarted()
        {
            foreach (DispatcherTimer timer in Started.ToArray())
                timer.Tick?.Invoke(timer, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
    }

    public static class Colors
    {
        public static Color Transparent => new Color();
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
        }
    }

    namespace Animation
    {
        public class Storyboard
        {
        }
    }
}

namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}
