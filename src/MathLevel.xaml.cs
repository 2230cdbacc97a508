/*
 * Lets the player pick a difficulty level for the arithmetic game and opens /Math.xaml with it.
 * OnNavigatedTo reads the game mode and the four operation flags from the query string into
 * fields, and relabels TB1 and TB2 to match that mode. Both tap handlers pass a control's Tag to
 * SetLevel. SetLevel combines the level's own settings with the stored fields to build the next
 * page's query string.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Threading;

namespace RALVITO
{
    public partial class MathLevel : PhoneApplicationPage
    {
        /// <summary>
        /// These operation switches are filled in OnNavigatedTo and passed on unchanged by
        /// SetLevel, where each bool becomes "True" or "False" in the query.
        /// </summary>
        bool Plus;
        bool Minus;
        bool Multiplication;
        bool Division;


        /// <summary>
        /// Holds the incoming Mode value. SetLevel sends it on as Gmode, because Mode in the
        /// outgoing query carries the level index instead.
        /// </summary>
        int mode;
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {

            IDictionary<string, string> QueryStrings = NavigationContext.QueryString;
            // Convert.ToByte throws OverflowException outside 0 to 255, so a stored mode is always
            // in that range.
            mode = Convert.ToByte(QueryStrings["Mode"]);
            Plus = Convert.ToBoolean(QueryStrings["Plus"]);
            Minus = Convert.ToBoolean(QueryStrings["Minus"]);
            Multiplication = Convert.ToBoolean(QueryStrings["Multiplication"]);
            Division = Convert.ToBoolean(QueryStrings["Division"]);
            // Modes 0 and 2 label the boxes with decimal place names. Any other mode, such as 1,
            // shows Integer in both.
            if(mode==0||mode==2)
            {
                TB1.Text = "Tenths";
                TB2.Text = "Hundredths";
            }
            else
            {
                TB1.Text = "Integer";
                TB2.Text = "Integer";
            }
            base.OnNavigatedTo(e);
        }
        public MathLevel()
        {
            InitializeComponent();
        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            SetLevel(Convert.ToInt32((sender as Button).Tag));
        }
        private void TextBlock_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            SetLevel(Convert.ToInt32((sender as TextBlock).Tag));
        }

        public void SetLevel(int i)
        {

            string URI = "";
            // In trial, level 0 builds exactly the same URI as case 0. Any other level in trial
            // stops at the message below and does not navigate.
            if(App.IsTrial&&i==0)
            {
                URI= "/Math.xaml" + "?Mode=" + 0 + "&Period=" + 10 + "&Plus=" + Plus + "&Minus=" + Minus + "&Multiplication=" + Multiplication + "&Division=" + Division + "&Max=" + 20 + "&Round=" + 0+"&Gmode="+mode;
                NavigationService.Navigate(new Uri(URI, UriKind.Relative));
                return;
            }
            if(App.IsTrial)
            {
                MessageBox.Show("It's only available in full version");
                return;
            }
            // Each level sends its own index as Mode along with its Max and Round, while Period
            // stays 10. For example, level 2 gives Max=500 and Round=1.
            switch (i)
            {
                case 0:
                    URI = "/Math.xaml" + "?Mode=" + 0 + "&Period=" + 10 + "&Plus=" + Plus + "&Minus=" + Minus + "&Multiplication=" + Multiplication + "&Division=" + Division + "&Max=" + 20 + "&Round=" + 0 + "&Gmode=" + mode;
                    break;
                case 1:
                    URI = "/Math.xaml" + "?Mode=" + 1 + "&Period=" + 10 + "&Plus=" + Plus + "&Minus=" + Minus + "&Multiplication=" + Multiplication + "&Division=" + Division + "&Max=" + 100 + "&Round=" + 0 + "&Gmode=" + mode;
                    break;
                case 2:
                    URI = "/Math.xaml" + "?Mode=" + 2 + "&Period=" + 10 + "&Plus=" + Plus + "&Minus=" + Minus + "&Multiplication=" + Multiplication + "&Division=" + Division + "&Max=" + 500 + "&Round=" + 1 + "&Gmode=" + mode;
                    break;
                case 3:
                    URI = "/Math.xaml" + "?Mode=" + 3 + "&Period=" + 10 + "&Plus=" + Plus + "&Minus=" + Minus + "&Multiplication=" + Multiplication + "&Division=" + Division + "&Max=" + 1000 + "&Round=" + 2 + "&Gmode=" + mode;
                    break;

            }
            NavigationService.Navigate(new Uri(URI, UriKind.Relative));
        }
    }
}
