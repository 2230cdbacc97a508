/*
 * Shows twelve score tables of five entries each, read from isolated storage, and sends the back
 * key to the main page. OnNavigatedTo calls ReadTXT once for each file from Data00.txt to
 * Data23.txt. The first digit, 0–2, picks the control suffix 1–3, and the second digit, 0–3, picks
 * the easy, norm, hard or vh set. ReadTXT always returns five strings and creates a missing file
 * filled with "59:00:000", so every table has text before any score is saved. Each entry is shown
 * as its 1-based rank, a parenthesis and the stored line.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using Microsoft.Phone.Controls;

namespace RALVITO
{
    public partial class Mathecords1 : PhoneApplicationPage
    {
        public Mathecords1()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Data00.txt fills easy1_1 to easy1_5. The switch only maps the loop index to the
            // matching TextBlock, so i = 0 with the default line gives "  1) 59:00:000". The index
            // also supplies the rank through i + 1.
            string[] scores = ReadTXT("Data00.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    // The indent differs by table: two spaces for easy and hard, four for norm and
                    // vh. Editing one prefix changes only that table's entries.
                    case 0: { easy1_1.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { easy1_2.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { easy1_3.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { easy1_4.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { easy1_5.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }
            // Data01.txt goes to norm1_1 to norm1_5 with the four-space prefix. scores is
            // reassigned, so the previous file's array is no longer used.
            scores = ReadTXT("Data01.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { norm1_1.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { norm1_2.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { norm1_3.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { norm1_4.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { norm1_5.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }

            // Data02.txt goes to the hard1 controls with the two-space prefix.
            scores = ReadTXT("Data02.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { hard1_1.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { hard1_2.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { hard1_3.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { hard1_4.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { hard1_5.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }

            // Data03.txt fills the vh1 controls and completes the four tables that share suffix 1.
            scores = ReadTXT("Data03.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { vh1_1.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { vh1_2.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { vh1_3.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { vh1_4.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { vh1_5.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }

            // Files whose first digit is 1 start the suffix-2 group. Data10.txt fills easy2_1 to
            // easy2_5, and the next three files follow the same order as the suffix-1 group.
            scores = ReadTXT("Data10.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { easy2_1.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { easy2_2.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { easy2_3.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { easy2_4.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { easy2_5.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }
            // Data11.txt goes to the norm2 controls with the four-space prefix.
            scores = ReadTXT("Data11.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { norm2_1.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { norm2_2.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { norm2_3.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { norm2_4.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { norm2_5.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }

            // Data12.txt goes to the hard2 controls with the two-space prefix.
            scores = ReadTXT("Data12.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { hard2_1.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { hard2_2.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { hard2_3.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { hard2_4.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { hard2_5.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }

            // Data13.txt fills the vh2 controls and completes the suffix-2 group.
            scores = ReadTXT("Data13.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { vh2_1.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { vh2_2.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { vh2_3.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { vh2_4.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { vh2_5.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }

            // Files whose first digit is 2 fill the suffix-3 group. Data20.txt goes to easy3_1 to
            // easy3_5.
            scores = ReadTXT("Data20.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { easy3_1.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { easy3_2.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { easy3_3.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { easy3_4.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { easy3_5.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }

            // Data21.txt goes to the norm3 controls with the four-space prefix.
            scores = ReadTXT("Data21.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { norm3_1.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { norm3_2.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { norm3_3.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { norm3_4.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { norm3_5.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }

            // Data22.txt goes to the hard3 controls with the two-space prefix.
            scores = ReadTXT("Data22.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { hard3_1.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { hard3_2.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { hard3_3.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { hard3_4.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { hard3_5.Text = "  " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }

            // Data23.txt fills the vh3 controls and is the twelfth and last file read on each
            // visit.
            scores = ReadTXT("Data23.txt");
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: { vh3_1.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 1: { vh3_2.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 2: { vh3_3.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 3: { vh3_4.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                    case 4: { vh3_5.Text = "    " + Convert.ToString(i + 1) + ") " + scores[i]; break; }
                }
            }

            // The base call runs only after all twelve tables are filled.
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Returns exactly five entries for one file. An existing file is read line by line. If it
        /// has fewer than five lines, ReadLine returns null for the rest, and concatenating null in
        /// OnNavigatedTo shows only the rank, such as "  4) ". Lines after the fifth are never
        /// read.
        /// </summary>
        public string[] ReadTXT(string fileName)
        {
            string[] result = new string[5];
            IsolatedStorageFile userDirectory =
            IsolatedStorageFile.GetUserStoreForApplication();

            if (userDirectory.FileExists(fileName))
            {
                IsolatedStorageFileStream input =
                userDirectory.OpenFile(fileName, FileMode.Open, FileAccess.Read);
                using (StreamReader reader = new StreamReader(input))
                {
                    for (int i = 0; i < 5; i++)
                    {
                        result[i] = reader.ReadLine();
                    }
                }
            }
            else
            {
                // A missing file is created with five "59:00:000" lines, and the same values are
                // returned. On the next visit the file exists, so the first branch reads those
                // lines back.
                IsolatedStorageFileStream output =
                userDirectory.OpenFile(fileName, FileMode.OpenOrCreate, FileAccess.Write);
                using (StreamWriter writer = new StreamWriter(output))
                {
                    for (int i = 0; i < 5; i++)
                    {
                        writer.WriteLine("59:00:000");
                        result[i] = "59:00:000";
                    }
                }
            }
            // The store is disposed only after both branches have finished with it. Their streams
            // are already closed, because disposing the StreamReader or StreamWriter also closes
            // the stream it wraps.
            userDirectory.Dispose();
            return result;
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancels the default back action and navigates to MainPage.xaml as a new navigation,
            // instead of returning through the back stack.
            e.Cancel = true;
            NavigationService.Navigate(new System.Uri("/MainPage.xaml", UriKind.Relative));
        }
    }
}
