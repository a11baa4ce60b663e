// What the phone build generates from SettingsPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace telvanor
{
    public partial class SettingsPage
    {
        internal TextBlock TBTitle;
        internal CheckBox CBSound;
        internal CheckBox CBBA;
        internal TextBlock TBOrient;
        internal ListBox SOrientList;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/c15;component/SettingsPage.xaml", UriKind.Relative));
        }
    }
}
