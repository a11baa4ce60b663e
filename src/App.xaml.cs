using System;
using System.Windows;

namespace telvanor
{
    public partial class App : Application
    {
        /// <summary>
        /// Images shared by the pages (the lock pictures of the levels menu).
        /// </summary>
        public static mUtils.cImages il = new mUtils.cImages();

        public App()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the app as the phone's own close does, so the game is saved.
        /// </summary>
        public static void Quit()
        {
            Current.Terminate();
        }

        // Closing or deactivation: keep the game and the version it was saved by.
        private void Application_Leaving(object sender, EventArgs e)
        {
            MainPage.SaveState();
            mVersion.SaveVersion();
        }
    }
}
