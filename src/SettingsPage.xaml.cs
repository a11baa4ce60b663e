/*
 * Builds the settings page from the shared Data values and writes each user change straight back
 * to them. The sound and animation checkboxes map to 0/1 integers, and the orientation list index
 * is stored directly in Data.orient. Data.Save runs only when the page unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.ComponentModel;
using System.Windows.Resources;
using System.Collections.Generic;
using Microsoft.Phone.Shell;
using telvanor;

namespace telvanor
{
    public partial class SettingsPage : PhoneApplicationPage
    {
        // Constructor
        public SettingsPage()
        {
            InitializeComponent();

            // Orientation codes follow the list order below: 2 locks landscape, 1 locks portrait,
            // and any other value, including 0, allows both.
            switch (Data.orient)
            {
                case 2:
                    this.SupportedOrientations = Microsoft.Phone.Controls.SupportedPageOrientation.Landscape;
                    break;
                case 1:
                    this.SupportedOrientations = Microsoft.Phone.Controls.SupportedPageOrientation.Portrait;
                    break;
                default:
                    this.SupportedOrientations = Microsoft.Phone.Controls.SupportedPageOrientation.PortraitOrLandscape;
                    break;
            }

            Unloaded += new RoutedEventHandler(SettingsPage_Unloaded);
            Loaded += new RoutedEventHandler(SettingsPage_Loaded);

            TBTitle.Text = AppResources.SETTINGS.ToUpper();
            CBSound.IsChecked = Data.SoundMode == 1;
            CBSound.Click += new RoutedEventHandler(CBSound_Click);

            // Any nonzero Animation value shows as checked, but sound is checked only when
            // SoundMode is exactly 1.
            CBBA.IsChecked = Data.Animation != 0;
            CBBA.Click += new RoutedEventHandler(CBBA_Click);
            var sOrient = new List<string> { AppResources.BOTH, AppResources.PORT, AppResources.LAND };
            TBOrient.Text = AppResources.ORIENTATION;
            SOrientList.ItemsSource = sOrient;
            // The selected index is Data.orient itself, so the list order BOTH, PORT, LAND must
            // stay aligned with the switch above.
            SOrientList.SelectedIndex = Data.orient;
            SOrientList.SelectionChanged += new SelectionChangedEventHandler(SOrientList_SelectionChanged);
            SOrientList.UpdateLayout();
            // scroll to...
            this.Dispatcher.BeginInvoke(delegate
                {
                    // The scroll is queued on the dispatcher, so it runs after the constructor
                    // returns.
                    SOrientList.ScrollIntoView(sOrient[Data.orient]);
                }
            );
            SOrientList.UpdateLayout();
        }

        private void SettingsPage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        void SettingsPage_Unloaded(object sender, RoutedEventArgs e)
        {
            // Until this save runs, the handlers' changes exist only in Data.
            Data.Save();
        }

        void CBSound_Click(object sender, RoutedEventArgs e)
        {
            var b = sender as CheckBox;
            bool? c = b.IsChecked;
            // A null IsChecked leaves SoundMode unchanged.
            if (c != null) Data.SoundMode = (bool)c ? 1 : 0;
        }

        void CBBA_Click(object sender, RoutedEventArgs e)
        {
            var b = sender as CheckBox;
            bool? c = b.IsChecked;
            if (c != null) Data.Animation = (bool)c ? 1 : 0;
        }

        void SOrientList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lb = sender as ListBox;
            int n = lb.SelectedIndex;
            // Index -1 appears when the selection is cleared. Only the three valid codes are
            // stored, and this page's own SupportedOrientations are not changed here.
            if (n > -1 && n < 3)
            {
                Data.orient = n;
            }
        }
        //==================
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Back navigation proceeds by default before ChkBack receives the same args.
            e.Cancel = false;
            SOrientList.ChkBack(e);
        }
    }
}
