/*
 * Carries a text and a next value, each set once by the constructor and read-only from outside.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO.IsolatedStorage;

namespace telvanor
{
    public sealed class MenuReturnArgs
    {
        public MenuReturnArgs(string s, string n)
        {
            Text = s;
            Next = n;
        }
        public string Text
        {
            get;
            private set;
        }
        public string Next
        {
            get;
            private set;
        }
    }
}
