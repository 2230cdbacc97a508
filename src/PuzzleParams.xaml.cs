/*
 * Collects the puzzle grid size and starts the puzzle page. A radio button fills horz and vert
 * from its Tag. The start button checks that a size was chosen, then passes it on through App.horz
 * and App.vert. The random button picks both sizes itself and sends them in the query string
 * instead.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;

namespace RALVITO
{
    public partial class PuzzleParams : PhoneApplicationPage
    {
        int horz;
        int vert;
        public PuzzleParams()
        {
            InitializeComponent();
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (Proverka())
            {
                var uri = @"/Puzzle.xaml" + "?mode=" + 0 + "&emptyRow=0&emptyCol=0";
                App.horz = horz;
                App.vert = vert;
                NavigationService.Navigate(new Uri(uri, UriKind.Relative));
            }
            else
            {
                MessageBox.Show("Select difficulty level!");
            }
        }
        public bool Proverka()
        {
            bool proverka = true;

            // horz keeps its default of 0 until a radio button or the random button sets it.
            if (horz==0)
            {
                proverka = false;

            }
            return proverka;
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            string a = (sender as RadioButton).Tag.ToString();
            // Each character of the Tag becomes one digit, so a Tag of "34" gives horz 3 and vert
            // 4.
            int[] numbers = a.Select(ch => int.Parse(ch.ToString())).ToArray();
            horz = numbers[0];
            vert = numbers[1];
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Random RND = new Random();
            do
            {
                // Next(10) returns 0 to 9, and any value below 3 is drawn again, so each size ends
                // up between 3 and 9.
                horz = RND.Next(10);
            }
            while (horz < 3);
            do
            {
                vert = RND.Next(10);
            }
            while (vert < 3);
            var uri = @"/Puzzle.xaml" + "?Mode1=" + horz + "&Mode2=" + vert + "&Time=" + true;
            NavigationService.Navigate(new Uri(uri, UriKind.Relative));

        }


    }
}
