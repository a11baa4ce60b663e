using System.IO;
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
    public static class mVersion
    {
        public const int LockTrial = 16;

        public static string name = "MLD1";
        public static int v1 = 1;
        public static int v2 = 0;
        public static int v3 = 0;
        public static int uf = 0;

        static bool _IsTrial = false;

        public static void SaveVersion()
        {
            // CreateFile replaces any existing version file, so each call overwrites the previous
            // record.
            using (IsolatedStorageFileStream f = IsolatedStorageFile.GetUserStoreForApplication().CreateFile("version"))
                using (var s = new StreamWriter(f))
                    s.Write("{0} {1}.{2}.{3}.{4}", name, v1, v2, v3, uf);
        }

        public static bool IsTrial { get { return _IsTrial; } }
    }
}
