/*
 * Shows MenuItemT tiles in a vertically scrolling wrap grid of fixed 140 by 140 cells and turns a
 * tap on a tile into an OnClicked event. The control is a one-cell Grid whose ScrollViewer hosts
 * the WrapPanel. SizeChanged keeps the viewer the same size as the grid, which ScrollIndex relies
 * on to count tiles per row.
 */
using A;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace telvanor
{
    internal sealed class MyMenu : Grid
    {

        public ScrollViewer menuView;
        public WrapPanel fBox;

        public delegate void MenuReturn(object sender, MenuReturnArgs e);
        public event MenuReturn OnClicked;

        public int lastIndex;

        public MyMenu(double xW, double yH)
        {
            menuView = new ScrollViewer();
            fBox = new WrapPanel();
            fBox.Visibility = System.Windows.Visibility.Collapsed;

            fBox.ItemHeight = 140d;
            fBox.ItemWidth = 140d;
            fBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

            Background = new SolidColorBrush(Colors.Transparent);
            lastIndex = 0;
            Width = xW;
            Height = yH;
            VerticalAlignment = System.Windows.VerticalAlignment.Center;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

            Children.Add(menuView);
            menuView.Content = fBox;
            menuView.Background = new SolidColorBrush(Colors.Transparent);
            fBox.Background = new SolidColorBrush(Colors.Transparent);
            {
                var rD = new RowDefinition();
                rD.Height = new GridLength(1d, GridUnitType.Auto);
                RowDefinitions.Add(rD);
            }
            {
                var cD = new ColumnDefinition();
                cD.Width = new GridLength(1d, GridUnitType.Auto);
                ColumnDefinitions.Add(cD);
            }
            Grid.SetColumn(menuView, 0);
            Grid.SetRow(menuView, 0);

            fBox.UseLayoutRounding = true;

            fBox.Margin = new Thickness(0d, 0d, 0d, 0d);

            fBox.Visibility = System.Windows.Visibility.Visible;

            SizeChanged += MyMenu_SizeChanged;
        }

        /// <summary>
        /// Scrolls to the row holding the tile at _index: with a 480-wide viewer 3 tiles fit per
        /// row, so index 7 lands on row 2 and offset 280. When one tile or none fits per row, the
        /// index itself is used as the row.
        /// </summary>
        public void ScrollIndex(int _index)
        {
            int cnt = (int)(menuView.Width / fBox.ItemWidth);
            int num = cnt > 1 ? _index / cnt : _index;

            menuView.ScrollToVerticalOffset(fBox.ItemHeight * num);
        }

        public void AddNewItem(MenuItemT item)
        {
            item.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(t_Tap);
            fBox.Children.Add(item);
        }
        /// <summary>
        /// Reads the tile's position from its pName, which must parse as an integer and match its
        /// place among the fBox children. The name of the following tile is sent along only when
        /// one exists and, in the trial version, only for indexes below 16; otherwise it is empty.
        /// Locked or inaccessible tiles raise nothing.
        /// </summary>
        void t_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (sender is MenuItemT)
            {
                MenuItemT item = sender as MenuItemT;
                int index = Convert.ToInt32(item.pName);
                string nextItemName = "";
                if (index >= 0 && index < fBox.Children.Count - 1)
                {
                    if (!mVersion.IsTrial || index < 16)
                    {
                        nextItemName = fBox.Children[index + 1].ToString();
                    }
                }

                if (OnClicked != null && item.Accessible && !item.pLocked)
                    OnClicked(sender, new telvanor.MenuReturnArgs(item.pName, nextItemName));
            }
        }

        public void SetSize(double _width, double _height)
        {
            Width = _width;
            Height = _height;
        }

        /// <summary>
        /// Copies the grid's set size onto the scroll viewer.
        /// </summary>
        void MyMenu_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            menuView.Width = Width;
            menuView.Height = Height;
        }
    }


}
