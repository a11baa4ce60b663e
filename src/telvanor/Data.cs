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
        public static uint customcolort = 0;
		public static string s_lang = CultureInfo.CurrentCulture.Name;

		public static int SoundMode = 1;
		public static int MusicMode = 0;
		public static int Animation = 1;

		public static int Colorm = 0;
		public static int DBack = 1;

		public static int orient = 0;

        public static int dsb = 2;
        public static int dsf = 1;

        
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
			bool flag = false;

			string s1 = IsolatedStorageSettingsExtensions.Load<string>(IsolatedStorageSettings.ApplicationSettings, "customcolor", customcolor);
			customcolor = s1;

			String image = IsolatedStorageSettingsExtensions.Load<string>(IsolatedStorageSettings.ApplicationSettings, "customimage", customimage);
			customimage = image;

			uint tn = IsolatedStorageSettingsExtensions.Load<uint>(IsolatedStorageSettings.ApplicationSettings, "customcolort", customcolort);
			customcolort = tn;
			
			string sl = IsolatedStorageSettingsExtensions.Load<string>(IsolatedStorageSettings.ApplicationSettings, "s_lang", CultureInfo.CurrentCulture.Name);
			s_lang = sl;
			
			int smode = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "SoundMode", SoundMode);
			SoundMode = smode;

			int mmode = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "MusicMode", MusicMode);
			MusicMode = mmode;

			int anim = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "Animation", Animation);
			Animation = anim;
			
			int ort = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "orient", orient);
			orient = ort;
			
			int back = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "DBack", DBack);
			DBack = back;
			
			int color = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "Colorm", Colorm);
			Colorm = color;

            int sb = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "dsb", dsb);
            dsb = sb;

            int sf = IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "dsf", dsf);
            dsf = sf;

            return flag;
		}
	}
}
