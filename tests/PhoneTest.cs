using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Windows;
using Microsoft.Phone;
using telvanor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Each test starts from a phone whose app has never run: empty store, no game in memory.
    /// </summary>
    public abstract class PhoneTest
    {
        protected const string Cat = "Sliding tiles", Sub = "Classic";

        protected PhoneTest()
        {
            // Files a previous test saved would otherwise be loaded at the next start.
            var store = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (string f in store.GetFileNames())
                store.DeleteFile(f);
            // These statics outlive a test, so a game or next level from one test would leak into
            // the next.
            MainPage.gbase = null;
            MainPage.game_next = "";
            mVersion.uf = 0;
            Data.Reset();
            // Only the first test creates the App, which gives later code an Application.Current.
            if (Application.Current == null)
                new App();
        }

        // Starts the app as the phone does; a second call is the next start of the app.
        protected static Device Start()
        {
            // Clearing the game in memory makes the start rebuild it from what the store holds.
            MainPage.gbase = null;
            return Device.Start(() => new App(), "/MainPage.xaml");
        }

        protected static T Field<T>(object o, string name)
        {
            // Reads a private instance field; a wrong name makes GetField return null and the call
            // throw.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // The tile numbers of a game's cells, row by row, 0 for an empty cell.
        protected static IEnumerable<int> Tiles(IGameBase game)
        {
            for (int r = 0; r < game.Rows(); r++)
                for (int c = 0; c < game.Cols(); c++)
                    yield return ((sliderBoardCell)game.GetCell(r, c)).tilen;
        }

        // The board as its tile numbers, rows split by '/'.
        protected static string Board(IGameBase game)
        {
            List<int> tiles = Tiles(game).ToList();
            // Digits are joined with no separator, so a 3x3 board of 1..8 and a gap reads
            // "123/405/786".
            return string.Join("/", Enumerable.Range(0, game.Rows()).Select(r => string.Concat(tiles.Skip(r * game.Cols()).Take(game.Cols()))));
        }

        protected static string Board() { return Board(MainPage.gbase); }

        protected static IGameBase Level(string name)
        {
            var list = new BoardsList();
            return list.CreateGame(Cat, Sub, name);
        }

        protected static string[] Bubbles(string screen)
        {
            // Leading spaces are trimmed, so indented bubble lines count too.
            return screen.Split('\n').Where(l => l.Trim().StartsWith("Bubble @")).ToArray();
        }
    }
}
