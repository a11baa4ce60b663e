/*
 * Holds the app's settings as static fields with built-in defaults and maps each one to a key of
 * the same name in the application settings store. Load reads every key and falls back to the
 * field's current value when a key is missing or holds another type, so calling Reset first makes
 * those fallbacks the defaults. Save writes all twelve fields and then persists the store. Reset
 * changes the fields in memory only and leaves stored values alone until Save is called.
 */
using System;
using System.Globalization;
using System.IO.IsolatedStorage;
using mUtils;

namespace telvanor
{
	public static class Data
	{
		public static string customcolor = "#a0e0f0";
		public static string customimage = "/Assets/Background/plane1.jpg";
        /// <summary>
        /// Stored as uint; a value saved under this key with another numeric type fails the cast in
        /// Load, and the field keeps its current value.
        /// </summary>
        public static uint customcolort = 0;
		/// <summary>
		/// Defaults to the current culture's name, such as "en-US".
		/// </summary>
		public static string s_lang = CultureInfo.CurrentCulture.Name;

		public static int SoundMode = 1;
		public static int MusicMode = 0;
		public static int Animation = 1;

		public static int Colorm = 0;
		public static int DBack = 1;

		public static int orient = 0;

        public static int dsb = 2;
        public static int dsf = 1;

        
		/// <summary>
		/// Each field is written under its own name, and the final Save call on the store writes
		/// them out together.
		/// </summary>
		public static void Save()
		{
			// Create new or update existing values
			 IsolatedStorageSettingsExtensions.Save<string>(IsolatedStorageSettings.ApplicationSettings, "customcolor", customcolor);
			 IsolatedStorageSettingsExtensions.Save<int>(IsolatedStorageSettings.ApplicationSettings, "Colorm", Colorm);

			 IsolatedStorageSettingsExtensions.Save<string>(IsolatedStorageSettings.ApplicationSettings, "customimage", customimage);
			 IsolatedStorageSettingsExtensions.Save<uint>(IsolatedStorageSettings.ApplicationSettings, "customcolort", customcolort);

             IsolatedStorageSettingsExtensions.Save<string>(IsolatedStorageSettings.ApplicationSettings, "s_lang", s_lang);

			 IsolatedStorageSettingsExtensions.Save<int>(IsolatedStorageSettings.ApplicationSettings, "SoundMode", SoundMode);
			 IsolatedStorageSettingsExtensions.Save<int>(IsolatedStorageSettings.ApplicationSettings, "MusicMode", MusicMode);
			 IsolatedStorageSettingsExtensions.Save<int>(IsolatedStorageSettings.ApplicationSettings, "Animation", Animation);
			
			 IsolatedStorageSettingsExtensions.Save<int>(IsolatedStorageSettings.ApplicationSettings, "orient", orient);
 
                 IsolatedStorageSettingsExtensions.Save<int>(IsolatedStorageSettings.ApplicationSettings, "dsb", dsb);
			 IsolatedStorageSettingsExtensions.Save<int>(IsolatedStorageSettings.ApplicationSettings, "dsf", dsf);

			IsolatedStorageSettingsExtensions.Save<int>(IsolatedStorageSettings.ApplicationSettings, "DBack", DBack);

			// Save settings to isolated storage. 
			IsolatedStorageSettings.ApplicationSettings.Save();
		}

		/// <summary>
		/// The values here match the field initializers, so after Reset the fields hold the same
		/// values as at startup.
		/// </summary>
		public static void Reset()
		{
			customcolor = "#a0e0f0";
			customimage = "/Assets/Background/plane1.jpg";
            customcolort = 0;
			 s_lang = CultureInfo.CurrentCulture.Name;
			
			SoundMode = 1;
			MusicMode = 0;
			Animation = 1;

			orient = 0;
			DBack = 1;
			Colorm = 0;

            dsb = 2;
            dsf = 1;
        }

		public static bool Load()
		{
			customcolor = IsolatedStorageSettingsExtensions.Load<string>(IsolatedStorageSettings.ApplicationSettings, "customcolor", customcolor);

			customimage = IsolatedStorageSettingsExtensions.Load<string>(IsolatedStorageSettings.ApplicationSettings, "customimage", customimage);

			customcolort = IsolatedStorageSettingsExtensions.Load<uint>(IsolatedStorageSettings.ApplicationSettings, "customcolort", customcolort);
			
			// Unlike the other keys, the fallback here is the current culture rather than the
			// field's current value, so an unsaved in-memory language is replaced when the key is
			// absent.
			s_lang = IsolatedStorageSettingsExtensions.Load<string>(IsolatedStorageSettings.ApplicationSettings, "s_lang", CultureInfo.CurrentCulture.Name);
			
			SoundMode = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "SoundMode", SoundMode);

			MusicMode = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "MusicMode", MusicMode);

			Animation = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "Animation", Animation);
			
			orient = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "orient", orient);
			
			DBack = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "DBack", DBack);
			
			Colorm = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "Colorm", Colorm);

            dsb = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "dsb", dsb);

            dsf = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "dsf", dsf);

            // Returns false on every path, whatever was found in the store.
            return false;
		}
	}
}
