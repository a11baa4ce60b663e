using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Text;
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
            var store = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (string f in store.GetFileNames())
                store.DeleteFile(f);
            MainPage.gbase = null;
            MainPage.game_next = "";
            mVersion.uf = 0;
            Data.Reset();
            if (Application.Current == null)
                new App();
        }

        // Starts the app as the phone does; a second call is the next start of the app.
        protected static Device Start()
        {
            MainPage.gbase = null;
            return Device.Start(() => new App(), "/MainPage.xaml");
        }

        protected static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // The board of a game as tile numbers, rows split by '/', 0 for an empty cell.
        protected static string Board(IGameBase game)
        {
            var sb = new StringBuilder();
            for (int r = 0; r < game.Rows(); r++)
            {
                if (r > 0) sb.Append('/');
                for (int c = 0; c < game.Cols(); c++)
                    sb.Append(((sliderBoardCell)game.GetCell(r, c)).tilen);
            }
            return sb.ToString();
        }

        protected static string Board() { return Board(MainPage.gbase); }

        protected static IGameBase Level(string name)
        {
            var list = new BoardsList();
            return list.CreateGame(Cat, Sub, name);
        }

        protected static string[] Bubbles(string screen)
        {
            return screen.Split('\n').Where(l => l.Trim().StartsWith("MD @")).ToArray();
        }
    }
}
