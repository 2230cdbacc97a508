/*
 * Drives the math drills through the phone's input: the trial limits on levels and custom
 * settings, a whole drill from the menu to its result, the prompt on back, the custom drill's
 * input checks, the five best times kept in the store files, and the sums that the question
 * generator makes. Answer reads the sum on screen and types its result on the keypad. Drill plays
 * ten questions and returns the time the result page received. Each test starts from the main menu
 * on an empty store, as PhoneTest sets it up.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Xunit;

namespace RALVITO.Tests
{
    public class MathTests : PhoneTest
    {
        const string FullOnly = "It's only available in full version";

        /// <summary>Answers the shown sum on the keypad, one key a character.</summary>
        static void Answer()
        {
            // Splitting on every operator leaves the two operands: "12-5" gives "12" and "5", and
            // the character right after the first operand, at index 2, is the operator.
            string[] sum = Text("vopros").Split(new[] { '+', '-', '*', '/' });
            double a = Convert.ToDouble(sum[0]), b = Convert.ToDouble(sum[1]);
            char op = Text("vopros")[sum[0].Length];
            double answer = op == '+' ? a + b : op == '-' ? a - b : op == '*' ? a * b : a / b;
            // The result is typed one character a key, so 12-5 taps "7" and 6*3 taps "1" then "8".
            foreach (char key in Convert.ToString(answer))
                Tap(key.ToString());
        }

        [Fact]
        public void ATrialUserGetsLevelZeroOnlyWithLabelsByMode()
        {
            Tap("x /");
            // In the trial, x / offers whole numbers on its second level, while + - offers tenths
            // and hundredths.
            Assert.Equal("Integer", Text("TB2"));
            Go("/MainPage.xaml");
            Tap("+ -");
            Assert.Equal("Tenths", Text("TB1"));
            Assert.Equal("Hundredths", Text("TB2"));
            // Normal and the second level each show the full-version message and leave the level
            // page open; only Easy opens a drill.
            Tap("Normal");
            Tap("TB2");
            Assert.Equal(new[] { FullOnly, FullOnly }, Messages);
            Assert.IsType<MathLevel>(Page);
            Tap("Easy");
            Assert.IsType<Page1>(Page);
        }

        /// <summary>Time passes and the device ticks: the clock of a drill that was left stays as it was.</summary>
        static void AssertClockStopped(Page1 drill)
        {
            var clock = (TextBlock)drill.FindName("txtMili");
            string shown = clock.Text;
            // A running clock would have moved on after five milliseconds and a tick.
            Thread.Sleep(5);
            PhoneDevice.Tick();
            Assert.Equal(shown, clock.Text);
        }

        /// <summary>Plays the + - Easy drill from the main menu to its result, waiting before the last tick; the time it sent.</summary>
        static string Drill(TimeSpan wait)
        {
            Tap("+ -");
            Tap("Easy");
            // The keypad stays hidden until Start is tapped.
            Assert.Equal(Visibility.Collapsed, Find<Button>("Button1").Visibility);
            Tap("Start");
            var drill = (Page1)Page;
            Assert.Equal(Visibility.Visible, Find<Button>("Button1").Visibility);
            // A key followed by C must leave the answer box empty, so the first real answer starts
            // clean.
            Tap("-");
            Tap("C");
            Assert.Equal("", Text("otvet"));
            for (int i = 0; i < 10; i++)
            {
                // The wait comes just before the tenth question, so it adds to the drill's time;
                // until the tenth answer the page must stay the drill.
                if (i == 9)
                    Thread.Sleep(wait);
                PhoneDevice.Tick();
                Assert.IsType<Page1>(Page);
                Answer();
            }
            Assert.IsType<MathResult>(Page);
            // The answer that ends the drill opens the result once; a second request would carry a bonus.
            Assert.Equal("0", Page.NavigationContext.QueryString["Bonus"]);
            AssertClockStopped(drill);
            return Page.NavigationContext.QueryString["Time"];
        }

        [Fact]
        public void TwoWholeDrillsEachShowAndRecordTheirOwnTimeOnce()
        {
            string first = Drill(TimeSpan.Zero);
            // A drill of ten answers made the phone vibrate ten times.
            Assert.Equal(10, Vibrations);
            Assert.Matches(@"^\d\d:\d\d:\d\d\d$", first);
            Assert.Equal("Time: " + first, Text("TB1"));
            Tap("Main menu");
            // Waiting the first time plus 10 ms before the last answer makes the second drill
            // surely slower, so it is stored after the first; a first time of 00:00:120 gives a
            // 130 ms wait.
            string second = Drill(TimeSpan.ParseExact(first, @"mm\:ss\:fff", null) + TimeSpan.FromMilliseconds(10));
            Assert.Equal("Time: " + second, Text("TB1"));
            string tip = Text("MathText");
            Assert.NotEqual("", tip);
            // Data00.txt keeps five times, fastest first, and places not yet used hold 59:00:000.
            var records = new[] { first, second, "59:00:000", "59:00:000", "59:00:000" };
            Assert.Equal(records, File.ReadAllLines(StoreFile("Data00.txt")));
            Tap("Records");
            // Going to Records and back must show the same result and tip, and must not store the
            // time a second time.
            PhoneDevice.Back();
            Assert.Equal("Time: " + second, Text("TB1"));
            Assert.Equal(tip, Text("MathText"));
            Assert.Equal(records, File.ReadAllLines(StoreFile("Data00.txt")));
            Tap("More records");
            Assert.Equal("  1) " + first, Text("easy1_1"));
            Assert.Equal("  2) " + second, Text("easy1_2"));
            // The result page cancels the phone's own going back and opens the menu itself.
            Assert.True(Back());
            Assert.IsType<MainPage>(Page);
        }

        [Fact]
        public void BackInADrillAsksFirst()
        {
            Tap("+ -");
            Tap("Easy");
            Tap("Start");
            var drill = (Page1)Page;
            // Cancel on the prompt keeps the drill open; OK leaves for the menu through the page's
            // own navigation, with the back key cancelled.
            Answers.Enqueue(MessageBoxResult.Cancel);
            PhoneDevice.Back();
            Assert.IsType<Page1>(Page);
            Answers.Enqueue(MessageBoxResult.OK);
            Assert.True(Back());
            Assert.Equal(new[] { "Do you really want to quit?", "Do you really want to quit?" }, Messages);
            Assert.IsType<MainPage>(Page);
            AssertClockStopped(drill);
        }

        [Fact]
        public void TheResultPageOpensTheMenuAndRecords()
        {
            // Each Go builds a fresh result page from the query string, as the end of a drill
            // does.
            Go("/MathResult.xaml?Time=00:01:500&Per=10&Bonus=0&Mode=1&Gmode=2");
            Tap("Records");
            Assert.IsType<MathRecords>(Page);
            Go("/MathResult.xaml?Time=00:01:500&Per=10&Bonus=0&Mode=1&Gmode=2");
            Tap("Main menu");
            Assert.IsType<MainPage>(Page);
            Go("/MathResult.xaml?Time=00:01:500&Per=10&Bonus=0&Mode=1&Gmode=2");
            Assert.True(Back());
            Assert.IsType<MainPage>(Page);
        }

        [Fact]
        public void ACustomDrillStartsWithItsSettingsAndKeepsNoRecord()
        {
            Tap("Custom drill");
            Type("TB1", "2");
            Type("TB2", "30");
            Tap("Start");
            // In the trial, the custom drill won't start and shows the full-version message once.
            Assert.Equal(new[] { FullOnly }, Messages);
            FullVersion();
            // With CB1 and CB2 toggled and TB3 tapped once, the question shown must be a
            // subtraction whose operands have at most one decimal place.
            Tap("CB1");
            Tap("CB2");
            Tap("TB3");
            Tap("Start");
            Tap("Start");
            Assert.Matches(@"^\d+(\.\d)?-\d+(\.\d)?$", Text("vopros"));
            Answer();
            Answer();
            // TB1 set to 2 means two answers end the drill.
            Assert.IsType<MathResult>(Page);
            // A custom drill writes nothing, so the store folder is never made.
            Assert.False(Directory.Exists(Store));
        }

        [Fact]
        public void RecordsShowsTenRowsAndCreatesItsFile()
        {
            Tap("Records");
            // Row T0 is labelled 10) and B0 holds 0, and opening the page creates Data.txt with
            // ten zeros.
            Assert.Equal("10)", Text("T0"));
            Assert.Equal("0", Text("B0"));
            Assert.Equal(Enumerable.Repeat("0", 10), File.ReadAllLines(StoreFile("Data.txt")));
        }

        [Fact]
        public void CustomDrillChecksItsInputsInOrder()
        {
            FullVersion();
            Tap("Custom drill");
            // Turning CB1 off leaves no operation selected, which Start reports first; CB1 is then
            // turned back on.
            Tap("CB1");
            Tap("Start");
            Tap("CB1");
            // Each pair gives one message, in this order: empty count, empty max, a count of 0, a
            // count of 1, a count that isn't a number, a max under five (4, then 2), and a max
            // that isn't a number.
            var steps = new (string Questions, string Max)[] { ("", "9"), ("5", ""), ("0", "9"), ("1", "9"), ("five", "9"), ("5", "4"), ("5", "2"), ("5", "max") };
            foreach (var (questions, max) in steps)
            {
                Type("TB1", questions);
                Type("TB2", max);
                Tap("Start");
            }
            Assert.Equal(new[]
            {
                "Select at least one math operation!", "Enter the number of math questions!", "Enter the max number!",
                "The number of questions should not be 0!", "The number of questions shouldn't be 1!",
                "The number of questions must be an integer!", "The maximum number mustn't be less than five!",
                "The maximum number mustn't be less than five!", "The maximum number must be an integer!",
            }, Messages);
            // Each tap on TB3 moves its label on, through Tenths, Hundredths and Integer.
            Assert.Equal(new[] { "Tenths", "Hundredths", "Integer" }, new[] { 1, 2, 3 }.Select(i => { Tap("TB3"); return (string)Find<Button>("TB3").Content; }));
        }

        [Fact]
        public void TheResultKeepsTheFiveBestTimes()
        {
            Directory.CreateDirectory(Store);
            File.WriteAllLines(StoreFile("Data12.txt"), new[] { "00:10:000", "00:20:000", "00:30:000", "00:40:000", "00:50:000" });
            // 00:25 goes in between 00:20 and 00:30, and the slowest time, 00:50, drops out.
            Go("/MathResult.xaml?Time=00:25:000&Per=10&Bonus=0&Mode=2&Gmode=1");
            Assert.Equal(new[] { "00:10:000", "00:20:000", "00:25:000", "00:30:000", "00:40:000" }, File.ReadAllLines(StoreFile("Data12.txt")));
            // A minute is slower than all five, so the file stays as it was.
            Go("/MathResult.xaml?Time=01:00:000&Per=10&Bonus=0&Mode=2&Gmode=1");
            Assert.Equal(new[] { "00:10:000", "00:20:000", "00:25:000", "00:30:000", "00:40:000" }, File.ReadAllLines(StoreFile("Data12.txt")));
            // 00:05 becomes first and 00:40 drops off the end.
            Go("/MathResult.xaml?Time=00:05:000&Per=10&Bonus=0&Mode=2&Gmode=1");
            Assert.Equal(new[] { "00:05:000", "00:10:000", "00:20:000", "00:25:000", "00:30:000" }, File.ReadAllLines(StoreFile("Data12.txt")));
        }

        [Fact]
        public void TheDrillsSumsFollowTheirSettings()
        {
            Go("/Math.xaml?Mode=0&Period=10&Plus=False&Minus=False&Multiplication=False&Division=True&Max=20&Round=2&Gmode=0");
            var page = (Page1)Page;
            for (int i = 0; i < 200; i++)
            {
                // getRandom returns the two operands and the operation's number; with division
                // alone that number must be 3, the first operand must divide evenly and the
                // quotient must be at least 2, over 200 draws.
                double[] a = page.getRandom();
                Assert.Equal(3, a[2]);
                Assert.Equal(0, a[0] % a[1]);
                Assert.True(a[0] / a[1] >= 2);
            }
            foreach (int round in new[] { 0, 1, 2 })
            {
                Go("/Math.xaml?Mode=0&Period=10&Plus=True&Minus=False&Multiplication=True&Division=False&Max=20&Round=" + round + "&Gmode=0");
                page = (Page1)Page;
                for (int i = 0; i < 200; i++)
                {
                    double[] a = page.getRandom();
                    // With plus and multiplication the operation must be 0 or 2 and the operands'
                    // whole parts must differ; for 2 both operands are whole, for 0 they keep at
                    // most Round places, so Round 1 allows 3.7 but not 3.75.
                    Assert.Contains(a[2], new[] { 0.0, 2.0 });
                    Assert.NotEqual(Math.Floor(a[0]), Math.Floor(a[1]));
                    int places = a[2] == 2 ? 0 : round;
                    Assert.All(a.Take(2), x => Assert.Equal(Math.Round(x, places), x, 9));
                }
            }
        }
    }
}
