/*
 * Shows the finishing time of a math quiz with a random help text, and keeps a per-mode list of
 * the five lowest times in isolated storage. OnNavigatedTo reads Time, Mode and Gmode from the
 * query string and loads a tip. On a new visit it passes the time to saveRecord, which reads the
 * list with ReadTXT, converts the times to integers with TimeToInt, inserts the new one, and
 * writes back through IntToTime and WriteTXT. The time and tip number go into
 * PhoneApplicationService state on leaving and return from it on a back navigation.
 */
namespace RALVITO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.Windows.Navigation;
    using System.Windows.Resources;
    using Microsoft.Phone.Controls;

    public partial class MathResult : PhoneApplicationPage
    {
        /// <summary>
        /// Index of the shown tip file, saved in OnNavigatedFrom so a back navigation can load the
        /// same one.
        /// </summary>
        private int fileNumber;
        /// <summary>
        /// Application-wide state dictionary that keeps values after the page is left, letting
        /// OnNavigatedTo restore the time and tip.
        /// </summary>
        private Microsoft.Phone.Shell.PhoneApplicationService appService = Microsoft.Phone.Shell.PhoneApplicationService.Current;
        private string Rtime;

        public MathResult()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            base.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Reading a missing key from this dictionary throws, so Time, Mode and Gmode must all
            // be present in the URI.
            IDictionary<string, string> queryString = base.NavigationContext.QueryString;
            this.TB1.Text = "Time: " + queryString["Time"];
            this.Rtime = queryString["Time"];
            int mode = Convert.ToInt32(queryString["Mode"]);
            int gmode = Convert.ToInt32(queryString["Gmode"]);
            // The key joins Gmode then Mode as text, e.g. Gmode 1 and Mode 2 give "12" and the
            // record file Data12.txt.
            string key = Convert.ToString(gmode) + Convert.ToString(mode);
            Random random = new Random();
            // Next(19) returns 0 to 18, which picks one of the tip files MathHelp/0.txt to
            // MathHelp/18.txt.
            this.fileNumber = random.Next(19);
            this.LoadTxt(this.fileNumber);
            // Gmode 3 never writes a record file, and a return to this page does not save it again.
            if (gmode != 3 && e.NavigationMode == NavigationMode.New)
            {
                string fileName = "Data" + key + ".txt";
                this.saveRecord(this.Rtime, fileName);
            }
            // When returning to this page, the saved time and tip replace the fresh random tip.
            if (e.NavigationMode == NavigationMode.Back && this.appService.State.ContainsKey("time"))
            {
                this.TB1.Text = "Time: " + ((string)this.appService.State["time"]);
                this.fileNumber = (int)this.appService.State["fileNumber"];
                this.LoadTxt(this.fileNumber);
            }
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs args)
        {
            this.appService.State["time"] = this.Rtime;
            this.appService.State["fileNumber"] = this.fileNumber;
            base.OnNavigatedFrom(args);
        }

        private void LoadTxt(int file)
        {
            Uri uriResult = new Uri("MathHelp/" + file + ".txt", UriKind.Relative);
            StreamResourceInfo resourceStream = Application.GetResourceStream(uriResult);
            Stream stream = resourceStream.Stream;
            using (StreamReader reader = new StreamReader(stream))
            {
                this.MathText.Text = reader.ReadToEnd();
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            base.NavigationService.Navigate(new Uri("/MathRecords.xaml", UriKind.Relative));
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, CancelEventArgs e)
        {
            // Cancelling stops the normal back step, and MainPage is then opened as a new
            // navigation instead.
            e.Cancel = true;
            base.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void saveRecord(string time, string fileName)
        {
            // times and numbers hold the same five entries, lowest first, in the order earlier
            // calls wrote them.
            string[] times = this.ReadTXT(fileName);
            int[] numbers = new int[5];
            int number = this.TimeToInt(time);
            for (int i = 0; i < 5; i++)
            {
                numbers[i] = this.TimeToInt(times[i]);
            }
            // 100 marks that no slot was found. Any value outside 0 to 4 would do, since the loop
            // below only sets 0 to 4.
            int index = 100;
            for (int j = 0; j < 5; j++)
            {
                // Strict less-than places a time equal to an existing one after it. A time not
                // lower than any of the five leaves index at 100.
                if (number < numbers[j])
                {
                    index = j;
                    break;
                }
            }
            if (index != 100)
            {
                // Shifts the entries from index to 3 down one place, dropping the old fifth. E.g.
                // [100,200,300,400,500] with 250 gives index 2 and then [100,200,250,300,400].
                for (int k = 3; k >= index; k--)
                {
                    numbers[k + 1] = numbers[k];
                }
                numbers[index] = number;
            }
            for (int m = 0; m < 5; m++)
            {
                times[m] = this.IntToTime(numbers[m]);
            }
            // The file is rewritten even when the list did not change.
            this.WriteTXT(times, fileName);
        }

        private int TimeToInt(string time)
        {
            // Takes characters 0,1,3,4,6,7,8, skipping the colons, so "01:23:456" gives "0123456"
            // and then 123456. A text shorter than nine characters throws. The fixed widths make
            // the integers sort in the same order as the times.
            string digits = time[0].ToString() + time[1] + time[3] + time[4] + time[6] + time[7] + time[8];
            return Convert.ToInt32(digits);
        }

        /// <summary>
        /// This is the inverse of TimeToInt. It pads to seven digits by length, e.g. 123456 (6
        /// digits) gives "01:23:456". Any length outside 1 to 7 returns "".
        /// </summary>
        private string IntToTime(int number)
        {
            string str = Convert.ToString(number);
            switch (str.Length)
            {
                case 1:
                    return "00:00:00" + str[0];

                case 2:
                    return "00:00:0" + str[0] + str[1];

                case 3:
                    return "00:00:" + str[0] + str[1] + str[2];

                case 4:
                    return "00:0" + str[0] + ":" + str[1] + str[2] + str[3];

                case 5:
                    return "00:" + str[0] + str[1] + ":" + str[2] + str[3] + str[4];

                case 6:
                    return "0" + str[0] + ":" + str[1] + str[2] + ":" + str[3] + str[4] + str[5];

                case 7:
                    return str[0].ToString() + str[1] + ":" + str[2] + str[3] + ":" + str[4] + str[5] + str[6];
            }
            return "";
        }

        private string DP(char a)
        {
            // Convert.ToInt32 on a char gives its UTF-16 code, so '5' returns "53", not "5".
            int num = Convert.ToInt32(a);
            string str = Convert.ToString(num);
            return str;
        }

        public string[] ReadTXT(string fileName)
        {
            // Returns five lines. Missing lines come back null, and TimeToInt throws on a null
            // entry.
            string[] strArray = new string[5];
            IsolatedStorageFile userStoreForApplication = IsolatedStorageFile.GetUserStoreForApplication();
            if (userStoreForApplication.FileExists(fileName))
            {
                IsolatedStorageFileStream stream = userStoreForApplication.OpenFile(fileName, FileMode.Open, FileAccess.Read);
                using (StreamReader reader = new StreamReader(stream))
                {
                    for (int i = 0; i < 5; i++)
                    {
                        strArray[i] = reader.ReadLine();
                    }
                    return strArray;
                }
            }
            // A new file starts with five "59:00:000" entries, which TimeToInt turns into 5900000,
            // so any lower time takes their place.
            IsolatedStorageFileStream stream2 = userStoreForApplication.OpenFile(fileName, FileMode.Create, FileAccess.Write);
            using (StreamWriter writer = new StreamWriter(stream2))
            {
                for (int j = 0; j < 5; j++)
                {
                    writer.WriteLine("59:00:000");
                    strArray[j] = "59:00:000";
                }
            }
            return strArray;
        }

        public void WriteTXT(string[] str, string fileName)
        {
            IsolatedStorageFile userStoreForApplication = IsolatedStorageFile.GetUserStoreForApplication();
            // FileMode.Create replaces any existing file, so the old list is discarded before the
            // five entries are written.
            IsolatedStorageFileStream stream = userStoreForApplication.OpenFile(fileName, FileMode.Create, FileAccess.Write);
            using (StreamWriter writer = new StreamWriter(stream))
            {
                for (int i = 0; i < 5; i++)
                {
                    writer.WriteLine(str[i]);
                }
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            base.NavigationService.Navigate(new Uri("/Mathecords1.xaml", UriKind.Relative));
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            base.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
    }
}
