// What the phone build generates from MenuItem.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace telvanor
{
    public partial class MenuItem
    {
        internal Border border;
        internal Grid LayoutRoot;
        internal Image image1;
        internal TextBlock textBlock1;
        internal TextBlock textBlock2;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/c15;component/MenuItem.xaml", UriKind.Relative));
        }
    }
}
