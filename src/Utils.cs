using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using telvanor;

namespace A
{
    public static class Strings
    {
        public static string Enc(string s)
        {
            return Uri.EscapeDataString(s);
        }

        /// <summary>
        /// The number in the part at index (from the end when negative) of text split by split,
        /// without sep and quote around it; def when it is not a number.
        /// </summary>
        public static int ValueOf(string text, string split, string sep, string quote, int index, int def)
        {
            // Text is split on the whole split string, and empty parts are kept. The index must
            // lie between -parts.Length and parts.Length - 1, or the lookup throws.
            string[] parts = text.Split(new[] { split }, StringSplitOptions.None);
            int value;
            // A negative index counts from the end. For "a;b;7" split on ";", index -1 gives 3 +
            // (-1) = 2, so the part is "7". Whitespace is trimmed first, then any sep or quote
            // characters at either end.
            string part = parts[index < 0 ? parts.Length + index : index].Trim().Trim((sep + quote).ToCharArray());
            return int.TryParse(part, out value) ? value : def;
        }

        /// <summary>
        /// The value of the line "key" sep "value" among lines, without quote around it; "" when no line has it.
        /// exact: the whole key must match, else the line only starts with it.
        /// </summary>
        public static string ValueOf(List<string> lines, string key, string sep, string quote, bool exact)
        {
            foreach (string line in lines)
            {
                // The first line that matches wins, so a later duplicate key is never seen.
                int at = line.IndexOf(sep, StringComparison.Ordinal);
                // A line with sep at position 0 has an empty key and is always skipped.
                if (at > 0 && (exact ? line.Substring(0, at) == key : line.StartsWith(key, StringComparison.Ordinal)))
                    return line.Substring(at + sep.Length).Trim(quote.ToCharArray());
            }
            return "";
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// The value of the tag name in a level-file line: open name close value open / name close.
        /// </summary>
        public static string TagValue(this string line, string name, string open, string close)
        {
            return CXML.GetSubstring(line, open + name + close, open + "/" + name + close);
        }
    }
}

namespace telvanor
{
    public static class sUtils
    {
        public static List<string> SplitParams(string s, string separator)
        {
            // Empty entries are dropped, so "a,,b" split on "," gives two items.
            return new List<string>(s.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries));
        }

        public static string FindValueInArray(List<string> s, string key, string def, bool exact)
        {
            string value = A.Strings.ValueOf(s, key, "=", "", exact);
            // An empty value counts as missing, so "key=" also yields def.
            return value.Length > 0 ? value : def;
        }

        public static int FindValueInArray(List<string> s, string key, int def, bool exact)
        {
            int value;
            return int.TryParse(FindValueInArray(s, key, "", exact), out value) ? value : def;
        }
    }

    public static class CXML
    {
        /// <summary>
        /// The text between the first open and the close after it; "" when either is missing.
        /// </summary>
        public static string GetSubstring(string s, string open, string close)
        {
            int from = s.IndexOf(open, StringComparison.Ordinal);
            if (from < 0)
                return "";
            from += open.Length;
            // The close is searched only after the end of open, so open and close may be the same
            // string. For example, "<a>1</a>" with "<a>" and "</a>" gives "1".
            int to = s.IndexOf(close, from, StringComparison.Ordinal);
            return to < 0 ? "" : s.Substring(from, to - from);
        }

        /// <summary>
        /// The integer attribute name="value" of a line; def when it is missing or not a number.
        /// </summary>
        public static int GetAttribute(string s, string name, int def)
        {
            int value;
            // The leading space makes name match whole. A line holding ` subtile="3"` does not
            // match name "tile".
            return int.TryParse(GetSubstring(s, " " + name + "=\"", "\""), out value) ? value : def;
        }
    }

    public static class ListBoxExtensions
    {
        /// <summary>
        /// The back key on a list: a ListBox has nothing open to close, so back still goes back.
        /// </summary>
        public static void ChkBack(this ListBox list, CancelEventArgs e)
        {
        }
    }
}

namespace mUtils
{
    public static class mSound
    {
        public static void PlayEffect(string file)
        {
            PlayEffect(file, 1f, false);
        }

        public static void PlayEffect(string file, float volume, bool loop)
        {
            using (Stream stream = TitleContainer.OpenStream(file))
            {
                // The effect is built from the stream before the using block disposes it.
                SoundEffectInstance sound = SoundEffect.FromStream(stream).CreateInstance();
                sound.Volume = volume;
                sound.IsLooped = loop;
                sound.Play();
            }
        }

        /// <summary>
        /// Plays file as an effect or as background music through the media player; nothing when volume is off.
        /// </summary>
        public static void PlaySound(string file, float volume, bool effect, bool repeat)
        {
            // A volume of zero or below opens no file at all.
            if (volume <= 0)
                return;
            if (effect)
            {
                PlayEffect(file, volume, repeat);
                return;
            }
            // Repeat and volume are set before Play so that they apply to this song.
            MediaPlayer.IsRepeating = repeat;
            MediaPlayer.Volume = volume;
            MediaPlayer.Play(Song.FromUri(file, new Uri(file, UriKind.Relative)));
        }
    }
}
