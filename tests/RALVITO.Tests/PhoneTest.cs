/*
 * Base class of the tests: each one starts a new App on an empty store in trial mode, records
 * every message box and vibration, and drives the app through PhoneDevice as a user would, finding
 * elements by name or label on the current page. The app, its frame, the message box handler and
 * the license are static, so the assembly attribute runs the tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Marketplace;
using RALVITO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RALVITO.Tests
{
    /// <summary>Starts the app as the console phone does, on an empty store, and drives it through the phone's input.</summary>
    public abstract class PhoneTest
    {
        protected readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Replies given to message boxes in turn; once it is empty, every box is answered OK.
        /// </summary>
        protected readonly Queue<MessageBoxResult> Answers = new Queue<MessageBoxResult>();
        protected int Vibrations;

        protected static string Store => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IsolatedStore");

        protected PhoneTest()
        {
            // Deleting the store makes each test start with no saved records.
            if (Directory.Exists(Store))
                Directory.Delete(Store, true);
            LicenseInformation.Trial = true;
            App.horz = App.vert = 4;
            // The handler and the vibration counter are set before the app is made, so any box it
            // shows at start is caught.
            MessageBox.Handler = (text, caption, button) =>
            {
                Messages.Add(text);
                return Answers.Count > 0 ? Answers.Dequeue() : MessageBoxResult.OK;
            };
            PhoneDevice.Vibrated = duration => Vibrations++;
            new App();
            Go("/MainPage.xaml");
        }

        protected static void FullVersion() => LicenseInformation.Trial = false;

        protected static void Go(string uri) => App.RootFrame.Navigate(new Uri(uri, UriKind.Relative));

        protected static PhoneApplicationPage Page => (PhoneApplicationPage)App.RootFrame.Content;

        /// <summary>
        /// Unlike the console's search, hidden elements and a button's content are walked too.
        /// </summary>
        protected static IEnumerable<FrameworkElement> Elements(object content)
        {
            if (!(content is FrameworkElement element))
                yield break;
            yield return element;
            IEnumerable<object> children = element is Panel panel ? panel.Children.Cast<object>()
                : element is ContentControl control ? new[] { control.Content } : new object[0];
            foreach (FrameworkElement inner in children.SelectMany(Elements))
                yield return inner;
        }

        protected static string Label(FrameworkElement element) =>
            element is TextBlock block ? block.Text : element is ContentControl control ? control.Content as string : null;

        /// <summary>By x:Name, else a button's label, else a text's.</summary>
        protected static T Find<T>(string nameOrLabel) where T : FrameworkElement
        {
            var shown = Elements(Page.Content).OfType<T>().ToList();
            // First throws when nothing matches, so a wrong name fails the test.
            return shown.FirstOrDefault(e => e.Name == nameOrLabel)
                ?? shown.FirstOrDefault(e => e is ButtonBase && Label(e) == nameOrLabel) ?? shown.First(e => Label(e) == nameOrLabel);
        }

        protected static string Text(string name) => ((TextBlock)Page.FindName(name)).Text;

        /// <summary>Taps what the screen shows under that name or label, as the user does.</summary>
        protected static void Tap(string nameOrLabel)
        {
            FrameworkElement element = Find<FrameworkElement>(nameOrLabel);
            // Only a Button is clicked; a check box or a text is tapped.
            if (element is Button button)
                PhoneDevice.Click(button);
            else
                PhoneDevice.Tap(element);
        }

        /// <summary>Presses the back key; true when the page's own handler cancelled the phone's going back.</summary>
        protected static bool Back()
        {
            bool cancelled = false;
            // This handler is added after any handler the page added earlier, so it reads e.Cancel
            // as they left it.
            Page.BackKeyPress += (sender, e) => cancelled = e.Cancel;
            PhoneDevice.Back();
            return cancelled;
        }

        protected static void Type(string name, string text) => PhoneDevice.Type((TextBox)Page.FindName(name), text);

        /// <summary>
        /// Backslashes become the platform's separator, so a store path written as on the phone
        /// works here.
        /// </summary>
        protected static string StoreFile(string name) => Path.Combine(Store, name.Replace('\\', Path.DirectorySeparatorChar));
    }
}
