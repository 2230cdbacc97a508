using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;

namespace RALVITO
{
    public partial class Puzzle : PhoneApplicationPage
    {
        const string fileName = @"PuzzleDir\PuzzleFile.txt";

        int horz; // columns
        int vert; // rows
        int[,] board; // board[row, column]; 0 is the empty cell
        int emptyRow;
        int emptyCol;
        int moves;
        bool time;
        bool solved;
        Random r = new Random();

        private DispatcherTimer dt = new DispatcherTimer();
        private DateTime startDt = new DateTime();

        public Puzzle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// mode 0 starts a new game with the empty cell at emptyRow, emptyCol and mode 1 resumes the saved
        /// one, both App.horz x App.vert. Mode1, Mode2 and Time bring their own size and start the clock.
        /// Without a query a new App.horz x App.vert game starts with the empty cell top-left.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            IDictionary<string, string> queryStrings = NavigationContext.QueryString;
            horz = App.horz;
            vert = App.vert;
            if (queryStrings.ContainsKey("Time"))
            {
                horz = Convert.ToInt32(queryStrings["Mode1"]);
                vert = Convert.ToInt32(queryStrings["Mode2"]);
                time = Convert.ToBoolean(queryStrings["Time"]);
            }
            if (queryStrings.ContainsKey("mode"))
            {
                emptyRow = Convert.ToInt32(queryStrings["emptyRow"]);
                emptyCol = Convert.ToInt32(queryStrings["emptyCol"]);
            }
            board = new int[vert, horz];
            if (queryStrings.ContainsKey("mode") && queryStrings["mode"] == "1")
                LoadGame();
            else
                NewGame(emptyRow, emptyCol);
            if (time)
            {
                TimeText.Visibility = Visibility.Visible;
                dt.Tick += new EventHandler(dt_Tick);
                startDt = DateTime.Now;
                dt.Start();
            }
            ShowBoard();
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Random slides from the solved board, then the empty cell slid to its place, so the board can
        /// always be solved.
        /// </summary>
        void NewGame(int row, int col)
        {
            do
            {
                for (int i = 0; i < horz * vert; i++)
                    board[i / horz, i % horz] = i + 1;
                emptyRow = vert - 1;
                emptyCol = horz - 1;
                board[emptyRow, emptyCol] = 0;
                for (int i = 0; i < 100 * horz * vert; i++)
                {
                    int step = r.Next(2) == 0 ? -1 : 1;
                    if (r.Next(2) == 0)
                    {
                        if (emptyRow + step >= 0 && emptyRow + step < vert)
                            Slide(emptyRow + step, emptyCol);
                    }
                    else if (emptyCol + step >= 0 && emptyCol + step < horz)
                        Slide(emptyRow, emptyCol + step);
                }
                while (emptyRow != row)
                    Slide(emptyRow + (row > emptyRow ? 1 : -1), emptyCol);
                while (emptyCol != col)
                    Slide(emptyRow, emptyCol + (col > emptyCol ? 1 : -1));
            }
            while (IsSolved());
        }

        /// <summary>
        /// The tile at row, col moves into the empty cell, which takes its place.
        /// </summary>
        void Slide(int row, int col)
        {
            board[emptyRow, emptyCol] = board[row, col];
            board[row, col] = 0;
            emptyRow = row;
            emptyCol = col;
        }

        /// <summary>
        /// Solved is the tiles in reading order with the empty cell last.
        /// </summary>
        bool IsSolved()
        {
            for (int i = 0; i < horz * vert - 1; i++)
                if (board[i / horz, i % horz] != i + 1)
                    return false;
            return true;
        }

        void ShowBoard()
        {
            Board.Children.Clear();
            for (int row = 0; row < vert; row++)
            {
                StackPanel line = new StackPanel();
                line.Orientation = Orientation.Horizontal;
                for (int col = 0; col < horz; col++)
                {
                    Button tile = new Button();
                    tile.Content = board[row, col] == 0 ? "" : Convert.ToString(board[row, col]);
                    tile.Tag = row * horz + col;
                    tile.Click += Tile_Click;
                    line.Children.Add(tile);
                }
                Board.Children.Add(line);
            }
            Moves.Text = "Moves: " + moves;
        }

        private void Tile_Click(object sender, RoutedEventArgs e)
        {
            int i = Convert.ToInt32((sender as Button).Tag);
            int row = i / horz;
            int col = i % horz;
            // Only a tile one step from the empty cell, in its row or column, slides.
            if (Math.Abs(row - emptyRow) + Math.Abs(col - emptyCol) != 1)
                return;
            Slide(row, col);
            moves++;
            ShowBoard();
            if (IsSolved())
            {
                solved = true;
                dt.Stop();
                MessageBox.Show("You win! Moves: " + moves + (time ? ", " + TimeText.Text : ""));
                IsolatedStorageFile userDirectory = IsolatedStorageFile.GetUserStoreForApplication();
                if (userDirectory.FileExists(fileName))
                    userDirectory.DeleteFile(fileName);
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            }
        }

        private void dt_Tick(object sender, EventArgs e)
        {
            TimeSpan ts = DateTime.Now.Subtract(startDt);
            TimeText.Text = "Time: " + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }

        /// <summary>
        /// Leaving an unsolved game saves it in the form MainPage.Button_Click_7 reads: the rows digit then
        /// the columns digit, the empty cell's row digit then column digit, and the tiles in reading order.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs args)
        {
            dt.Stop();
            if (!solved)
            {
                IsolatedStorageFile userDirectory = IsolatedStorageFile.GetUserStoreForApplication();
                if (!userDirectory.DirectoryExists("PuzzleDir"))
                    userDirectory.CreateDirectory("PuzzleDir");
                IsolatedStorageFileStream output = userDirectory.OpenFile(fileName, FileMode.Create, FileAccess.Write);
                using (StreamWriter writer = new StreamWriter(output))
                {
                    writer.WriteLine(Convert.ToString(vert) + horz);
                    writer.WriteLine(Convert.ToString(emptyRow) + emptyCol);
                    string[] tiles = new string[horz * vert];
                    for (int i = 0; i < tiles.Length; i++)
                        tiles[i] = Convert.ToString(board[i / horz, i % horz]);
                    writer.WriteLine(string.Join(" ", tiles));
                }
            }
            base.OnNavigatedFrom(args);
        }

        void LoadGame()
        {
            IsolatedStorageFile userDirectory = IsolatedStorageFile.GetUserStoreForApplication();
            IsolatedStorageFileStream input = userDirectory.OpenFile(fileName, FileMode.Open, FileAccess.Read);
            using (StreamReader reader = new StreamReader(input))
            {
                reader.ReadLine();
                reader.ReadLine();
                string[] tiles = reader.ReadLine().Split(' ');
                for (int i = 0; i < tiles.Length; i++)
                    board[i / horz, i % horz] = Convert.ToInt32(tiles[i]);
            }
        }
    }
}
