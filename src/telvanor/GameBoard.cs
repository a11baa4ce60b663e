/*
 * Builds the playing board as a centred Grid from an IGameBase and sends cell taps back to that
 * game. CreateGrid stores the game and grid that the other methods share, so it must run before
 * ResizeElements or UpdateLayout do anything. Each cell's manipulation events pass through the
 * Pause check and the game's in-progress check before reaching game.Select. The stateupdated event
 * then carries the result out. Clear drops the shared state again.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace telvanor
{
    public sealed class GameBoard {
        public delegate void StateUpdatedHandler(object sender, GameBoardArgs e);
        /// <summary>
        /// Raised after each selection the game accepts, carrying Select's integer result and the
        /// game itself.
        /// </summary>
        public event StateUpdatedHandler stateupdated;

        public GameBoard()
        {
            Pause = false;
        }
        /// <summary>
        /// While true, both manipulation handlers ignore every gesture, so taps reach neither the
        /// game nor stateupdated.
        /// </summary>
        public bool Pause { get; set; }
        private Grid boardgrid; // object to hold board cells
        private IGameBase game; // base game object
        /// <summary>
        /// Each BoardCell's own Clear runs before the children are detached. Nulling boardgrid
        /// afterwards turns ResizeElements and UpdateLayout into no-ops until the next CreateGrid.
        /// </summary>
        public void Clear() {
            if (boardgrid != null) {
                foreach (UIElement e in boardgrid.Children) { // clear all contents
                    if (e is BoardCell) {
                        BoardCell z = e as BoardCell;
                        z.Clear();
                    }
                }
                boardgrid.Children.Clear(); // clear whole grid
            }
            game = null;
            boardgrid = null;
        }
        public Grid CreateGrid(IGameBase b) {
            game = b;
            boardgrid = new Grid();
            boardgrid.Background = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            // Init runs before Rows and Cols are read, so the grid's dimensions come from the
            // game's initialised state.
            b.Init();
            int x, y, r = b.Rows(), c = b.Cols();
            #region set the boardgrid style
            boardgrid.HorizontalAlignment = HorizontalAlignment.Center;
            boardgrid.VerticalAlignment = VerticalAlignment.Center;
            #endregion
            #region Create Rows and Columns based on game considerations
            for (x = 0; x < r; ++x) {
                RowDefinition rd = new RowDefinition();
                // Auto rows and columns take their size from the cells, which ResizeElements sets
                // explicitly.
                rd.Height = new GridLength(1, GridUnitType.Auto);
                boardgrid.RowDefinitions.Add(rd);
            }
            for (x = 0; x < c; ++x) {
                ColumnDefinition cd = new ColumnDefinition();
                cd.Width = new GridLength(1, GridUnitType.Auto);
                boardgrid.ColumnDefinitions.Add(cd);
            }
            #endregion
            #region Add each cell to its area, which is selected in grid, with its objects
            for (x = 0; x < r; ++x) {
                for (y = 0; y < c; ++y) {
                    StringBuilder d = new StringBuilder();
                    BoardCell cell = b.GetCell(x, y);
                    // A cell's name encodes row then column, for example "c2_0" for row 2, column
                    // 0.
                    d.AppendFormat("c{0}_{1}", x, y);
                    cell.Name = d.ToString();
                    cell.ManipulationStarted += new EventHandler<ManipulationStartedEventArgs>(
                        cell_ManipulationStarted);
                    cell.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(
                        cell_ManipulationCompleted);
                    Grid.SetColumn(cell, y);
                    Grid.SetRow(cell, x);
                    cell.HorizontalAlignment = HorizontalAlignment.Stretch;
                    cell.VerticalAlignment = VerticalAlignment.Stretch;
                    // Each cell starts with an identity ScaleTransform as its render transform.
                    ScaleTransform myScale = new ScaleTransform();
                    myScale.ScaleX = 1;
                    myScale.ScaleY = 1;
                    cell.RenderTransform = myScale;
                    boardgrid.Children.Add(cell);
                }
            }
            #endregion
            // Other runs only after every cell is in the grid.
            b.Other(); // execute other actions
            return boardgrid; // return grid to MainPage
        }
        private void cell_ManipulationCompleted(object sender,
            ManipulationCompletedEventArgs e) {
            if (sender is BoardCell && !Pause) {
                // A completed manipulation counts as a selection only when its total scale is zero
                // on both axes.
                if (e.TotalManipulation.Scale.X == 0 &&
                    e.TotalManipulation.Scale.Y == 0) {
                    BoardCell t = sender as BoardCell;
                    if (t != null) {
                        // The drag offset is stored on the cell before Select is called, so the
                        // values are already set when the game handles the selection.
                        t.deltaX = e.TotalManipulation.Translation.X;
                        t.deltaY = e.TotalManipulation.Translation.Y;
                        // Once the game is no longer in progress, taps are dropped without raising
                        // stateupdated.
                        if (game.IsInProgress()) {
                            int r = game.Select(t);
                            stateupdated(this,
                                new GameBoardArgs(r, game));
                        }
                    }
                }
            }
        }

        private void cell_ManipulationStarted(object sender,
            ManipulationStartedEventArgs e) {
            if (sender is BoardCell && !Pause) {
                BoardCell t = sender as BoardCell;
                if (t != null) {
                    // Zeroing at the start keeps offsets from an earlier gesture from carrying
                    // into this one.
                    t.deltaX = 0;
                    t.deltaY = 0;
                }
            }
        }
        /*
         * Math algorithm to calculate new value for BoardCell r x c!
         */
        public void ResizeElements(double w, double h) {
            if (boardgrid == null) {
                return;
            }
            double v;
            int rows = boardgrid.RowDefinitions.Count();
            int cols = boardgrid.ColumnDefinitions.Count();
            double wi, hi, c, r;
            // When there are more columns than rows, width and height swap roles, so v is measured
            // along the shorter count. Example: 4 rows, 3 columns, w=480, h=500 gives v=160, and
            // 160×4=640 is more than 500.
            bool rc = (cols > rows);
            if (rc) {
                wi = h;
                hi = w;
                c = rows;
                r = cols;
            } else {
                wi = w;
                hi = h;
                c = cols;
                r = rows;
            }
            v = wi / c;
            // v drops by one unit at a time until the longer side fits. In the example it stops at
            // 125, because 125×4=500.
            for (; v * r > hi; v -= 1) { }
            
            foreach (UIElement e in boardgrid.Children) {
                #region resize the cell
                if (e is BoardCell) {
                    BoardCell cell = e as BoardCell;
                    // Every cell receives the same side length, so all tiles stay square and
                    // equal.
                    cell.Resize(v);
                }
                #endregion
            }
        }
        public void UpdateLayout() {
            // The grid will not update layout after a change to it's RowDefinitions or ColumnDefinitions
            // collection, so we need to force an update
            if (boardgrid != null) {
                foreach (UIElement e in boardgrid.Children) {
                    if (e is BoardCell) {
                        BoardCell z = e as BoardCell;
                        // Invalidate is called on each cell first, then the grid's layout pass
                        // below picks up their new sizes.
                        z.Invalidate();
                    }
                }
            }
            if (boardgrid != null) {
                boardgrid.UpdateLayout();
            }
        }
    }
}
