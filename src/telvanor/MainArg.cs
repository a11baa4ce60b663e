/*
 * Declares a three-valued enum whose members map to explicit integers, so their numeric values
 * stay fixed when cast or compared.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Phone.Shell;
using System.Net.NetworkInformation;
using Microsoft.Xna.Framework.Media;

namespace telvanor
{
    public enum MainArg
    {
        /// <summary>
        /// Zero makes None the default value of any uninitialized MainArg field or array element.
        /// </summary>
        None = 0,
        MenuSelected = 1,
        GameLoaded = 2
    }
}
