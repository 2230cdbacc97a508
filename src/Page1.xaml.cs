/*
 * Runs a timed arithmetic drill. The query string sets how many questions to ask, which of the
 * four operations are allowed, the operand limit and the decimal places, and the TB1 button
 * reveals the keypad and starts a stopwatch. Mode1 shows each question built by getRandom and
 * stores its expected answer in otv. Each keypad press adds to the typed answer, and a match
 * vibrates and either asks the next question or opens MathResult.xaml with the elapsed time. The
 * settings, the question count and the shown time are saved to the application state on leaving
 * and read back on a back navigation.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Resources;
using Microsoft.Phone.Shell;
using System.Windows.Threading;
using System.Threading;
using System.ComponentModel;
using Microsoft.Devices;

namespace RALVITO
{
    public partial class Page1 : PhoneApplicationPage
    {
        
        #region Fields 

        #region Menu
        /// <summary>
        /// Expected answer of the current question, compared as a string with what the player has
        /// typed.
        /// </summary>
        double otv;
        #endregion

        #region Transfer

        int Period=0; //Текущий период
        /// <summary>
        /// Number of questions in a round; the round ends when Period equals it.
        /// </summary>
        int Per;
        /// <summary>
        /// Operations getRandom may pick. At least one of the four must be true, or its selection
        /// loop never ends.
        /// </summary>
        bool Plus;
        bool Minus;
        bool Multiplication;
        bool Division;
        /// <summary>
        /// Exclusive upper bound for operands, which are drawn from 1 to Max-1, so Max must be at
        /// least 3 for two distinct operands to exist.
        /// </summary>
        int Max;
        /// <summary>
        /// Decimal places added to addition and subtraction operands: 1 gives tenths, 2 gives
        /// hundredths, and any other value gives none.
        /// </summary>
        int roundI;
        /// <summary>
        /// mode and Gmode are only passed on to the result page and kept in the saved state.
        /// </summary>
        int mode;
        int Gmode;
        #endregion

        #region Tile

        bool haveValidTileImages = false;
        #endregion

        #endregion

        /// <summary>
        /// Stopwatch: each tick of dt measures the time since startDt into ts and redraws the time
        /// fields.
        /// </summary>
        private DispatcherTimer dt = new DispatcherTimer();
        private DateTime startDt = new DateTime();
        private TimeSpan ts = new TimeSpan();
        /// <summary>
        /// Carries the page values across a navigation away and back: written in OnNavigatedFrom,
        /// read in OnNavigatedTo.
        /// </summary>
        PhoneApplicationService appService = PhoneApplicationService.Current;
        
        public Page1()
        {
            InitializeComponent();
         }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            

            // Every key read below must be in the query string, or the dictionary indexer throws;
            // Mode must also fit in a byte.
            IDictionary<string, string> queryStrings = this.NavigationContext.QueryString;

            //Menu
            mode = Convert.ToByte(queryStrings["Mode"]);

            //Transfer
            Per = Convert.ToInt32(queryStrings["Period"]);
            Plus = Convert.ToBoolean(queryStrings["Plus"]);
            Minus = Convert.ToBoolean(queryStrings["Minus"]);
            Multiplication = Convert.ToBoolean(queryStrings["Multiplication"]);
            Division = Convert.ToBoolean(queryStrings["Division"]);
            Max = Convert.ToInt32(queryStrings["Max"]);
            roundI = Convert.ToInt32(queryStrings["Round"]);
            Gmode = Convert.ToInt32(queryStrings["Gmode"]);
            // Until TB1 is pressed, the start button stays visible and the stopwatch shows zero.
            TB1.Opacity = 1;
            txtMin.Text = txtSec.Text = "00";
            txtMili.Text = "000";
            // On a return after a suspend, the saved state takes precedence over the query values,
            // including the sum count reached and the shown time. The keypad is shown again because
            // the Start button is not pressed in this case.
            if (e.NavigationMode == NavigationMode.Back && appService.State.ContainsKey("Per"))
            {
                mode = (int)appService.State["mode"];
                Gmode = (int)appService.State["Gmode"];
                Per = (int)appService.State["Per"];
                Plus = (bool)appService.State["Plus"];
                Minus = (bool)appService.State["Minus"];
                Multiplication = (bool)appService.State["Multiplication"];
                Division = (bool)appService.State["Division"];
                Max = (int)appService.State["Max"];
                roundI = (int)appService.State["RoundI"];
                Period = (int)appService.State["Period"];
                txtMin.Text = (string)appService.State["Min"];
                txtSec.Text = (string)appService.State["Sec"];
                txtMili.Text = (string)appService.State["Mili"];
                Button1.Visibility = Visibility.Visible;
                Button2.Visibility = Visibility.Visible;
                Button3.Visibility = Visibility.Visible;
                Button4.Visibility = Visibility.Visible;
                Button5.Visibility = Visibility.Visible;
                Button6.Visibility = Visibility.Visible;
                Button7.Visibility = Visibility.Visible;
                Button8.Visibility = Visibility.Visible;
                Button9.Visibility = Visibility.Visible;
                Button10.Visibility = Visibility.Visible;
                Button11.Visibility = Visibility.Visible;
                Button12.Visibility = Visibility.Visible;
                Button13.Visibility = Visibility.Visible;
            }

            base.OnNavigatedTo(e);

        }

      
        /// <summary>
        /// Starts a round: it resets and starts the stopwatch, clears the answer box, raises Period
        /// from 0 (set by TB1_Click) to 1 and draws the first question.
        /// </summary>
        public void MainMode()
        {
            timerStart();
            otvet.Text = "";
            Period += 1;
            Mode1();
        }
        #region Modes

        public void Mode1()
        {
                           
                // The round-end check comes before a new question is drawn, and the bonus is
                // computed from the displayed time text, not from ts.
                if (Period == Per)
                {
                    // Minutes weigh 100000 and seconds 1000 on top of milliseconds; for 01:05:250
                    // that gives 250 + 5000 + 100000 = 105250.
                    double BonusD = (Convert.ToInt32(txtMili.Text) + Convert.ToInt32(txtSec.Text) * 1000 + Convert.ToInt32(txtMin.Text) * 100000);
                    // Continuing the example with Per 10: 105250 / 40 * 10 = 26312.5, which
                    // Math.Round turns into 26312 because it rounds halves to even.
                    BonusD = (Math.Round(BonusD / 40 * Per));
                    int Bonus = Convert.ToInt32(BonusD);
                    // The time goes to the result page as the three displayed fields joined with
                    // colons, such as 01:05:250.
                    string uri = @"/MathResult.xaml" + String.Format("?Time={0}&Per={1}&Bonus={2}&Mode={3}&Gmode={4}", txtMin.Text+':'+txtSec.Text+':'+txtMili.Text, Per, Bonus, mode, Gmode);
                    NavigationService.Navigate(new Uri(uri, UriKind.Relative));
                    return;
                }
                // a[0] and a[1] are the operands and a[2] is the operation code from 0 to 3.
                double[] a = getRandom();
               switch (Convert.ToInt32(a[2]))
               {
                   case 0:

                       vopros.Text = string.Format("{0}{2}{1}", a[0], a[1], '+');
                       otv = a[0] + a[1];
                       break;

                   case 1:

                       vopros.Text = string.Format("{0}{2}{1}", a[0], a[1], '-');
                       otv = a[0] - a[1];
                       break;

                   case 2:

                       vopros.Text = string.Format("{0}{2}{1}", a[0], a[1], '*');
                       otv = a[0] * a[1];
                       break;

                   case 3:

                       vopros.Text = string.Format("{0}{2}{1}", a[0], a[1], '/');
                       // getRandom makes a[0] a multiple of a[1], so the quotient is whole, for
                       // example 12/4 = 3.
                       otv = a[0] / a[1];
                       break;
               }
           

        }
        /// <summary>
        /// Returns the two operands and an operation code. The code is drawn again until its flag
        /// is on, then whole operands are drawn in 1 to Max-1, and + or - may get a fraction.
        /// </summary>
        public double[] getRandom()
        {
            Random r = new Random();
            double[] a = new double[3];
            bool ForBreak = false;
            do
            {
                // Rejection sampling: draw one of four codes and repeat while that operation's
                // flag is false.
                a[2]=r.Next(4);
                switch (Convert.ToInt32(a[2]))
                {
                    case 0:
                        if (Plus == false)
                            ForBreak = true;
                        else
                            ForBreak = false;
                        break;
                    case 1:
                        if (Minus == false)
                            ForBreak = true;
                        else
                            ForBreak = false;
                        break;
                    case 2:
                        if (Multiplication == false)
                            ForBreak = true;
                        else
                            ForBreak = false;
                        break;
                    case 3:
                        if (Division == false)
                            ForBreak = true;
                        else
                            ForBreak = false;
                        break;
                }
            }
            while (ForBreak == true);
            if (a[2] == 3)
            {
                do
                {
                    a[0] = r.Next(Max);
                }
                while (a[0]==0.0);
                do
                {
                    do
                    {
                        a[1] = r.Next(Max);
                    }
                    while (a[1]==0.0);
                    // Only a distinct pair where the divisor divides the dividend is kept.
                    // Otherwise both are drawn again; with Max 10, 8 and 4 pass while 7 and 3 are
                    // redrawn.
                    if (a[0] != a[1])
                        if (a[0] % a[1] == 0)
                            break;
                    do
                    {
                        a[0] = r.Next(Max);
                    }
                    while (a[0] == 0.0);
                }
                while (true);
            }
            else
            {
                // For +, - and *, two nonzero operands are drawn until they differ.
                do
                {
                    do
                    {
                        a[0] = r.Next(Max);
                    }
                    while (a[0] == 0.0);
                    do
                    {
                        a[1] = r.Next(Max);
                    }
                    while (a[1] == 0.0);
                }
                while (a[0] == a[1]);
            }
            // Fractions are added only for + and -, so products and quotients stay whole.
            if (a[2] != 3 && a[2] != 2)
            {
                double kopez = 0;
                // With roundI 1, r.Next(9) gives 0 to 8, so 0.0 to 0.8 is added; with 2, it adds
                // 0.00 to 0.98. For example, 7 plus a draw of 3 gives 7.3.
                switch (roundI)
                {
                    case 1:
                        kopez = r.Next(9);
                        kopez = kopez * 0.1;
                        break;
                    case 2:
                        kopez = r.Next(99);
                        kopez = kopez * 0.01;
                        break;
                }
                a[0] = a[0] + kopez;
                // The second operand gets its own fraction, drawn separately from the first.
                switch (roundI)
                {
                    case 1:
                        kopez = r.Next(9);
                        kopez = kopez * 0.1;
                        break;
                    case 2:
                        kopez = r.Next(99);
                        kopez = kopez * 0.01;
                        break;
                }
                a[1] = a[1] + kopez;
            }
            return a;
        }
        #endregion
       
        #region Timer
        /// <summary>
        /// Resets the display and captures startDt before starting. The 1 ms interval asks for
        /// ticks as often as the dispatcher allows, and each call adds another Tick handler.
        /// </summary>
        public void timerStart()
        {
            dt.Interval = new TimeSpan(0, 0, 0, 0, 1);
            dt.Tick += new EventHandler(dt_Tick);
            txtMin.Text = txtSec.Text = "00";
            txtMili.Text = "000";
            startDt = DateTime.Now;
            dt.Start();
        }
        private void dt_Tick(object sender, EventArgs e)
        {
            // Only the Minutes component of the TimeSpan is shown, so hours drop out of the
            // display.
            this.ts = System.DateTime.Now.Subtract(startDt);
            txtMin.Text = this.ts.Minutes.ToString();
            txtSec.Text = this.ts.Seconds.ToString();
            txtMili.Text = this.ts.Milliseconds.ToString();
            // Zero padding: 4 s gives "04", while 7 ms gives "007" and 45 ms gives "045".
            if (txtMin.Text.Length == 1) txtMin.Text = "0" + txtMin.Text;
            if (txtSec.Text.Length == 1) txtSec.Text = "0" + txtSec.Text;
            if (txtMili.Text.Length == 1) txtMili.Text = "00" + txtMili.Text;
            if (txtMili.Text.Length == 2) txtMili.Text = "0" + txtMili.Text;
        }  
          #endregion
        /// <summary>
        /// Adds the pressed button's Tag to the typed answer and checks after every press, so no
        /// submit key is needed. For otv 12, pressing 1 then 2 matches.
        /// </summary>
        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            otvet.Text += (sender as Button).Tag;

            if (Convert.ToString(otv) == otvet.Text)
            {
                
                VibrateController vibrate = VibrateController.Default;
                vibrate.Start(TimeSpan.FromMilliseconds(100));
                // On the last question the bonus is 0, and the timer is stopped before leaving.
                if (Period == Per)
                {
                    string uri = @"/MathResult.xaml" + String.Format("?Time={0}&Per={1}&Bonus={2}&Mode={3}&Gmode={4}", txtMin.Text + ':' + txtSec.Text + ':' + txtMili.Text, Per, 0, mode,Gmode);
                    dt.Stop();
                    NavigationService.Navigate(new Uri(uri, UriKind.Relative));
                    return;
                }
                // When this is not the last question, the answer box is cleared, the next question
                // is drawn and the counter goes up.
                otvet.Text = "";
                otv = 0;
                Mode1();
                Period++;
            }
          
        }

        /// <summary>
        /// Clears the typed answer so the player can retype it.
        /// </summary>
        private void Button11_Click(object sender, RoutedEventArgs e)
        {
            otvet.Text = "";
        }

        /// <summary>
        /// Shrinks TB1 to 1x1 and makes it transparent, shows the thirteen keypad buttons, resets
        /// the counter and starts the round through MainMode.
        /// </summary>
        private void TB1_Click(object sender, RoutedEventArgs e)
        {
            TB1.Opacity = 0;
            TB1.Width = 1;
            TB1.Height = 1;
            Button1.Visibility = Visibility.Visible;
            Button2.Visibility = Visibility.Visible;
            Button3.Visibility = Visibility.Visible;
            Button4.Visibility = Visibility.Visible;
            Button5.Visibility = Visibility.Visible;
            Button6.Visibility = Visibility.Visible;
            Button7.Visibility = Visibility.Visible;
            Button8.Visibility = Visibility.Visible;
            Button9.Visibility = Visibility.Visible;
            Button10.Visibility = Visibility.Visible;
            Button11.Visibility = Visibility.Visible;
            Button12.Visibility = Visibility.Visible;
            Button13.Visibility = Visibility.Visible;
            Period = 0;
            MainMode();
        }
        
        #region GUI
        /// <summary>
        /// Both paths cancel the default back navigation. On OK, the timer is stopped and the page
        /// navigates forward to MainPage instead.
        /// </summary>
        private void PhoneApplicationPage_BackKeyPress(object sender, CancelEventArgs e)
        {
            MessageBoxResult res = MessageBox.Show("Do you really want to quit?", "Exit", MessageBoxButton.OKCancel);
            if (res == MessageBoxResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            dt.Stop();
            e.Cancel = true;
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
        /// <summary>
        /// Saves on every departure, including the one to the result page. The keys must match
        /// those read in OnNavigatedTo, such as "RoundI" for roundI.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs args)
        {

            appService.State["mode"] = mode;
            appService.State["Gmode"] = Gmode;
            appService.State["Per"] = Per;
            appService.State["Plus"] = Plus;
            appService.State["Minus"] = Minus;
            appService.State["Multiplication"] = Multiplication;
            appService.State["Division"] = Division;
            appService.State["Max"] = Max;
            appService.State["RoundI"] = roundI;
            appService.State["Period"] = Period;
            appService.State["Min"] = txtMin.Text;
            appService.State["Sec"] = txtSec.Text;
            appService.State["Mili"] = txtMili.Text;
            
            base.OnNavigatedFrom(args);


        }
        #endregion
       
    }
}
