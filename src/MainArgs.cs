/*
 * Wraps a single MainArg value, set once by the constructor and readable afterwards only through a
 * property with a private setter.
 */
using System.IO.IsolatedStorage;
using System.Windows.Threading;
using System.Windows;
using System.Security.Cryptography;
using System.Windows.Controls;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;
using Microsoft.Phone.Tasks;

namespace telvanor
{
    public sealed class MainArgs
    {
        public MainArgs(MainArg t)
        {
            type = t;
        }

        public MainArg type { get; private set; }
    }
}
