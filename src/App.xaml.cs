using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Marketplace;

namespace RALVITO
{
    public partial class App : Application
    {
        /// <summary>
        /// The puzzle's columns and rows. The plain Puzzle button uses them as they stand, so they start
        /// at 4 x 4 before a size is chosen.
        /// </summary>
        public static int horz = 4, vert = 4;

        /// <summary>
        /// The root frame of the phone application.
        /// </summary>
        public static PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// The store's answer, asked each time: true until the app is bought.
        /// </summary>
        public static bool IsTrial
        {
            get { return new LicenseInformation().IsTrial(); }
        }

        public App()
        {
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }

        public static void Quit()
        {
            Application.Current.Terminate();
        }
    }
}
