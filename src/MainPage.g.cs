// What the phone build generates from MainPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace telvanor
{
    public partial class MainPage
    {
        internal Grid LayoutGrid;
        internal Storyboard Storyboard1;
        internal ColorAnimation colorChangeWinTitle;
        internal ScrollViewer scroll;
        internal Grid container;
        internal StackPanel BBar;
        internal Grid YNB;
        internal Border NoBorder;
        internal StackPanel YN;
        internal Button YesB;
        internal Button NoB;
        internal Image titleImg;
        internal ProgressBar progBar;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/c15;component/MainPage.xaml", UriKind.Relative));
        }
    }
}
