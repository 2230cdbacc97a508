/*
 * Drives the sliding-tile puzzle through its pages and checks each result by reading the tile
 * buttons back off the screen. AssertNewBoard is the shared check for any fresh board: its size,
 * each tile appearing once, the empty cell's place and solvability. Tests reach a board by tapping
 * menu entries or by navigating with a query that fixes the empty cell, with rows taken from
 * App.vert and columns from App.horz. The save file written on leaving is read directly to check
 * what Continue restores, and a hand-written file sets up a one-move win.
 */
using System.IO;
using System.Linq;
using System.Windows.Controls;
using Xunit;

namespace RALVITO.Tests
{
    public class PuzzleTests : PhoneTest
    {
        /// <summary>The board as the screen shows it, a row a line, 0 for the empty cell.</summary>
        static int[][] Board() =>
            ((StackPanel)Page.FindName("Board")).Children.Cast<StackPanel>()
                .Select(row => row.Children.Cast<Button>().Select(b => (string)b.Content == "" ? 0 : int.Parse((string)b.Content)).ToArray()).ToArray();

        /// <summary>
        /// Fails unless the shown board has the given rows and columns, holds 0 at the given cell,
        /// and can be reached from the solved order.
        /// </summary>
        static void AssertNewBoard(int rows, int cols, int emptyRow, int emptyCol)
        {
            int[][] board = Board();
            Assert.Equal(rows, board.Length);
            Assert.All(board, row => Assert.Equal(cols, row.Length));
            Assert.Equal(0, board[emptyRow][emptyCol]);
            int[] tiles = board.SelectMany(row => row).ToArray();
            // Sorting the tiles and comparing them with 0 to rows*cols-1 proves every value
            // appears exactly once, so no tile is missing or doubled.
            Assert.Equal(Enumerable.Range(0, rows * cols), tiles.OrderBy(t => t));
            // Solvable: the parity of the permutation (empty cell as the last tile) equals the parity of
            // the empty cell's distance from its solved place.
            int[] order = tiles.Select(t => t == 0 ? rows * cols : t).ToArray();
            int inversions = 0;
            for (int i = 0; i < order.Length; i++)
                for (int j = i + 1; j < order.Length; j++)
                    if (order[i] > order[j])
                        inversions++;
            // Worked case: on a 3 x 3 board with the empty cell at (0,0), the cell is 2 + 2 = 4
            // steps from the bottom-right corner, so the inversion count must be even.
            Assert.Equal((rows - 1 - emptyRow + cols - 1 - emptyCol) % 2, inversions % 2);
        }

        [Fact]
        public void TheRandomPuzzleOpensASolvableBoardOfThreeToNine()
        {
            Tap("Random puzzle");
            Assert.IsType<Puzzle>(Page);
            // The size is random, so it is only range-checked here and then passed on to
            // AssertNewBoard.
            Assert.InRange(App.vert, 3, 9);
            Assert.InRange(App.horz, 3, 9);
            AssertNewBoard(App.vert, App.horz, 0, 0);
            Assert.Equal("Moves: 0", Text("Moves"));
        }

        [Fact]
        public void TheNewBoardPutsItsEmptyCellWhereAsked()
        {
            App.horz = 5;
            App.vert = 3;
            // The query's emptyRow and emptyCol choose the empty cell, while the 3 x 5 size still
            // comes from App.vert and App.horz.
            Go("/Puzzle.xaml?mode=0&emptyRow=2&emptyCol=1");
            AssertNewBoard(3, 5, 2, 1);
            Go("/MainPage.xaml");
            Tap("Puzzle");
            // The menu entry keeps the size already set but puts the empty cell back at the
            // top-left.
            AssertNewBoard(3, 5, 0, 0);
        }

        [Fact]
        public void PuzzleSettingsStartTheChosenSizeOrARandomOneAgainstTheClock()
        {
            Tap("Puzzle settings");
            Assert.Equal("It's only available in full version", Messages.Single());
            FullVersion();
            Tap("Puzzle settings");
            Tap("Start");
            Assert.Equal("Select difficulty level!", Messages.Last());
            // Choosing 3 x 3 after 5 x 5 must clear the first choice, so only one size is ever
            // picked.
            Tap("5 x 5");
            Tap("3 x 3");
            Assert.False(Find<RadioButton>("5 x 5").IsChecked);
            Tap("Start");
            AssertNewBoard(3, 3, 0, 0);
            Go("/PuzzleParams.xaml");
            Tap("Random size against the clock");
            int[][] board = Board();
            // The random size is unknown, so the board's own shape is passed in and then
            // range-checked.
            AssertNewBoard(board.Length, board[0].Length, 0, 0);
            Assert.InRange(board.Length, 3, 9);
            Assert.InRange(board[0].Length, 3, 9);
            // After one timer tick, the clock must still read under ten seconds.
            Microsoft.Phone.Controls.PhoneDevice.Tick();
            Assert.StartsWith("Time: 00:0", Text("TimeText"));
        }

        [Fact]
        public void OnlyATileNextToTheEmptyCellSlides()
        {
            App.horz = App.vert = 3;
            Go("/Puzzle.xaml?mode=0&emptyRow=0&emptyCol=0");
            int[][] before = Board();
            // Taps go by tile number. The far corner and the diagonal neighbour of the empty (0,0)
            // cell must both be ignored, leaving the board and the move count unchanged.
            Tap(before[2][2].ToString());
            Tap(before[1][1].ToString());
            Assert.Equal(before, Board());
            // (0,1) shares an edge with the empty cell, so its tile slides left, the hole moves to
            // (0,1) and one move is counted.
            Tap(before[0][1].ToString());
            int[][] after = Board();
            Assert.Equal(before[0][1], after[0][0]);
            Assert.Equal(0, after[0][1]);
            Assert.Equal("Moves: 1", Text("Moves"));
        }

        [Fact]
        public void LeavingSavesTheGameAndContinueBringsItBack()
        {
            FullVersion();
            Tap("Continue puzzle");
            Assert.Equal("No saved game!", Messages.Single());
            App.horz = 4;
            App.vert = 3;
            Tap("Puzzle");
            Tap(Board()[1][0].ToString());
            int[][] board = Board();
            // Going back from the board writes the save. Its third line holds the tiles row by
            // row, joined by spaces, with 0 for the empty cell.
            Microsoft.Phone.Controls.PhoneDevice.Back();
            Assert.IsType<MainPage>(Page);
            Assert.Equal(new[] { "34", "10", string.Join(" ", board.SelectMany(r => r)) }, File.ReadAllLines(StoreFile(@"PuzzleDir\PuzzleFile.txt")));
            // The size settings are changed before continuing, so getting the old 3 x 4 board back
            // shows that the size is read from the save.
            App.horz = App.vert = 9;
            Tap("Continue puzzle");
            Assert.IsType<Puzzle>(Page);
            Assert.Equal(board, Board());
        }

        [Fact]
        public void AnOrderedBoardWinsAndDropsTheSave()
        {
            FullVersion();
            Directory.CreateDirectory(StoreFile("PuzzleDir"));
            // Six tiles one move from solved: tapping 5 slides it into the hole beside it, leaving
            // 1 2 3 4 5 0 and a win in one move.
            File.WriteAllLines(StoreFile(@"PuzzleDir\PuzzleFile.txt"), new[] { "23", "11", "1 2 3 4 0 5" });
            Tap("Continue puzzle");
            Tap("5");
            Assert.Equal("You win! Moves: 1", Messages.Single());
            Assert.IsType<MainPage>(Page);
            // A won game deletes its save, so Continue cannot reload a finished board.
            Assert.False(File.Exists(StoreFile(@"PuzzleDir\PuzzleFile.txt")));
        }
    }
}
