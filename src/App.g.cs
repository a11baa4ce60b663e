// What the phone build generates from App.xaml.
using System;
using System.Windows;

namespace telvanor
{
    public partial class App : Application
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/c15;component/App.xaml", UriKind.Relative));
        }
    }
}
