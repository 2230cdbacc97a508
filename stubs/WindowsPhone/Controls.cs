// Stand-in for Silverlight's System.Windows.Controls: the controls that the app's XAML and code use.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                if (value is FrameworkElement element)
                    element.Parent = this;
            }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get
            {
                if (content is FrameworkElement element)
                    yield return element;
            }
        }
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Button : ButtonBase
    {
    }

    public class CheckBox : ButtonBase
    {
        public bool? IsChecked { get; set; } = false;
        public event RoutedEventHandler Checked;

        /// <summary>A tap: IsChecked is set, then Checked (when it is now on) and Click are raised.</summary>
        internal virtual void Toggle()
        {
            IsChecked = IsChecked != true;
        }

        internal void Press()
        {
            Toggle();
            // Only Checked is raised here: there is no Unchecked, and setting IsChecked in code
            // raises nothing, where Silverlight raises Checked or Unchecked on every change.
            if (IsChecked == true)
                Checked?.Invoke(this, new RoutedEventArgs());
            RaiseClick();
        }
    }

    /// <summary>Checking one radio button unchecks the others in the same panel.</summary>
    public class RadioButton : CheckBox
    {
        internal override void Toggle()
        {
            // Buttons are grouped by parent panel alone: GroupName is not supported as in
            // Silverlight, and the buttons that are cleared raise no events.
            if (Parent is Panel panel)
                foreach (UIElement sibling in panel.Children)
                    if (sibling is RadioButton radio)
                        radio.IsChecked = false;
            IsChecked = true;
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement
    {
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly Panel owner;

        internal UIElementCollection(Panel owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            if (item is FrameworkElement element)
                element.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get
            {
                foreach (UIElement child in Children)
                    if (child is FrameworkElement element)
                        yield return element;
            }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class ScrollViewer : ContentControl
    {
    }
}
