/*
 * Drives the whole app through the Device returned by Start, as a user would, and checks the text
 * dump of each screen that Do returns. Each test starts from the empty store that PhoneTest's
 * constructor leaves behind. Board strings list tiles row by row with 0 for the gap, so level 0
 * starts as 123/456/708. Settings and the game file are kept between two Start calls in one test,
 * which is how the restore and version tests span two launches.
 */
using System.IO.IsolatedStorage;
using System.Windows.Controls;
using Microsoft.Phone;
using Microsoft.Phone.Controls;
using mUtils;
using telvanor;
using Xunit;

namespace tests
{
    /// <summary>
    /// The jobs of shared/JOBS.md, each from the start of the app, as the user does them.
    /// </summary>
    public sealed class JobTests : PhoneTest
    {
        [Fact]
        public void StartShowsTheFirstLevelWithTheAppBarAndMusicOnlyWhenOn()
        {
            // The screen text begins with the page name and its orientation.
            string s = Start().Screen();
            Assert.StartsWith("MainPage portrait", s);
            Assert.Equal("0", MainPage.gbase.GetName());
            Assert.Equal("123/456/708", Board());
            Assert.Contains("bar: levels | restart | undo | help", s);
            Assert.Contains("menu: random | settings | about", s);
            Assert.DoesNotContain("music:", s);

            // The value is saved to the store before the second Start, which the test treats as
            // the app's next launch and which must pick the music setting up.
            mSettings.Save("MusicMode", 1);
            mSettings.Save();
            Assert.Contains("music: Sounds/music.wav 1 repeating", Start().Screen());
        }

        [Fact]
        public void TappingATileBesideTheGapMovesItAndATileElsewhereStays()
        {
            var d = Start();
            // The gap is at row 2, column 1, so 7 at row 2, column 0 is beside it and slides
            // right, giving 123/456/078.
            string s = d.Do("tap 7");
            Assert.Equal("123/456/078", Board());
            Assert.Contains("MemMoves=1", MainPage.gbase.SaveStateToString());
            Assert.Contains("sound: Sounds/carpet.wav 1", s);

            // 3 sits at row 0, column 2, not next to the gap now at row 2, column 0, so nothing
            // moves and no sound is played.
            s = d.Do("tap 3");
            Assert.Equal("123/456/078", Board());
            Assert.DoesNotContain("sound:", s);
        }

        [Fact]
        public void WinningShowsTheMovesStoresThemUnlocksTheNextLevelAndTheMessageOpensIt()
        {
            var d = Start();
            // 8 is beside the gap, and moving it gives 123/456/780, the solved order after one
            // move.
            string s = d.Do("tap 8");
            Assert.Contains("msgText \"Sliding Tiles 0\\nSolved in 1 moves!", s);
            Assert.Contains("sound: Sounds/win.wav 1", s);
            // Each level's stored value is keyed by category, subcategory and level name, and -1
            // is only the default when the key is absent: level 0 holds its 1 move, and level 1
            // holds 0, which marks it unlocked but unsolved.
            Assert.Equal(1, mSettings.Load(Cat + "_" + Sub + "_0", -1));
            Assert.Equal(0, mSettings.Load(Cat + "_" + Sub + "_1", -1));

            s = d.Do("tap msgText");
            Assert.Equal("1", MainPage.gbase.GetName());
            Assert.Equal("123/405/786", Board());
            Assert.DoesNotContain("msgText", s);
        }

        [Fact]
        public void UndoTakesTheLastMoveBack()
        {
            var d = Start();
            // These two taps give 123/456/078 and then 123/056/478, so one undo must bring back
            // the board after the first tap.
            d.Do("tap 7");
            d.Do("tap 4");
            d.Do("bar undo");
            Assert.Equal("123/456/078", Board());
            Assert.Contains("MemMoves=1", MainPage.gbase.SaveStateToString());
        }

        [Fact]
        public void RestartAsksThenUndoesEveryMoveCancelKeepsTheBoardAndTheThirdButtonOpensTheLevels()
        {
            var d = Start();
            d.Do("tap 7");
            d.Do("tap 4");
            // The restart label is on NoB, and the dialog hides the app bar while it is open.
            string s = d.Do("bar restart");
            Assert.Contains("Button NoB \"restart\"", s);
            Assert.DoesNotContain("bar:", s);

            // YesB leaves the board as it was, so it acts as the cancel button despite its name.
            d.Do("tap YesB");
            Assert.Equal("123/056/478", Board());

            d.Do("bar restart");
            // NoB takes back both moves and closes the dialog.
            s = d.Do("tap NoB");
            Assert.Equal("123/456/708", Board());
            Assert.DoesNotContain("Grid YNB", s);

            d.Do("bar restart");
            // SelectB, the third button, closes the dialog and opens the level menu.
            s = d.Do("tap SelectB");
            Assert.Contains("MyMenu", s);
            Assert.DoesNotContain("Grid YNB", s);
        }

        [Fact]
        public void TheLevelsMenuShowsLocksAndSolvedMovesOpensUnlockedLevelsOnlyAndBackClosesIt()
        {
            var d = Start();
            string s = d.Do("bar levels");
            Assert.Contains("textBlock1 \"One move to go\"", s);
            Assert.Contains("textBlock1 \"Around the corner\"", s);
            // On a fresh store only level 0 is unlocked out of the five levels.
            Assert.Equal(1, CountOf(s, "\"unlocked.png\""));
            Assert.Equal(4, CountOf(s, "\"locked.png\""));
            Assert.DoesNotContain("bar:", s);

            // This item opens level 1 when it is unlocked; while it is locked the tap keeps the
            // menu open and level 0 stays loaded.
            s = d.Do("tap Two moves, no scrambling");
            Assert.Contains("MyMenu", s);
            Assert.Equal("0", MainPage.gbase.GetName());

            s = d.Do("back");
            Assert.DoesNotContain("MyMenu", s);
            Assert.Contains("bar: levels", s);

            // Winning level 0 stores its move count and unlocks level 1, so the rebuilt menu shows
            // the moves and two unlocked icons.
            d.Do("tap 8");
            s = d.Do("bar levels");
            Assert.Contains("textBlock2 \"solved in 1 moves\"", s);
            Assert.Equal(2, CountOf(s, "\"unlocked.png\""));
            s = d.Do("tap Two moves, no scrambling");
            Assert.DoesNotContain("MyMenu", s);
            Assert.Equal("1", MainPage.gbase.GetName());
            Assert.Equal("123/405/786", Board());
        }

        [Fact]
        public void RandomScramblesTheBoardButNotALevelThatForbidsIt()
        {
            var d = Start();
            d.Do("tap 7");
            string s = d.Do("bar random");
            // Sorting the nine digits checks that the scramble keeps every tile exactly once; the
            // move count is reset and no win is reported.
            Assert.Equal("012345678", string.Concat(Sorted(Board().Replace("/", ""))));
            Assert.Contains("MemMoves=0", MainPage.gbase.SaveStateToString());
            Assert.DoesNotContain("msgText", s);

            d.Do("bar levels");
            // Writing 0 under level 1's key unlocks it, the same way a win does; the menu is
            // closed and opened again so that it reads the new value.
            mSettings.Save(Cat + "_" + Sub + "_1", 0);
            d.Do("back");
            d.Do("bar levels");
            d.Do("tap Two moves, no scrambling");
            // Level 1 forbids scrambling, so the board stays as it is and a sound and a message
            // are shown.
            s = d.Do("bar random");
            Assert.Equal("123/405/786", Board());
            Assert.Contains("sound: Sounds/tada.wav 1", s);
            Assert.Contains("msgText \"This level can't be scrambled.\"", s);
        }

        [Fact]
        public void HelpShowsOverTheBoardAndATapOrBackClosesIt()
        {
            var d = Start();
            string help = AppResources.MENUHELP;
            Assert.Contains(help, d.Do("bar help"));
            // Tapping the help text itself closes it.
            Assert.DoesNotContain(help, d.Do("tap " + help));

            d.Do("bar help");
            // Back closes only the help and does not open the quit dialog.
            string s = d.Do("back");
            Assert.DoesNotContain(help, s);
            Assert.False(d.Closed);
            Assert.DoesNotContain("Grid YNB", s);
        }

        [Fact]
        public void SettingsAreSavedOnLeavingAndMainPageAppliesThemOnReturn()
        {
            var d = Start();
            string s = d.Do("bar settings");
            Assert.Contains("CheckBox CBSound \"[x] Sound\"", s);
            Assert.Contains("* Both", s);
            // Each tap toggles a checkbox or picks an orientation by its label; all three values
            // are written only when the page is left with back.
            d.Do("tap Sound");
            d.Do("tap Background animation");
            s = d.Do("tap Portrait");
            Assert.Contains("* Portrait", s);

            s = d.Do("back");
            Assert.StartsWith("MainPage portrait", s);
            Assert.Equal(0, mSettings.Load("SoundMode", -1));
            Assert.Equal(0, mSettings.Load("Animation", -1));
            Assert.Equal(1, mSettings.Load("orient", -1));
            // With animation off no bubbles are drawn, the tile sound carries 0 instead of 1, no
            // win sound is played, and the phone stays in portrait.
            Assert.Empty(Bubbles(s));
            Assert.Contains("sound: Sounds/carpet.wav 0", d.Do("tap 7"));
            Assert.DoesNotContain("sound: Sounds/win.wav", d.Do("tap 8"));
            Assert.Contains("does not turn", d.Do("turn landscapeleft"));
        }

        [Fact]
        public void AboutShowsNameAndVersionAndOpensMailRatingAndTheOtherGame()
        {
            var d = Start();
            string s = d.Do("bar about");
            Assert.Contains("textBlock3 \"Sliding Tiles\\nVersion 1.00", s);
            Assert.Contains("bar: support | rate", s);
            // Each link is checked only by the text the Device prints for the request it makes.
            Assert.Contains("marketplace: 6d1f3a52-8c4e-4b7a-9e21-0c15a0000002", d.Do("tap otherGame"));
            Assert.Contains("mail: to support@mail.example, subject MLD1", d.Do("bar support"));
            Assert.Contains("review: this app", d.Do("bar rate"));
            Assert.StartsWith("MainPage", d.Do("back"));
        }

        [Fact]
        public void ClosingSavesTheGameAndTheNextStartBringsItBackWithItsUndoList()
        {
            var d = Start();
            d.Do("tap 7");
            d.Do("tap 4");
            // Quit closes the app and leaves game.sav behind for the next Start.
            d.Do("quit");
            Assert.True(d.Closed);

            d = Start();
            Assert.Equal("0", MainPage.gbase.GetName());
            // game_next is restored along with the level, and the stored undo list allows both
            // moves to be taken back.
            Assert.Equal("1", MainPage.game_next);
            Assert.Equal("123/056/478", Board());
            Assert.Contains("MemMoves=2", MainPage.gbase.SaveStateToString());
            d.Do("bar undo");
            d.Do("bar undo");
            Assert.Equal("123/456/708", Board());
        }

        [Fact]
        public void ASaveFromAnOlderVersionIsClearedAtStart()
        {
            var d = Start();
            d.Do("tap 7");
            d.Do("quit");
            // mVersion.uf is changed from the 0 the base constructor set, and the next start then
            // discards the stored game: the level's start board comes back and game.sav is
            // deleted.
            mVersion.uf = 1;

            Start();
            Assert.Equal("123/456/708", Board());
            Assert.False(IsolatedStorageFile.GetUserStoreForApplication().FileExists("game.sav"));
        }

        [Fact]
        public void PinchAndTheZoomButtonsEnlargeAndShrinkTheBoardAndReturnToFit()
        {
            var d = Start();
            string s = d.Do("tap zoomIn");
            // One zoom step scales 480x710 by 1.2 to 576x852, and each of the three cells in a row
            // gets 576 / 3 = 192.
            Assert.Contains("Grid container [576x852]", s);
            Assert.Contains("sliderBoardCell c0_0 [192x192]", s);
            Assert.Contains("Grid container [480x710]", d.Do("tap zoomOut"));

            Assert.Contains("Grid container [576x852]", d.Do("pinch 1.5"));
            // A pinch of 1.5 ends at the same size as one zoom step; 0.5 shrinks the board to
            // 472x702, with cells of 472 / 3, truncated to 157.
            s = d.Do("pinch 0.5");
            Assert.Contains("Grid container [472x702]", s);
            Assert.Contains("sliderBoardCell c0_0 [157x157]", s);
        }

        [Fact]
        public void TurningThePhoneMovesTheBarColumn()
        {
            var d = Start();
            var page = (MainPage)d.Frame.Content;
            var grid = Field<Grid>(page, "LayoutGrid");
            // The bar's row or column is sized to 90 or 0: row 2 in portrait, column 2 in
            // landscape left and column 0 in landscape right.
            Assert.Contains("Grid container [710x480]", d.Do("turn landscapeleft"));
            Assert.Equal(0, grid.RowDefinitions[2].Height.Value);
            Assert.Equal(90, grid.ColumnDefinitions[2].Width.Value);

            d.Do("turn landscaperight");
            Assert.Equal(90, grid.ColumnDefinitions[0].Width.Value);
            Assert.Equal(0, grid.ColumnDefinitions[2].Width.Value);

            Assert.Contains("Grid container [480x710]", d.Do("turn portrait"));
            Assert.Equal(90, grid.RowDefinitions[2].Height.Value);
        }

        [Fact]
        public void BackOnTheBoardAsksToQuitAndQuitClosesTheApp()
        {
            var d = Start();
            // The first back opens the quit dialog, the second closes it, and the third reopens it
            // so that NoB can quit.
            string s = d.Do("back");
            Assert.Contains("Button NoB \"quit\"", s);
            Assert.DoesNotContain("Grid YNB", d.Do("back"));
            Assert.False(d.Closed);

            d.Do("back");
            d.Do("tap NoB");
            Assert.True(d.Closed);
            Assert.True(IsolatedStorageFile.GetUserStoreForApplication().FileExists("game.sav"));

            // back while the first game is still loading: the page asks to quit
            d = Start();
            d.Frame.Navigate(new System.Uri("/MainPage.xaml", System.UriKind.Relative));
            var page = d.Frame.Content;
            bool pressed = false;
            // LayoutUpdated fires many times, and the flag makes the handler press back only once,
            // queued through the dispatcher while the new page is still loading its game; wait 0
            // then runs the queued work.
            page.LayoutUpdated += (o, e) => { if (!pressed) page.Dispatcher.BeginInvoke(() => d.Do("back")); pressed = true; };
            Assert.Contains("Button NoB \"quit\"", d.Do("wait 0"));
        }

        [Fact]
        public void BubblesMoveWhileAnimationIsOn()
        {
            var d = Start();
            // Twenty bubbles are drawn, and their lines differ after more waiting because the
            // positions change.
            string[] before = Bubbles(d.Do("wait 100"));
            string[] after = Bubbles(d.Do("wait 500"));
            Assert.Equal(20, before.Length);
            Assert.NotEqual(before, after);
        }

        static int CountOf(string s, string part)
        {
            // The number of pieces minus one is the number of matches: "x a x" split on "x" gives
            // three pieces, so two.
            return s.Split(part).Length - 1;
        }

        static char[] Sorted(string s)
        {
            // Sorting the characters lets two boards be compared as sets of tiles, whatever their
            // order.
            char[] c = s.ToCharArray();
            System.Array.Sort(c);
            return c;
        }
    }
}
