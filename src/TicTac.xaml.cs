using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace RALVITO
{
    public partial class TicTac : PhoneApplicationPage
    {
        // The eight lines of three: rows, columns and diagonals.
        static readonly int[,] lines = { { 0, 1, 2 }, { 3, 4, 5 }, { 6, 7, 8 }, { 0, 3, 6 }, { 1, 4, 7 }, { 2, 5, 8 }, { 0, 4, 8 }, { 2, 4, 6 } };

        int mode; // 0: the player is X against the phone, which is O; 1: two players
        int level; // 1: random cells; 2: win, else block, else the centre, else random
        int round; // the number of rounds
        int firstBlood; // 0: X moves first, 1: O does, 2: in turns, X in round 1
        int roundNumber;
        int scoreX;
        int scoreO;
        string turn;
        string[] board = new string[9];
        Button[] cells;
        Random r = new Random();

        public TicTac()
        {
            InitializeComponent();
            cells = new Button[] { Cell0, Cell1, Cell2, Cell3, Cell4, Cell5, Cell6, Cell7, Cell8 };
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            IDictionary<string, string> QueryStrings = NavigationContext.QueryString;
            mode = Convert.ToInt32(QueryStrings["Mode"]);
            level = Convert.ToInt32(QueryStrings["Level"]);
            round = Convert.ToInt32(QueryStrings["Round"]);
            firstBlood = Convert.ToInt32(QueryStrings["FirstBlood"]);
            roundNumber = 1;
            NewRound();
            base.OnNavigatedTo(e);
        }

        void NewRound()
        {
            for (int i = 0; i < 9; i++)
                board[i] = "";
            if (firstBlood == 2)
                turn = roundNumber % 2 == 1 ? "X" : "O";
            else
                turn = firstBlood == 0 ? "X" : "O";
            ShowBoard();
            if (mode == 0 && turn == "O")
                Move(PhoneCell());
        }

        void ShowBoard()
        {
            for (int i = 0; i < 9; i++)
                cells[i].Content = board[i];
            Info.Text = string.Format("Round {0} of {1}   X {2} : {3} O   Move: {4}", roundNumber, round, scoreX, scoreO, turn);
        }

        private void Cell_Click(object sender, RoutedEventArgs e)
        {
            int i = Convert.ToInt32((sender as Button).Tag);
            if (board[i] != "")
                return;
            Move(i);
        }

        /// <summary>
        /// The side to move takes the cell; then the round ends, or the other side moves, at once when it
        /// is the phone.
        /// </summary>
        void Move(int i)
        {
            board[i] = turn;
            if (EndOfRound())
                return;
            turn = turn == "X" ? "O" : "X";
            ShowBoard();
            if (mode == 0 && turn == "O")
                Move(PhoneCell());
        }

        int PhoneCell()
        {
            if (level == 2)
            {
                int cell = LineCell("O");
                if (cell < 0)
                    cell = LineCell("X");
                if (cell < 0 && board[4] == "")
                    cell = 4;
                if (cell >= 0)
                    return cell;
            }
            List<int> free = new List<int>();
            for (int i = 0; i < 9; i++)
                if (board[i] == "")
                    free.Add(i);
            return free[r.Next(free.Count)];
        }

        /// <summary>
        /// The free cell that completes a line holding two of the side's marks, or -1.
        /// </summary>
        int LineCell(string side)
        {
            for (int l = 0; l < 8; l++)
            {
                int marks = 0;
                int empty = -1;
                for (int k = 0; k < 3; k++)
                {
                    if (board[lines[l, k]] == side)
                        marks++;
                    else if (board[lines[l, k]] == "")
                        empty = lines[l, k];
                }
                if (marks == 2 && empty >= 0)
                    return empty;
            }
            return -1;
        }

        /// <summary>
        /// Three in a row scores for that side, a full board is a draw. Either way the next round starts,
        /// or after the last one the score is given and the page goes to the main menu.
        /// </summary>
        bool EndOfRound()
        {
            string winner = null;
            for (int l = 0; l < 8; l++)
                if (board[lines[l, 0]] != "" && board[lines[l, 0]] == board[lines[l, 1]] && board[lines[l, 1]] == board[lines[l, 2]])
                    winner = board[lines[l, 0]];
            if (winner == null && Array.IndexOf(board, "") >= 0)
                return false;
            if (winner == "X")
                scoreX++;
            if (winner == "O")
                scoreO++;
            ShowBoard();
            MessageBox.Show(winner == null ? "Draw" : winner + " wins the round");
            roundNumber++;
            if (roundNumber <= round)
            {
                NewRound();
                return true;
            }
            string result = scoreX > scoreO ? "X wins the match!" : scoreO > scoreX ? "O wins the match!" : "The match is a draw!";
            MessageBox.Show(string.Format("Score X {0} : {1} O. {2}", scoreX, scoreO, result));
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            return true;
        }
    }
}
