// What the phone build generates from Page2.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace telvanor
{
    public partial class Page2
    {
        internal Grid mainGrid;
        internal TextBlock textBlock3;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/c15;component/Page2.xaml", UriKind.Relative));
        }
    }
}
