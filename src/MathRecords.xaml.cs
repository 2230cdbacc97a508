/*
 * Shows ten stored entries as a numbered list each time the page is navigated to. OnNavigatedTo
 * calls ReadTXT, which reads the first ten lines of Data.txt from isolated storage. On first use
 * it instead creates that file filled with ten zeros. Entry i is then copied into the row pair for
 * position i + 1.
 */
namespace RALVITO
{
    using System;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Microsoft.Phone.Controls;

    public partial class MathRecords : PhoneApplicationPage
    {
        public MathRecords()
        {
            this.InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            string[] strArray = this.ReadTXT();
            // Each pass fills one fixed pair of controls: T1/B1 for position 1 up to T9/B9, with
            // T0/B0 holding position 10, labelled "10)".
            for (int i = 0; i < 10; i++)
            {
                switch (i)
                {
                    case 0:
                        this.T1.Text = Convert.ToString(i + 1) + ")";
                        this.B1.Text = strArray[i];
                        continue;

                    case 1:
                        this.T2.Text = Convert.ToString(i + 1) + ")";
                        this.B2.Text = strArray[i];
                        continue;

                    case 2:
                        this.T3.Text = Convert.ToString(i + 1) + ")";
                        this.B3.Text = strArray[i];
                        continue;

                    case 3:
                        this.T4.Text = Convert.ToString(i + 1) + ")";
                        this.B4.Text = strArray[i];
                        continue;

                    case 4:
                        this.T5.Text = Convert.ToString(i + 1) + ")";
                        this.B5.Text = strArray[i];
                        continue;

                    case 5:
                        this.T6.Text = Convert.ToString(i + 1) + ")";
                        this.B6.Text = strArray[i];
                        continue;

                    case 6:
                        this.T7.Text = Convert.ToString(i + 1) + ")";
                        this.B7.Text = strArray[i];
                        continue;

                    case 7:
                        this.T8.Text = Convert.ToString(i + 1) + ")";
                        this.B8.Text = strArray[i];
                        continue;

                    case 8:
                        this.T9.Text = Convert.ToString(i + 1) + ")";
                        this.B9.Text = strArray[i];
                        continue;

                    case 9:
                        this.T0.Text = Convert.ToString(i + 1) + ")";
                        this.B0.Text = strArray[i];
                        continue;
                }
            }
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Always returns a ten-element array. If Data.txt has fewer than ten lines, ReadLine
        /// returns null for the rest, so those entries are null.
        /// </summary>
        public string[] ReadTXT()
        {
            string[] strArray = new string[10];
            // The store is per application, so Data.txt here is the file in this app's own
            // storage.
            IsolatedStorageFile userStoreForApplication = IsolatedStorageFile.GetUserStoreForApplication();
            if (userStoreForApplication.FileExists("Data.txt"))
            {
                IsolatedStorageFileStream stream = userStoreForApplication.OpenFile("Data.txt", FileMode.Open, FileAccess.Read);
                // Disposing the reader also closes the isolated-storage stream, so the file is not
                // left open.
                using (StreamReader reader = new StreamReader(stream))
                {
                    for (int i = 0; i < 10; i++)
                    {
                        strArray[i] = reader.ReadLine();
                    }
                    return strArray;
                }
            }
            // The file did not exist, so it is created and the same ten "0" values are both
            // written and returned, giving a first visit the same result as later ones.
            IsolatedStorageFileStream stream2 = userStoreForApplication.OpenFile("Data.txt", FileMode.Create, FileAccess.Write);
            using (StreamWriter writer = new StreamWriter(stream2))
            {
                for (int j = 0; j < 10; j++)
                {
                    writer.WriteLine("0");
                    strArray[j] = "0";
                }
            }
            return strArray;
        }
    }
}
