/*
 * Checks the main menu at start: which page opens and how many buttons it holds, that back closes
 * the app, and that each menu button opens its page once the full version is on.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Xunit;

namespace RALVITO.Tests
{
    public class AppTests : PhoneTest
    {
        [Fact]
        public void StartOpensTheMainMenuWithItsButtons()
        {
            Assert.IsType<MainPage>(Page);
            // Elements walks hidden elements too, so every Button in the tree is counted, visible
            // or not.
            Assert.Equal(14, Elements(Page.Content).OfType<Button>().Count());
        }

        [Fact]
        public void BackOnTheMainMenuClosesTheApp()
        {
            PhoneDevice.Back();
            Assert.True(Application.Current.Closed);
        }

        [Fact]
        public void TheMenuOpensEachPageWithTheFullVersion()
        {
            FullVersion();
            var pages = new (string Button, System.Type Page)[]
            {
                ("+ -", typeof(MathLevel)), ("Custom drill", typeof(MathParametr)), ("Records", typeof(MathRecords)),
                ("More records", typeof(Mathecords1)), ("Puzzle settings", typeof(PuzzleParams)),
                ("Puzzle", typeof(Puzzle)), ("Game vs phone", typeof(TicTacParametr)), ("Quick game for two", typeof(TicTac)),
            };
            foreach (var (button, page) in pages)
            {
                Tap(button);
                Assert.IsType(page, Page);
                // Navigating straight to the menu sets the start point again for the next button.
                Go("/MainPage.xaml");
            }
        }
    }
}
