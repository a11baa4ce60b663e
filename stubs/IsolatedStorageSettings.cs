// Stand-in for the Windows Phone 7.1 SDK: IsolatedStorageSettings, kept in the app's real IsolatedStorageFile.
using System.Collections.Generic;
using System.Globalization;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        const string FileName = "__ApplicationSettings";
        static IsolatedStorageSettings application;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings { get { return application ?? (application = Read()); } }

        // A new start of the app reads the store afresh.
        internal static void Reset() { application = null; }

        public bool Contains(string key) { return values.ContainsKey(key); }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        /// <summary>
        /// Values are kept as key, type name and invariant text and rebuilt by Convert.ChangeType,
        /// so only simple convertible types come back, unlike the SDK's DataContractSerializer
        /// store.
        /// </summary>
        public void Save()
        {
            using (var writer = new StreamWriter(IsolatedStorageFile.GetUserStoreForApplication().CreateFile(FileName)))
                foreach (var pair in values)
                    writer.WriteLine(pair.Key + "\t" + pair.Value.GetType().FullName + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
        }

        static IsolatedStorageSettings Read()
        {
            var settings = new IsolatedStorageSettings();
            var store = IsolatedStorageFile.GetUserStoreForApplication();
            if (!store.FileExists(FileName)) return settings;
            using (var reader = new StreamReader(store.OpenFile(FileName, FileMode.Open)))
                for (string line; (line = reader.ReadLine()) != null; )
                {
                    string[] p = line.Split('\t');
                    settings.values[p[0]] = Convert.ChangeType(p[2], Type.GetType(p[1]), CultureInfo.InvariantCulture);
                }
            return settings;
        }
    }
}
