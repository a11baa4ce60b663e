/*
 * Turns numeric ids into the program's fixed strings, such as page addresses, image and sound
 * paths and keys of the saved game, and keeps beside them a two-argument format string and the
 * sound file paths as constants.
 */
namespace telvanor
{
    /// <summary>
    /// The program's string table: file names, page addresses, tags and the keys of the saved game.
    /// </summary>
    public static class Loc
    {
        public static string Get(int id)
        {
            switch (id)
            {
                case 917: return "version";
                case 1093: return "msgText";
                case 1114: return "/Page2.xaml?title={0}&text={1}";
                case 1193: return "/Page2.xaml";
                case 1216: return "restart";
                case 1231: return "/SettingsPage.xaml";
                case 1268: return "/Images/appbar.levels.png";
                case 1305: return "/Images/appbar.restart.png";
                case 1344: return "/Images/appbar.undo.png";
                case 1377: return "/Images/appbar.help.png";
                case 1418: return "game.sav";
                // Format for one saved line: the key, an equals sign, then the value in quotes and
                // a newline, so 3 gives Next="3" followed by a line break.
                case 1437: return "Next=\"{0}\"\n";
                case 1460: return "quit";
                case 1469: return ".";
                case 1492: return "=";
                case 1495: return "\"";
                case 1498: return "GameName";
                case 1509: return "Category";
                case 1528: return "Subcategory";
                case 1543: return "Next";
                case 1554: return "Sounds/music.wav";
                case 1843: return "/Images/title.png";
            }
            // An id with no case falls through the switch and gives an empty string, never an
            // exception.
            return "";
        }
    }

    public static class AppFormatString
    {
        public const string _145 = "{0} (category: {1})";
    }

    /// <summary>
    /// Sound files of the games.
    /// </summary>
    public static class R
    {
        public const string snd_tada = "Sounds/tada.wav";
        public const string snd_carpet = "Sounds/carpet.wav";
    }
}
