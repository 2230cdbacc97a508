/*
 * Collects the tic-tac-toe settings and opens /TicTac.xaml with them. OnNavigatedTo stores the
 * incoming Mode, and the level buttons, radio buttons and rounds box fill in the other values. The
 * start button runs proverka first and builds the query string only after every check has passed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;


namespace RALVITO
{
    public partial class TicTacParametr : PhoneApplicationPage
    {
        int mode;
        /// <summary>
        /// Stays 0 until a level button is tapped, and proverka treats 0 as no level chosen.
        /// </summary>
        int level;
        int round;
        /// <summary>
        /// Decides who moves first, and stays 2 when no radio button has been checked.
        /// </summary>
        int firstBlood = 2;
        public TicTacParametr()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Returns false and shows a message on the first failed check, in order: level chosen,
        /// rounds entered, not below 1, parses as Int32.
        /// </summary>
        public bool proverka()
        {
            bool a=true;
            if (level == 0)
            {
                MessageBox.Show("Select difficulty level!");
                a = false;
                
                return a;
            }
            if (TB1.Text == "")
            {
                MessageBox.Show("Enter number of rounds!");
                a = false;
                return a;
            }
            // Any whole number below 1, such as "00" or "-2", is caught here.
            if (int.TryParse(TB1.Text, out int rounds) && rounds < 1)
            {
                MessageBox.Show("The number of rounds shouldn't be 0!");
                a = false;
                return a;
            }
            // Reached for text that is not a whole number, such as "2.5" or "abc", which the check
            // above skips. Convert.ToInt32 throws FormatException for such text, or
            // OverflowException for digits beyond Int32, and both lead to the message.
            try
            {
                int b = Convert.ToInt32(TB1.Text);
            }
            catch(Exception)
            {
                MessageBox.Show("The number of rounds must be an integer!");
                a = false;
                return a;
            }
            return a;
        }
        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            // One transparent brush clears both level buttons before the tapped one gets the
            // accent brush, so only one button looks selected.
            SolidColorBrush b = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            Button1.Background = b;
            Button2.Background = b;
            (sender as Button).Background = (SolidColorBrush)this.Resources["PhoneAccentBrush"];
            level = Convert.ToInt32((sender as Button).Tag);

        }

        
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (proverka())
            {
                // This conversion cannot throw, because proverka has already converted the same
                // text.
                round = Convert.ToInt32(TB1.Text);
                var uri = @"/TicTac.xaml" + "?Mode=" + mode + "&Level=" + level + "&Round=" + round + "&FirstBlood=" + firstBlood;
                NavigationService.Navigate(new Uri(uri, UriKind.Relative));
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            firstBlood = Convert.ToInt32((sender as RadioButton).Tag);
        }

    protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {

            IDictionary<string, string> QueryStrings = NavigationContext.QueryString;
            mode = Convert.ToInt32(QueryStrings["Mode"]);
                base.OnNavigatedTo(e);
        }
    }
}
