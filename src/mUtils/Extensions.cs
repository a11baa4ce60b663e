/*
 * Provides an in-place random shuffle for lists and typed load and save helpers for
 * IsolatedStorageSettings. Load returns the caller's fallback when the store is null, the key is
 * missing, or the stored object cannot be cast to the requested type. mSettings applies the same
 * helpers to the application-wide store. Save<T> only sets an entry, and the parameterless Save
 * writes the store out.
 */
using System;
using System.IO.IsolatedStorage;
using System.Collections.Generic;

namespace mUtils
{
    public static class mExtensions
    {
        public static void Shuffle<T>(this List<T> th)
        {
            // Seeded from the clock's tick count cast to int, so the order changes with the time
            // of the call.
            Random rng = new Random((int)DateTime.Now.Ticks);

            int n = th.Count;

            while (n > 1)
            {
                n--;
                // Picks k in 0..n for the shrinking prefix; e.g. Count 3 swaps index 2 with one of
                // 0..2, then index 1 with 0..1, and lists of zero or one item are left as they
                // are.
                int k = (int)Math.Floor(rng.NextDouble() * (n + 1));

                T value = th[k];
                th[k] = th[n];
                th[n] = value;
            }
        }
    }

    public static class IsolatedStorageSettingsExtensions
    {
        public static T Load<T>(this IsolatedStorageSettings settings, string keyName)
        {
            // default(T) makes a missing key read as 0 for int and null for string.
            return Load(settings, keyName, default(T));
        }

        public static T Load<T>(this IsolatedStorageSettings settings, string keyName, T defaultValue)
        {
            if ((settings == null) || !settings.Contains(keyName))
                return defaultValue;

            try
            {
                // Unboxing needs the exact stored type, so an int stored under this key read as
                // uint throws here and the fallback is returned.
                return (T)settings[keyName];
            }
            catch (InvalidCastException)
            {
            }

            return defaultValue;
        }

        public static void Save<T>(this IsolatedStorageSettings settings, string keyName, T value)
        {
            if (settings != null)
                settings[keyName] = value;
        }

        public static void Save(this IsolatedStorageSettings settings)
        {
            if (settings != null)
                settings.Save();
        }
    }

    public static class mSettings
    {
        public static T Load<T>(string name, T def)
        {
            return IsolatedStorageSettingsExtensions.Load(IsolatedStorageSettings.ApplicationSettings, name, def);
        }

        public static void Save<T>(string name, T value)
        {
            IsolatedStorageSettingsExtensions.Save(IsolatedStorageSettings.ApplicationSettings, name, value);
        }

        public static void Save()
        {
            IsolatedStorageSettings.ApplicationSettings.Save();
        }
    }
}
