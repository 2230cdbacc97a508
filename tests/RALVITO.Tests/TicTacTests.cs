/*
 * Plays tic-tac-toe through its pages, reading the nine cell buttons Cell0 to Cell8 as one string
 * with X, O or '.' for an empty cell. Games start from the menu and the settings page, or by
 * navigating with a query of Mode, Level, Round and FirstBlood, and moves are taps on cells.
 * Messages holds every dialog shown, in order, so a whole message sequence and the page left after
 * a match can be checked together.
 */
using System.Linq;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Xunit;

namespace RALVITO.Tests
{
    public class TicTacTests : PhoneTest
    {
        /// <summary>
        /// Joins the cells in index order, so character i of the string is cell i.
        /// </summary>
        static string Cells() => string.Concat(Enumerable.Range(0, 9).Select(i => (string)Find<Button>("Cell" + i).Content).Select(s => s == "" ? "." : s));

        [Fact]
        public void TheQuickGameAnswersEachMoveWithThePhones()
        {
            Tap("Quick game vs phone");
            Assert.Equal("Round 1 of 3   X 0 : 0 O   Move: X", Text("Info"));
            Tap("Cell4");
            // The phone answers the opening X at once, so exactly one O is on the board.
            Assert.Equal('X', Cells()[4]);
            Assert.Equal(1, Cells().Count(c => c == 'O'));
            int taken = Cells().IndexOf('O');
            // Tapping the cell the phone already took must change nothing, so there is still one X
            // and one O.
            Tap("Cell" + taken);
            Assert.Equal(1, Cells().Count(c => c == 'X'));
            Assert.Equal(1, Cells().Count(c => c == 'O'));
        }

        [Fact]
        public void TheSettingsCheckTheirInputsAndStartAGame()
        {
            Tap("Game vs phone");
            Assert.Equal("It's only available in full version", Messages.Single());
            FullVersion();
            Tap("Game vs phone");
            // Each Start below fails one check in turn, matching the expected messages in order:
            // no level, no rounds, zero rounds, then rounds that are not an integer. The fifth
            // Start passes.
            Tap("Start");
            Tap("Easy");
            Tap("Start");
            Type("TB1", "0");
            Tap("Start");
            Type("TB1", "two");
            Tap("Start");
            Type("TB1", "2");
            Tap("O moves first");
            Tap("Start");
            // Back leads to a page with Start, and tapping it begins a game from the same inputs
            // without adding a message.
            PhoneDevice.Back();
            Tap("Start");
            Assert.Equal(new[]
            {
                "It's only available in full version", "Select difficulty level!", "Enter number of rounds!",
                "The number of rounds shouldn't be 0!", "The number of rounds must be an integer!",
            }, Messages);
            Assert.IsType<TicTac>(Page);
            Assert.Equal("Round 1 of 2   X 0 : 0 O   Move: X", Text("Info"));
            // O moves first, so the phone has already placed one O while the info line asks X to
            // move.
            Assert.Equal(1, Cells().Count(c => c == 'O'));
        }

        [Fact]
        public void ATwoPlayerRoundWonByXEndsTheMatch()
        {
            FullVersion();
            Tap("Game for two");
            Tap("Hard");
            Type("TB1", "1");
            Tap("O moves first");
            Tap("X moves first");
            Tap("Start");
            // The second tap on cell 4 hits an occupied cell and is ignored, so X still completes
            // 0-1-2 with the tap on 2.
            foreach (int cell in new[] { 0, 3, 1, 4, 4, 2 })
                Tap("Cell" + cell);
            Assert.Equal(new[] { "X wins the round", "Score X 1 : 0 O. X wins the match!" }, Messages);
            Assert.IsType<MainPage>(Page);
        }

        [Fact]
        public void LevelTwoBlocksThePlayersLineAndTakesItsWinningCell()
        {
            // At level 2 with X first, each O reply below blocks X's open line. After X plays 7, O
            // completes 3-4-5 instead of blocking 6-7-8.
            Go("/TicTac.xaml?Mode=0&Level=2&Round=1&FirstBlood=0");
            Tap("Cell0");
            Assert.Equal("X...O....", Cells());
            Tap("Cell1");
            Assert.Equal("XXO.O....", Cells());
            Tap("Cell6");
            Assert.Equal("XXOOO.X..", Cells());
            Tap("Cell7");
            Assert.Equal(new[] { "O wins the round", "Score X 0 : 1 O. O wins the match!" }, Messages);
        }

        [Fact]
        public void AFullBoardWithoutALineIsADraw()
        {
            Go("/TicTac.xaml?Mode=1&Level=1&Round=1&FirstBlood=0");
            // The game ends as X O X / X O O / O X X, a full board with no line for either side.
            foreach (int cell in new[] { 0, 1, 2, 4, 3, 5, 7, 6, 8 })
                Tap("Cell" + cell);
            Assert.Equal(new[] { "Draw", "Score X 0 : 0 O. The match is a draw!" }, Messages);
        }

        [Fact]
        public void InTurnsTheFirstMoveAlternates()
        {
            // X opens round 1 and wins it on 0-1-2, and round 2 then opens with O on a cleared
            // board.
            Go("/TicTac.xaml?Mode=1&Level=1&Round=3&FirstBlood=2");
            Assert.EndsWith("Move: X", Text("Info"));
            foreach (int cell in new[] { 0, 3, 1, 4, 2 })
                Tap("Cell" + cell);
            Assert.Equal("Round 2 of 3   X 1 : 0 O   Move: O", Text("Info"));
            Assert.Equal(".........", Cells());
        }
    }
}
