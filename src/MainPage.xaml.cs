/*
 * Main menu page that turns taps and clicks into navigation to the math, puzzle and tic-tac pages.
 * Most handlers pass the sender's Tag on, so the Tag values set in XAML choose which game or mode
 * opens. Level settings travel in query strings. Puzzle size travels in App.horz and App.vert,
 * which are set before navigating. Three handlers first check App.IsTrial and, in the trial
 * version, stop with a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.IO;


namespace RALVITO
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps a menu index to a page. Cases 0–2 all open MathLevel.xaml with Period 5, Max 50 and
        /// Round 2, and differ only in Mode and the four operation flags. For example, i = 1 gives
        /// Mode=1 with Plus and Minus False and Multiplication and Division True, because
        /// string.Format writes booleans as True or False. An index outside 0–4 matches no case, so
        /// address stays the empty string.
        /// </summary>
        public void GoMath(int i)
        {
            string address = "";
            switch (i)
            {
                case 0:
                    address = "/MathLevel.xaml" +
                         string.Format("?Mode={0}&Period={1}&Plus={2}&Minus={3}&Multiplication={4}&Division={5}&Max={6}&Round={7}",
                        0, 5, true, true, false, false, 50, 2);
                    break;
                case 1:
                    address = "/MathLevel.xaml" +
                         string.Format("?Mode={0}&Period={1}&Plus={2}&Minus={3}&Multiplication={4}&Division={5}&Max={6}&Round={7}",
                        1, 5, false, false, true, true, 50, 2);
                    break;
                case 2:
                    address = "/MathLevel.xaml" +
                         string.Format("?Mode={0}&Period={1}&Plus={2}&Minus={3}&Multiplication={4}&Division={5}&Max={6}&Round={7}",
                        2, 5, true, true, true, true, 50, 2);
                    break;
                case 3:
                    address = "/MathParametr.xaml";
                    break;
                case 4:
                    address = "/MathRecords.xaml";
                    break;
            }
            NavigationService.Navigate(new Uri(address, UriKind.Relative));
        }

        private void Image_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Convert.ToInt32 turns a Tag such as "2" into the GoMath case number. The TextBlock
            // and Button handlers below use the same path.
            GoMath(Convert.ToInt32((sender as Image).Tag));
        }

        private void TextBlock_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            GoMath(Convert.ToInt32((sender as TextBlock).Tag));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            GoMath(Convert.ToInt32((sender as Button).Tag));
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Calls App.Quit instead of letting the back key leave the page the usual way.
            App.Quit();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // A trial build stops here with a message and does not navigate.
            if (App.IsTrial)
            {
                MessageBox.Show("It's only available in full version");
                return;
            }
            NavigationService.Navigate(new Uri("/PuzzleParams.xaml", UriKind.Relative));
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            string address = "/Puzzle.xaml";
            NavigationService.Navigate(new Uri(address, UriKind.Relative));
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            if (App.IsTrial)
            {
                MessageBox.Show("It's only available in full version");
                return;
            }

            // The Tag is passed unconverted as the Mode value.
            string address = "/TicTacParametr.xaml" + string.Format("?Mode={0}", (sender as Button).Tag);
            NavigationService.Navigate(new Uri(address, UriKind.Relative));
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            // Mode comes from the Tag, while Level 1, Round 3 and FirstBlood 2 are fixed.
            string address = "/TicTac.xaml" +
                                    string.Format("?Mode={0}&Level={1}&Round={2}&FirstBlood={3}",
            (sender as Button).Tag, 1, 3, 2);
            NavigationService.Navigate(new Uri(address, UriKind.Relative));
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            int h, v;
            Random r = new Random();
            // r.Next(10) returns 0–9, and each loop draws again while the value is below 3, so h
            // and v both end up between 3 and 9 inclusive.
            do
            {
                h = r.Next(10);
            } while (h < 3);
            do
            {
                v = r.Next(10);
            } while (v < 3);
            // Both sizes are stored before Navigate runs, and the query asks for mode 0 with the
            // empty cell at row 0, column 0.
            App.horz = h;
            App.vert = v;
            string address = "/Puzzle.xaml?mode=0&emptyRow=0&emptyCol=0";
            NavigationService.Navigate(new Uri(address, UriKind.Relative));
        }

        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Mathecords1.xaml", UriKind.Relative));
        }

        private void Button_Click_7(object sender, RoutedEventArgs e)
        {
            if (App.IsTrial)
            {
                MessageBox.Show("It's only available in full version");
                return;
            }
            string fileName = @"PuzzleDir\PuzzleFile.txt";
            IsolatedStorageFile userDirectory =
            IsolatedStorageFile.GetUserStoreForApplication();
            // Without the saved puzzle file, the else branch shows "No saved game!" and stays on
            // this page.
            if (userDirectory.FileExists(fileName))
            {
                IsolatedStorageFileStream input =
                userDirectory.OpenFile(fileName, FileMode.Open, FileAccess.Read);
                using (StreamReader reader = new StreamReader(input))
                {
                    // The first line must hold at least two single digits. Character 0 becomes
                    // App.vert and character 1 becomes App.horz, so "75" gives vert 7 and horz 5.
                    string s = reader.ReadLine();
                    App.horz = Convert.ToInt32(s[1].ToString());
                    App.vert = Convert.ToInt32(s[0].ToString());

                    // The second line gives the empty cell as two digits, row then column. For
                    // example, "20" yields mode=1&emptyRow=2&emptyCol=0.
                    s = reader.ReadLine();
                    string address = "/Puzzle.xaml" +
                            string.Format("?mode={0}&emptyRow={1}&emptyCol={2}", 1, Convert.ToInt32(s[0].ToString()), Convert.ToInt32(s[1].ToString()));
                    NavigationService.Navigate(new Uri(address, UriKind.Relative));
                }
            }
            else
            {
                MessageBox.Show("No saved game!");
            }
        }
    }

}
