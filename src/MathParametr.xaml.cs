/*
 * Collects settings for a math quiz, checks them and, when they pass, opens /Math.xaml with them
 * in the query string. Button_Click runs proverka first, which stops at the first failed check and
 * shows a message. The trial test blocks navigation only after every check has passed. TB3 works
 * as a three-way toggle: TB3_Click cycles its Tag, which is both the index into roundLabels for
 * its caption and the Round value that gets sent.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;
using System.Windows.Resources;


namespace RALVITO
{
    public partial class MathParametr : PhoneApplicationPage
    {
        /// <summary>
        /// Captions for the rounding toggle, indexed by the TB3.Tag values 0 to 2.
        /// </summary>
        string[] roundLabels = new string[3];
        public MathParametr()
        {
            roundLabels[0] = "Integer";
            roundLabels[1] = "Tenths";
            roundLabels[2] = "Hundredths";

            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (proverka())
            {
                if (App.IsTrial)
                {
                    MessageBox.Show("It's only available in full version");
                    return;
                }
                // Mode and Gmode are both fixed at 3. The check boxes' nullable IsChecked values
                // format as True or False, or as empty text if null. Period and Max pass the raw
                // box text, which proverka has already confirmed parses as an integer. Round
                // carries the Tag, so the value sent matches the caption shown.
                string uri = "/Math.xaml" + string.Format("?Mode={0}&Period={1}&Plus={2}&Minus={3}&Multiplication={4}&Division={5}&Max={6}&Round={7}&Gmode={8}", 3, TB1.Text, this.CB1.IsChecked, this.CB2.IsChecked, this.CB3.IsChecked, this.CB4.IsChecked, this.TB2.Text, this.TB3.Tag, 3);
                base.NavigationService.Navigate(new Uri(uri, UriKind.Relative));
            }
        }

        public bool proverka()
        {
            bool flag = true;

            // Comparing with == false means a check box whose IsChecked is null does not count as
            // unchecked here.
            if (this.CB1.IsChecked == false && this.CB2.IsChecked == false && this.CB3.IsChecked == false && this.CB4.IsChecked == false)
            {
                MessageBox.Show("Select at least one math operation!");
                flag = false;
                return flag;
            }
            // Empty texts are caught first, so they get their own message instead of the integer
            // message below.
            if (TB1.Text == "")
            {
                MessageBox.Show("Enter the number of math questions!");
                flag = false;
                return flag;
            }
            if (TB2.Text == "")
            {
                MessageBox.Show("Enter the max number!");
                flag = false;
                return flag;
            }
            // Any whole number below 1, such as "00" or "-3", gets the 0 message, and "01" the 1
            // message.
            if (int.TryParse(this.TB1.Text, out int questions) && questions < 1)
            {
                MessageBox.Show("The number of questions should not be 0!");
                flag = false;
                return flag;
            }
            // If TB1 is not an integer, TryParse above has left questions at 0, so this check
            // passes and the Convert call below reports it.
            if (questions == 1)
            {
                MessageBox.Show("The number of questions shouldn't be 1!");
                flag = false;
                return flag;
            }
            try
            {
                // Convert.ToInt32 throws for text like "5a" and for values outside the Int32
                // range, and both cases land in the catch.
                Convert.ToInt32(this.TB1.Text);
            }
            catch (Exception)
            {
                MessageBox.Show("The number of questions must be an integer!");
                flag = false;
                return flag;
            }

            // Each of the texts "0" to "3" is rejected separately by exact match, then any whole
            // number below five, such as "04" or "-7", before the integer parse.
            if (this.TB2.Text == "0")
            {
                MessageBox.Show("The maximum number mustn't be less than five!");
                flag = false;
                return flag;
            }

            if (this.TB2.Text == "1")
            {
                MessageBox.Show("The maximum number mustn't be less than five!");
                flag = false;
                return flag;
            }

            if (this.TB2.Text == "2")
            {
                MessageBox.Show("The maximum number mustn't be less than five!");
                flag = false;
                return flag;
            }

            if (this.TB2.Text == "3")
            {
                MessageBox.Show("The maximum number mustn't be less than five!");
                flag = false;
                return flag;
            }

            if (int.TryParse(this.TB2.Text, out int max) && max < 5)
            {
                MessageBox.Show("The maximum number mustn't be less than five!");
                flag = false;
                return flag;
            }
            
            // This is reached only when TB2 is not a number below five. Text such as "abc" fails
            // here with the integer message, while "10" passes.
            try
            {
                Convert.ToInt32(this.TB2.Text);
            }
            catch (Exception)
            {
                MessageBox.Show("The maximum number must be an integer!");
                flag = false;
                return flag;
            }

            // flag is still true here, since each failing check returns early.
            return flag;
        }

        private void TB3_Click(object sender, RoutedEventArgs e)
        {
            // Cycles the Tag 0 → 1 → 2 → 0, then shows the matching label from roundLabels.
            if (Convert.ToInt32(TB3.Tag) == 2)
            {
                TB3.Tag = 0;
            }
            else
            {
                TB3.Tag = Convert.ToInt32(TB3.Tag) + 1;
            }
            TB3.Content = roundLabels[Convert.ToInt32(TB3.Tag)];
        }
    }
}
