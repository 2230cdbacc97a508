// The phone, in a console: creates the app, opens its start page, prints each screen and delivers the
// user's taps, typing and back key, read from standard input, until the app closes or input ends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using RALVITO;

namespace PhoneHost
{
    public static class Program
    {
        public static void Main()
        {
            MessageBox.Handler = Show;
            PhoneDevice.Vibrated = duration => Console.WriteLine("(vibrates)");
            new App();
            App.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            while (!Application.Current.Closed)
            {
                PrintScreen();
                string command = Console.ReadLine();
                if (command == null || command.Trim() == "quit")
                    break;
                PhoneDevice.Tick();
                Do(command.Trim());
            }
        }

        private static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            // The caption is never printed, where the phone's message box shows it above the text.
            Console.WriteLine("MessageBox: " + text);
            // A box with only OK returns OK at once without waiting, while on the phone the call
            // blocks until the user dismisses it.
            if (button != MessageBoxButton.OKCancel)
                return MessageBoxResult.OK;
            Console.Write("OK or Cancel? ");
            Console.Out.Flush();
            string answer = Console.ReadLine();
            return answer != null && answer.Trim().Equals("OK", StringComparison.OrdinalIgnoreCase) ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }

        private static void Do(string command)
        {
            string[] words = command.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "back":
                    PhoneDevice.Back();
                    return;
                case "tap":
                    FrameworkElement element = Find(rest);
                    if (element is ButtonBase button && !(element is CheckBox))
                        PhoneDevice.Click(button);
                    else if (element != null)
                        PhoneDevice.Tap(element);
                    return;
                case "type":
                    string[] parts = rest.Split(new[] { ' ' }, 2);
                    if (Find(parts[0]) is TextBox box)
                        PhoneDevice.Type(box, parts.Length > 1 ? parts[1] : "");
                    else
                        Console.WriteLine("No text box named " + parts[0]);
                    return;
                default:
                    Console.WriteLine("Commands: tap <name or label>, type <name> <text>, back, quit");
                    return;
            }
        }

        /// <summary>A visible element by its x:Name, else by its label.</summary>
        private static FrameworkElement Find(string key)
        {
            List<FrameworkElement> shown = Visible(((ContentControl)App.RootFrame.Content).Content).ToList();
            FrameworkElement found = shown.FirstOrDefault(e => e.Name == key)
                ?? shown.FirstOrDefault(e => e is ButtonBase && Label(e) == key) ?? shown.FirstOrDefault(e => Label(e) == key);
            if (found == null)
                Console.WriteLine("Nothing on the screen is named " + key);
            return found;
        }

        private static IEnumerable<FrameworkElement> Visible(object content)
        {
            var element = content as FrameworkElement;
            // An element at opacity 0 is left out here, so it can't be found or tapped; in
            // Silverlight such an element still takes taps.
            if (element == null || element.Visibility != Visibility.Visible || element.Opacity == 0)
                yield break;
            yield return element;
            IEnumerable<object> children = element is Panel panel ? panel.Children.Cast<object>()
                : element is ContentControl control && !(element is ButtonBase) ? new[] { control.Content }
                : new object[0];
            foreach (object child in children)
                foreach (FrameworkElement inner in Visible(child))
                    yield return inner;
        }

        private static string Label(FrameworkElement element)
        {
            if (element is TextBlock block)
                return block.Text;
            if (element is ContentControl control)
                return Convert.ToString(control.Content);
            return null;
        }

        private static void PrintScreen()
        {
            object page = App.RootFrame.Content;
            Console.WriteLine("== " + page.GetType().Name + " ==");
            var lines = new List<string>();
            Print(((ContentControl)page).Content, lines);
            foreach (string line in lines)
                Console.WriteLine(line);
            Console.Out.Flush();
        }

        /// <summary>One line an element; the children of a horizontal StackPanel share one line.</summary>
        private static void Print(object content, List<string> lines)
        {
            var element = content as FrameworkElement;
            if (element == null || element.Visibility != Visibility.Visible || element.Opacity == 0)
                return;
            if (element is StackPanel row && row.Orientation == Orientation.Horizontal)
            {
                var parts = new List<string>();
                foreach (UIElement child in row.Children)
                    Print(child, parts);
                lines.Add(string.Join("  ", parts));
            }
            else if (element is Panel panel)
                foreach (UIElement child in panel.Children)
                    Print(child, lines);
            else if (element is CheckBox box)
                lines.Add((box.IsChecked == true ? "[x] " : "[ ] ") + box.Content);
            else if (element is ButtonBase button)
                lines.Add("[" + button.Content + "]");
            else if (element is ContentControl control)
                Print(control.Content, lines);
            else if (element is TextBox text)
                lines.Add(text.Name + ": [" + text.Text + "]");
            else if (element is TextBlock block && block.Text != "")
                lines.Add(block.Text);
        }
    }
}
