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
        private int fileNumber;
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
            IDictionary<string, string> queryString = base.NavigationContext.QueryString;
            this.TB1.Text = "Time: " + Convert.ToString(queryString["Time"]);
            this.Rtime = Convert.ToString(queryString["Time"]);
            // The record file key is Gmode followed by Mode, e.g. Gmode 1 and Mode 2 give "12", so
            // the file is Data12.txt.
            int num = Convert.ToInt32(queryString["Mode"]);
            int num2 = Convert.ToInt32(queryString["Gmode"]);
            string str = Convert.ToString(num2) + Convert.ToString(num);
            Random random = new Random();
            // Next(0x13) returns 0 to 18, which picks one of the tip files MathHelp/0.txt to
            // MathHelp/18.txt.
            this.fileNumber = random.Next(0x13);
            this.LoadTxt(this.fileNumber);
            // Gmode 3 never writes a record file, and a return to this page does not save it again.
            if (num2 != 3 && e.NavigationMode == NavigationMode.New)
            {
                string fileName = "Data" + str + ".txt";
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
            // Saved so the same time and tip reappear when the page is revisited.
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
            e.Cancel = true;
            base.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Keeps the five best times in ascending order, smallest first. A new time goes before the
        /// first stored time that is larger. Later entries shift down and the fifth is dropped. 100
        /// means the new time beat none of them. Example: stored 10,20,30,40,50 and new 25 give
        /// 10,20,25,30,40.
        /// </summary>
        private void saveRecord(string b, string fileName)
        {
            string[] strArray = this.ReadTXT(fileName);
            int[] numArray = new int[5];
            int num = this.AAAstrToInt(b);
            for (int i = 0; i < 5; i++)
            {
                numArray[i] = this.AAAstrToInt(strArray[i]);
            }
            int index = 100;
            for (int j = 0; j < 5; j++)
            {
                if (num < numArray[j])
                {
                    index = j;
                    break;
                }
            }
            if (index != 100)
            {
                // This runs from the end downward so no entry is overwritten before it is moved.
                for (int k = 3; k >= index; k--)
                {
                    numArray[k + 1] = numArray[k];
                }
                numArray[index] = num;
            }
            for (int m = 0; m < 5; m++)
            {
                strArray[m] = this.AAAintToStr(numArray[m]);
            }
            this.WriteTXT(strArray, fileName);
        }

        /// <summary>
        /// Expects the layout "MM:SS:mmm" and takes the digits at positions 0,1,3,4,6,7,8. For
        /// example, "01:23:456" becomes 123456. Fixed widths keep the integer order the same as the
        /// time order.
        /// </summary>
        private int AAAstrToInt(string strTime)
        {
            string str = strTime;
            string str2 = str[0].ToString() + str[1] + str[3] + str[4] + str[6] + str[7] + str[8];
            int num = Convert.ToInt32(str2);
            return num;
        }

        /// <summary>
        /// This is the inverse of AAAstrToInt. It pads to seven digits by length, e.g. 123456 (6
        /// digits) gives "01:23:456". Any length outside 1 to 7 returns "".
        /// </summary>
        private string AAAintToStr(int strInt)
        {
            string str = Convert.ToString(strInt);
            string str2 = "";
            int length = str.Length;
            switch (length)
            {
                case 1:
                    str2 = "00:00:00" + str[0];
                    return str2;

                case 2:
                    str2 = "00:00:0" + str[0] + str[1];
                    return str2;

                case 3:
                    str2 = "00:00:" + str[0] + str[1] + str[2];
                    return str2;

                case 4:
                    str2 = "00:0" + str[0] + ":" + str[1] + str[2] + str[3];
                    return str2;

                case 5:
                    str2 = "00:" + str[0] + str[1] + ":" + str[2] + str[3] + str[4];
                    return str2;

                case 6:
                    str2 = "0" + str[0] + ":" + str[1] + str[2] + ":" + str[3] + str[4] + str[5];
                    return str2;

                case 7:
                    str2 = str[0].ToString() + str[1] + ":" + str[2] + str[3] + ":" + str[4] + str[5] + str[6];
                    return str2;
            }
            return str2;
        }

        private string DP(char a)
        {
            int num = Convert.ToInt32(a);
            string str = Convert.ToString(num);
            return str;
        }

        /// <summary>
        /// Reads exactly five lines. A missing file is created with five "59:00:000" placeholders,
        /// so any real time under that ranks.
        /// </summary>
        public string[] ReadTXT(string fileName)
        {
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
