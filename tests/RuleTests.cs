/*
 * Checks the game model without the page: moves, scrambling, saving, the level list, locks,
 * parsing of level tags, the stored settings and cell sizing. Games come from BoardsList through
 * Level, and the Set helper feeds tag lines to a new sliderSet the way a level file is read. Every
 * test runs on the empty store that PhoneTest's constructor leaves, so lock states start from
 * nothing won.
 */
using System.Collections.Generic;
using System.Linq;
using telvanor;
using mUtils;
using Xunit;

namespace tests
{
    /// <summary>
    /// The rules the jobs rest on: the slider game, the level file, the level sets, the settings, the board's sizes.
    /// </summary>
    public sealed class RuleTests : PhoneTest
    {
        [Fact]
        public void SliderMovesOnlyATileBesideTheGapUndoesAndDetectsTheWin()
        {
            IGameBase game = Level("1");                        // 123/405/786
            // Select returns 0 when nothing is solved; tapping the gap or a cell not beside it
            // changes nothing, and Undo reports false when there is no move to undo.
            Assert.Equal(0, game.Select(game.GetCell(1, 1)));    // the gap itself
            Assert.Equal(0, game.Select(game.GetCell(0, 0)));    // not beside the gap
            Assert.Equal("123/405/786", Board(game));
            Assert.False(game.Undo());

            // 5 at row 1, column 2 slides left into the gap, giving 123/450/786; then 6 slides up,
            // giving 123/456/780, and Select returns 1 for the win.
            Assert.Equal(0, game.Select(game.GetCell(1, 2)));
            Assert.Equal("123/450/786", Board(game));
            Assert.True(game.IsInProgress());
            Assert.Equal(1, game.Select(game.GetCell(2, 2)));
            Assert.Equal("123/456/780", Board(game));
            Assert.False(game.IsInProgress());
            Assert.Contains("Solved in 2 moves", game.GetStateText());

            // Restart brings back the level's starting layout and makes the game in progress
            // again.
            game.Restart();
            Assert.Equal("123/405/786", Board(game));
            Assert.True(game.IsInProgress());

            // Level 0's set is loaded into the same game object, so its board 123/456/708 is
            // solved by moving 8 once.
            game.FromSet(Level("0").gset);                      // another level into the same game
            Assert.Equal(1, game.Select(game.GetCell(2, 2)));
            Assert.False(game.IsInProgress());
        }

        [Fact]
        public void RandomDealsEveryTileOnceAroundGroundCellsAndIsRefusedWhereForbidden()
        {
            // Level 4 is 3 by 4, which is 12 cells: the ground cell at row 2, column 0 has tile 0
            // and bg -1, one more 0 is the gap, and the other ten cells hold tiles 1 to 10 once
            // each.
            IGameBase game = Level("4");                          // ground in the corner, scrambled at load
            Assert.Equal(0, ((sliderBoardCell)game.GetCell(2, 0)).tilen);
            Assert.Equal(-1, game.GetCell(2, 0).bg);
            Assert.Equal(Enumerable.Range(1, 10), Tiles(game).Where(t => t > 0).OrderBy(t => t));
            Assert.Equal(2, Tiles(game).Count(t => t == 0));
            Assert.Equal(1, game.IsRandom());

            // The level reports random as supported, yet Random returns false and leaves the board
            // untouched.
            IGameBase fixedLevel = Level("1");
            Assert.True(fixedLevel.IsRandomSupported());
            Assert.False(fixedLevel.Random());
            Assert.Equal("123/405/786", Board(fixedLevel));
        }

        [Fact]
        public void ASavedGameLoadsBackWithItsBoardMovesAndUndoList()
        {
            IGameBase game = Level("0");
            // 7 moves right and then 4 moves down, giving 123/056/478; the saved text is split on
            // newlines into the list that LoadStateFromString takes.
            game.Select(game.GetCell(2, 0));
            game.Select(game.GetCell(1, 0));
            var lines = new List<string>(game.SaveStateToString().Split('\n'));

            IGameBase loaded = Level("0");
            Assert.True(loaded.LoadStateFromString(lines));
            Assert.Equal("123/056/478", Board(loaded));
            Assert.Equal(game.SaveStateToString(), loaded.SaveStateToString());
            // The loaded game keeps both moves, and Restart still goes back to level 0's start.
            loaded.Restart();
            Assert.Equal("123/456/708", Board(loaded));
        }

        [Fact]
        public void TheLevelFileGivesOneCategoryItsLevelsInOrderAndTheirNextLevel()
        {
            var list = new BoardsList();
            Assert.Equal(new[] { Cat }, list.Categories().Select(m => m.pName));
            Assert.Equal(new[] { Sub }, list.SubCategories(Cat).Select(m => m.pName));
            Assert.Equal(new[] { "0", "1", "2", "3", "4" }, list.Levels(Cat, Sub).Select(m => m.pName));
            Assert.Empty(list.SubCategories("none"));

            // Level 0 names level 1 as its next level, and the last level names none; an empty
            // name gives the first level, an unknown name gives null, and LoadDefault gives 0 for
            // an unknown category.
            Assert.Equal("1", list.CreateGame(Cat, Sub, "0").GetNext());
            Assert.Equal("", list.CreateGame(Cat, Sub, "4").GetNext());
            Assert.Equal("0", list.CreateGame(Cat, Sub, "").GetName());
            Assert.Equal(4, list.CreateGame(Cat, Sub, "3").Rows());
            Assert.Null(list.CreateGame(Cat, Sub, "9"));
            Assert.Equal(0, list.LoadDefault("none"));
        }

        [Fact]
        public void OnlyTheFirstLevelAndLevelsWonBeforeOrOpenAreUnlocked()
        {
            List<MenuItemT> levels = new BoardsList().Levels(Cat, Sub);
            // Only level 0 starts unlocked; SaveWinner after a win unlocks level 1 and gives level
            // 0 its move text.
            Assert.Equal(new[] { false, true, true, true, true }, levels.Select(m => m.pLocked));
            Assert.False(new BoardsList().Categories()[0].pLocked);

            IGameBase game = Level("0");
            game.Select(game.GetCell(2, 2));
            game.SaveWinner();
            levels = new BoardsList().Levels(Cat, Sub);
            Assert.Equal(new[] { false, false, true, true, true }, levels.Select(m => m.pLocked));
            Assert.Equal("solved in 1 moves", levels[0].Moves);
            Assert.Equal("", levels[1].Moves);

            // A set marked open is unlocked even though the store holds no wins.
            var set = new sliderSet();
            set.SetNum(3);
            set.SetOpen(1);
            Assert.False(set.IsLocked);
        }

        [Fact]
        public void ValidateFillsAMissingSetupAndRefusesRaggedOrMismatchedOrEmptyBoards()
        {
            // Without a set tag, Validate returns 1 and fills in one row of zeros per board row,
            // three wide; Board(1, 1) reads the digit 2.
            var set = Set("<row>111</row>", "<row>121</row>");
            Assert.Equal(1, set.Validate());
            Assert.Equal(new[] { "000", "000" }, set.set);
            Assert.Equal(2, set.Rows());
            Assert.Equal(3, set.Cols());
            Assert.Equal(2, set.Board(1, 1));

            // It returns 0 for rows of different widths, for a set with fewer rows than the board,
            // for a set of width 3 on a board of width 2, and for no rows at all.
            Assert.Equal(0, Set("<row>111</row>", "<row>11</row>").Validate());
            Assert.Equal(0, Set("<row>11</row>", "<row>11</row>", "<set>AB</set>").Validate());
            Assert.Equal(0, Set("<row>11</row>", "<set>ABC</set>").Validate());
            Assert.Equal(0, Set().Validate());
        }

        [Fact]
        public void ProcessStringReadsTheLevelTags()
        {
            // The culture-tagged description is stored with its culture as a prefix, and
            // GetDescription gives the untagged one here; random 0 is read as false.
            var set = Set("<level><l>7</l></level>", "<desc>Plain</desc>", "<desc>Schlicht</desc><culture>de-DE</culture>",
                          "<random>0</random>", "<open>1</open>", "<x tile=\"2\" assign=\"3\"/>", "<x tile=\"4\"/>");
            Assert.Equal("7", set.GetName());
            Assert.Equal(new[] { "Plain", "de-DE:Schlicht" }, set.description);
            Assert.Equal("Plain", set.GetDescription());
            Assert.False(set.random);
            Assert.Equal(1, set.open);
            // Only one entry lands in each of _tile, _assign and _color, although two x tags are
            // given.
            Assert.Equal(new[] { 2 }, set._tile);
            Assert.Equal(new[] { 3 }, set._assign);
            Assert.Equal(new[] { 49 }, set._color);
        }

        [Fact]
        public void DataSavesAndLoadsTheSettingsAndResetRestoresTheDefaults()
        {
            // Reset puts the defaults back, so SoundMode reads 1 until Load brings back the saved
            // 0; orient is also stored under its own settings key.
            Data.SoundMode = 0;
            Data.Animation = 0;
            Data.orient = 2;
            Data.customcolort = 7;
            Data.Save();
            Data.Reset();
            Assert.Equal(1, Data.SoundMode);

            Data.Load();
            Assert.Equal(0, Data.SoundMode);
            Assert.Equal(0, Data.Animation);
            Assert.Equal(2, Data.orient);
            Assert.Equal(7u, Data.customcolort);
            Assert.Equal(2, mSettings.Load("orient", -1));
        }

        [Fact]
        public void ResizeElementsFitsTheLargestSquareCellsInTheRoom()
        {
            // The cell side is the smaller of width over columns and height over rows: 300 / 3 =
            // 100 against 600 / 3 = 200 gives 100, and 600 / 3 = 200 against 240 / 3 = 80 gives
            // 80.
            IGameBase square = Level("0");
            var board = new GameBoard();
            board.CreateGrid(square);
            board.ResizeElements(300, 600);
            Assert.Equal(100, square.GetCell(0, 0).Width);
            board.ResizeElements(600, 240);
            Assert.Equal(80, square.GetCell(2, 2).Width);

            IGameBase wide = Level("4");                          // 3 rows, 4 columns
            var wideBoard = new GameBoard();
            wideBoard.CreateGrid(wide);
            // For 4 columns and 3 rows: 400 / 4 = 100 against 600 / 3 = 200 gives 100, and 800 / 4
            // = 200 against 150 / 3 = 50 gives 50.
            wideBoard.ResizeElements(400, 600);
            Assert.Equal(100, wide.GetCell(0, 3).Height);
            wideBoard.ResizeElements(800, 150);
            Assert.Equal(50, wide.GetCell(0, 0).Width);
        }

        /// <summary>
        /// Lines are fed in order; a level line also goes to SetName, so the set gets its name
        /// before ProcessString reads the same line.
        /// </summary>
        static sliderSet Set(params string[] lines)
        {
            var set = new sliderSet();
            foreach (string line in lines)
            {
                if (line.StartsWith("<level>"))
                    set.SetName(line);
                set.ProcessString(line);
            }
            return set;
        }
    }
}
