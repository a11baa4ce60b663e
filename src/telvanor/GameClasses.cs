using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Ink;
using telvanor;

namespace telvanor {
    /// <summary>
    /// Pumps the XNA FrameworkDispatcher, which XNA calls from this app depend on. 333333 ticks of
    /// 100 ns is about 33.3 ms, roughly 30 updates a second. The constructor pumps once so the
    /// dispatcher is updated before the timer starts.
    /// </summary>
    public sealed class XNAFrameworkDispatcherService : IApplicationService {
        DispatcherTimer timer;

        public XNAFrameworkDispatcherService() {
            this.timer = new DispatcherTimer();
            this.timer.Interval = TimeSpan.FromTicks(333333);
            this.timer.Tick += new EventHandler(timer_Tick);
            Microsoft.Xna.Framework.FrameworkDispatcher.Update();
        }

        void timer_Tick(object sender, EventArgs e) {
            Microsoft.Xna.Framework.FrameworkDispatcher.Update();
        }
        void IApplicationService.StartService(ApplicationServiceContext context) {
            this.timer.Start();
        }
        void IApplicationService.StopService() {
            this.timer.Stop();
        }
    }
    #region Localized strings
    /// <summary>
    /// Provides access to string resources.
    /// </summary>
    public sealed class LocalizedStrings {
        public LocalizedStrings() { }
        /// <summary>
        /// Static, so every LocalizedStrings instance hands out the same AppResources.
        /// </summary>
        private static telvanor.AppResources localizedResources = new telvanor.AppResources();
        public AppResources Localizedresources { get { return localizedResources; } }
    }
    #endregion

    public sealed class sliderSet : CGameSet {
        public sliderSet() {
            game = "3 4 7 2 8 6 1 5 0";
            random = true;
        }
        /// <summary>
        /// Returns the one character at column c of row r. c must lie inside set[r], or Substring
        /// throws.
        /// </summary>
        public string SSetup(int r, int c) {
            string v = set[r].Substring(c, 1);
            return v;
        }
    }
    /// <summary>
    /// Cell of the sliding tile board
    /// </summary>
    public sealed class sliderBoardCell : BoardCell {
        /// <summary>
        /// Index value of this cell's number (when greater than zero)
        /// </summary>
        public int tilen;
        /// <summary>
        /// Letter/String value for this cell, empty string when there is no tile
        /// </summary>
        public String tiles;
        /// <summary>
        /// Border that encompasses the "number."
        /// </summary>
        public Border item;
        /// <summary>
        /// Object that shows the value of this cell
        /// </summary>
        public TextBlock text;
        /// <summary>
        /// Rectangle object that will provide a tile's "ground"
        /// </summary>
        public Rectangle bgitem;
        /// <summary>
        /// row and col must be set before reset_bgitem, which puts them into the name. bgitem is
        /// added before item, so the tile draws above the ground. Both, and text, must exist before
        /// Show.
        /// </summary>
        public sliderBoardCell(int r, int c) {
            row = r;
            col = c;
            bg = -1;
            tile = 0;
            tilen = 0;
            reset_bgitem();
            reset_item();
            item.Background = new SolidColorBrush((Color)App.Current.Resources["PhoneContrastBackgroundColor"]);
            item.BorderBrush = new SolidColorBrush(Color.FromArgb(255,255,255,255));
            item.BorderThickness = new Thickness(4, 4, 4, 4);
            this.Background = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            bgitem.Fill = new SolidColorBrush(
                Color.FromArgb(200, 128, 128, 128));
            Show();
        }
        /// <summary>
        /// Example: hw = 60 gives a 58x58 tile offset by 1 on top and left. The ground is 59x59
        /// with a 1 margin, and the font is 40.
        /// </summary>
        public override void Resize(double hw) {
            Width = hw;
            Height = hw;
            double x = hw - 2;
            double y = (hw - x) / 2;
            item.Width = x;
            item.Height = x;
            item.Margin = new Thickness(y, y, 0, 0);
            item.VerticalAlignment = VerticalAlignment.Center;
            item.HorizontalAlignment = HorizontalAlignment.Center;
            bgitem.Height = hw-1;
            bgitem.Width = hw-1;
            bgitem.Margin = new Thickness(1, 1, 0, 0);
            text.FontSize = hw * 2 / 3;
        }
        /// <summary>
        /// After this, Show must not be called, since it dereferences bgitem.
        /// </summary>
        public override void Clear() {
            item = null;
            bgitem = null;
            this.Children.Clear();
            base.Clear(); // null out children!
        }
        /// <summary>
        /// Reset back to ground color (-1). 
        /// Reset back to empty cell (0).
        /// </summary>
        public void SetGround() {
            bg = -1;
            tile = 0;
            tilen = 0;
            tiles = "";
            Show();
        }
        /// <summary>
        /// Change the opacity state of bgitem (BoardCell "ground")
        /// </summary>
        /// <param name="n">negative - hidden, 0 - dim, other values - bright</param>
        public void SetBg(int n) {
            bg = n;
            Show();
        }
        /// <summary>
        /// Reset back to empty cell display (0). BG still active.
        /// </summary>
        public void EmptyCell() {
            tile = 0;
            tilen = 0;
            tiles = "";
            Show();
        }
        /// <summary>
        /// Set the tile of this cell. An empty string or a leading '0' means no tile,
        /// otherwise the first letter gives the tile number ('A' is 1).
        /// </summary>
        /// <param name="n">"setting for this round"</param>
        public void SetTile(String n) {
            // n must not be null. Only the first character decides the tile. Example: "C" gives
            // tile 1, tilen 3, tiles "C"; "0..." or "" gives an empty cell.
            if (n.Length > 0) {
                tile = n[0] == '0' ? 0 : 1;
                tiles = n[0] == '0' ? "" : n;
                if (n[0] != '0') {
                    tilen = n[0] - 'A' + 1;
                } else {
                    tilen = 0;
                }
            } else {
                tile = 0;
                tilen = 0;
                tiles = "";
            }
            Show();
        }
        /// <summary>
        /// Show this BoardCell's items on screen, correctly managing visibility
        /// </summary>
        public override void Show() {
            if (item != null) {
                if (tile == 0) {
                    item.Visibility = Visibility.Collapsed;
                } else {
                    item.Visibility = Visibility.Visible;
                }
            }
            // The number is written even when the tile is collapsed, so text always matches tilen.
            text.Text = tilen.ToString();
            if (bg >= 0) {
                // bg 0 is dim (0.5), positive is bright (0.9). Negative makes the ground fully
                // transparent, though it still takes its space.
                bgitem.Opacity = bg == 0 ? 0.50 : 0.90;
            } else {
                bgitem.Opacity = 0.0;
            }
        }
        /// <summary>
        /// Create all TextBlock and BorderItem items
        /// </summary>
        private void reset_item() {
            item = new Border();
            item.HorizontalAlignment = HorizontalAlignment.Center;
            item.VerticalAlignment = VerticalAlignment.Center;
            text = new TextBlock();
            text.HorizontalAlignment = HorizontalAlignment.Center;
            text.VerticalAlignment = VerticalAlignment.Center;
            item.Child = text;
            this.Children.Add(item);
        }

        /// <summary>
        /// Reset bgitem object.
        /// </summary>
        private void reset_bgitem() {
            bgitem = new Rectangle();
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("b{0}_{1}", row, col);
            bgitem.Name = sb.ToString();
            this.Children.Add(bgitem);
        }
        public override String ToString() {
            StringBuilder sb = new StringBuilder();
            // Unlike the Name set by GameBoard, there is no separator: row 2, column 1 gives
            // "c21".
            sb.AppendFormat("c{0}{1}", row, col);
            return sb.ToString();
        }
    }
}
