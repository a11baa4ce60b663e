/*
 * Runs a sliding-tile puzzle on a grid where ground cells are off the board and every other cell
 * may hold a tile or be empty. FromSet builds the board from a sliderSet, and when no tile is
 * placed, Random fills it with lettered tiles and scrambles it by walking the empty cell. Select
 * moves a clicked tile into an adjacent empty cell through CanMove then MoveTile, an order that
 * matters because CanMove leaves the target in emptyrow and emptycol. Each move is logged as text
 * for Undo and saving, and GetState rechecks tile order so GetResult can report 1 for solved and 0
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace telvanor
{
    public sealed class slider : telvanor.IGameBase
    {

        /// <summary>
        /// Background codes kept in each cell's bg; FromSet maps set values 0, 1 and 2 to these, so
        /// each code is the set value minus one.
        /// </summary>
        static int BG_GROUND = -1;
        static int BG_TOP = 0;
        static int BG_BOTTOM = 1;

        /// <summary>
        /// A cell whose tile equals TILE_NONE counts as empty throughout this class.
        /// </summary>
        static int TILE_NONE = 0;
        static int TILE_LIGHT = 1;
        static int TILE_DARK = 2;

        static int UNDO_SECOND = 1;
        static int UNDO_BOTH = 2;

        /// <summary>
        /// Destination found by the last successful CanMove; MoveTile reads it, so a CanMove call
        /// in between (GetState makes one per cell) changes where the tile goes.
        /// </summary>
        private int emptyrow;
        private int emptycol;
        private sliderBoardCell[,] board;
        /// <summary>
        /// One entry per player move, formatted "r c emptyr emptyc" (origin then destination),
        /// consumed from the end by Undo and written out by SaveStateToString.
        /// </summary>
        private List<string> movelist;
        private sliderSet thisset;
        /// <summary>
        /// Select stores GetResult here, so after a solving move it becomes 1 and Select refuses
        /// further moves while it stays non-zero; GetStateText picks its message from it.
        /// </summary>
        private int cycle;
        private System.Random rand;
        private int centerr;
        private int centerc;
        private int ndia;
        private int ndir;
        private int dia;
        private int direct;
        private int shift;
        private int needcount;
        private int needcolor;
        private int canremovefirst;
        private int canremovesecond;
        private int triangular;
        private int checkstate;
        /// <summary>
        /// Set to 1 once Random has built the layout; saved as isRandomSetup.
        /// </summary>
        private int rndscramble;
        private int bottomtiles;
        private int toptiles;
        private int diatiles;
        /// <summary>
        /// In GetState, the number of cells that have an empty neighbour; Undo sets it to 1 and
        /// GetResult clears it once solved.
        /// </summary>
        private int ischecked;
        /// <summary>
        /// 0 only when GetState finds every checked cell in order; Undo sets it to 1 without
        /// rechecking.
        /// </summary>
        private int unsolved;
        private int gomba;
        /// <summary>
        /// Number of non-ground cells, counted in FromSet; GetState exempts the last of them from
        /// the order check.
        /// </summary>
        private int cellcount;

        public slider()
        {
            m_Init();
            cmn_Init();
        }
        public slider ( CGameSet SET )
        {
            m_Init();
            cmn_Init();
            FromSet( SET );
        }
        public override string GetHelpText ()
        {
            return AppResources.MENUHELP;
        }

        private void m_Init ()
        {
            // The cast keeps only the low 32 bits of the tick count as the seed in the default
            // unchecked context.
            rand=new System.Random((int)DateTime.Now.Ticks);
        }

        private void cmn_Init ()
        {
            // FromSet calls this again before scanning the board, so cellcount starts from zero
            // for each new set.
            name = description = "";
            rows = cols = 0;

            centerr = centerc = ndia = ndir = 0;

            dia = direct = shift = needcount = needcolor = canremovefirst = canremovesecond = triangular = 0;

            bottomtiles = toptiles = diatiles = ischecked = moves = unsolved = gomba = cellcount = 0;

            cycle=0;

            rndscramble = 0;
        }

        private void m_OpenShadow ( int r, int c )
        {
            // Positions outside the grid are ignored instead of raising an index error.
            if ( r < rows && r >= 0 && c < cols && c >= 0 )
            {
                board[r, c].Show();
            }
        }

        public override bool FromSet ( telvanor.CGameSet set )
        {

            bool wasSet = false;
            int i, j, ii, jj;
            sliderBoardCell t;

            base.FromSet( set );

            if (set is sliderSet)
            {
                thisset = set as sliderSet;
                wasSet = true;

                // A fresh list, so Undo cannot reach moves made on a previous set.
                movelist = new List<string>();

                cmn_Init();

                rows = thisset.Rows();
                cols = thisset.Cols();
                board = new sliderBoardCell[ rows, cols ];

                name = set.GetName();

                description = set.GetDescription();

                rndscramble = 0;

                for ( ii = 0; ii < rows; ii++ )
                {

                    for ( jj = 0; jj < cols; jj++ )
                    {

                        t = new sliderBoardCell( ii, jj );

                        // Set values 0, 1 and 2 give ground, top and bottom; any other value
                        // leaves the background as the sliderBoardCell constructor set it.
                        if ( thisset.Board(ii, jj)==0 ) t.SetGround();
                        else if ( thisset.Board(ii, jj)==1 ) t.SetBg( BG_TOP );
                        else if ( thisset.Board(ii, jj)==2 ) t.SetBg( BG_BOTTOM );

                        t.SetTile( thisset.SSetup(ii, jj) );

                        if ( t.bg != BG_GROUND ) cellcount++;

                        board[ ii, jj ] = t;

                    }
                }
                // closed becomes 1 at the first cell holding a tile, and the loop conditions stop
                // the scan there.
                int closed=0;
                for ( i = 0; i < rows && closed==0; i++ )
                {
                    for ( j = 0; j < cols && closed==0; j++ )
                    {
                        if (board[i,j].tile!=TILE_NONE)
                            closed=1;
                    }
                }


                // These rules are copied before Random runs, so Random's own values for direct,
                // needcount, dia and canremovefirst are the ones kept.
                dia       = thisset.diagonal;
                direct    = thisset.direct;
                shift     = thisset.shift;
                needcount = thisset.needcount;
                needcolor = thisset.needcolor;
                canremovefirst = thisset.canremovefirst;
                canremovesecond = thisset.canremovesecond;
                triangular = thisset.triangular;

                // A set with no tiles placed gets a generated layout instead.
                if ( closed==0 ) Random();

                // Computes unsolved from the starting layout so GetResult is right before the
                // first move.
                GetState();

            }

            return wasSet;
        }

        public override bool Undo ()
        {

            int i,j,ri,ci;
            int len = movelist.Count;

            if ( len>0 )
            {

                string last;
                List<string> cmove;

                // The entry holds origin (i, j) then destination (ri, ci); the tile is carried
                // back from destination to origin.
                last = movelist[ len-1 ];
                cmove = sUtils.SplitParams(last, " ");

                i = Convert.ToInt32(cmove[0]);
                j = Convert.ToInt32(cmove[1]);
                ri = Convert.ToInt32(cmove[2]);
                ci = Convert.ToInt32(cmove[3]);

                string tmp = board[ ri, ci ].tiles;

                board[ ri, ci ].EmptyCell();
                board[ i, j ].SetTile(tmp);

                movelist.RemoveAt( len-1 );

                // Mirrors the increment in MoveTile.
                moves--;

                // Marked unsolved without recounting; the next GetState recomputes it.
                ischecked = 1;
                unsolved = 1;
            }

            return ( len>0 );
        }

        public override int GetResult ()
        {
            // A solved result clears ischecked as a side effect.
            if ( unsolved==0) ischecked=0;
            if ( unsolved!=0)
                return 0;
            else
                return 1;
        }

        public override int GetState ()
        {
            int i,j;
            int prev;
            int ctr;

            // Every counter is rebuilt from scratch on each call.
            bottomtiles = toptiles = diatiles = ischecked = unsolved = gomba = 0;

            // prev is the number expected in the current non-ground cell, counting from 1 in
            // row-major order. With three non-ground cells, tilen values 1 and 2 in the first two
            // pass whatever the third holds, since there prev equals cellcount (3); a 2 in the
            // first cell sets unsolved.
            prev = 1;
            for ( i = 0; i < rows; i++ )
            {

                for ( j = 0; j < cols; j++ )
                {

                    if ( board[i,j].bg!=BG_GROUND )
                    {
                        ctr = board[i,j].tilen;
                        // The last non-ground cell is never checked, which leaves room for the
                        // empty cell.
                        if ( ctr != prev && prev!=cellcount )
                            unsolved = 1;
                        if ( ctr!=TILE_NONE ) // It means a filled cell
                        {
                            toptiles++;
                            bottomtiles++;
                        }
                        // CanMove overwrites emptyrow and emptycol for each cell it accepts.
                        if (CanMove(i,j)>0)
                        {
                            ischecked++;
                        }
                        prev++;
                    }

                }
            }

            // Results stay in the fields; the return value is always 0.
            return 0;
        }

        public override string GetStateText ()
        {
            StringBuilder x= new StringBuilder();
            x.AppendFormat( "Sliding Tiles {0}\n", name );

            // Only cycle values 0, -1 and 1 add a line; any other value leaves just the title.
            switch ( cycle )
            {
                case 0:
                    x.AppendFormat( AppResources.FLIPSTATE0, moves );
                    break;
                case -1:
                    x.AppendFormat( AppResources.PEGSTATEM1, moves );
                    break;
                case 1:
                    x.AppendFormat( AppResources.PEGSTATE1, moves );
                    break;
            }

            return x.ToString();
        }

        /// <summary>
        /// Looks up, down, left, then right and stops at the first neighbour that lies inside the
        /// grid, is not ground and holds no tile, storing it in emptyrow and emptycol and returning
        /// 1. Returns 0 and leaves them unchanged when none qualifies; the cell at (r, c) itself is
        /// not examined.
        /// </summary>
        int CanMove( int r, int c )
        {

            if ( r-1 >= 0 && board[ r-1, c ].tile == TILE_NONE && board[ r-1, c ].bg!=BG_GROUND  )
            {
                emptyrow = r-1;
                emptycol = c;
                return 1;
            }

            if ( r+1 < rows && board[ r+1, c ].tile == TILE_NONE && board[ r+1, c ].bg!=BG_GROUND )
            {
                emptyrow = r+1;
                emptycol = c;
                return 1;
            }

            if ( c-1 >=0 && board[ r, c-1 ].tile == TILE_NONE && board[ r, c-1 ].bg!=BG_GROUND )
            {
                emptyrow = r;
                emptycol = c-1;
                return 1;
            }

            if ( c+1 < cols && board[ r, c+1 ].tile == TILE_NONE && board[ r, c+1 ].bg!=BG_GROUND )
            {
                emptyrow = r;
                emptycol = c+1;
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Must follow a CanMove for the same (r, c), since the destination comes from emptyrow and
        /// emptycol. The tile string is copied before the source is emptied, otherwise it would be
        /// lost. Always returns 1.
        /// </summary>
        int MoveTile( int r, int c )
        {

            StringBuilder myMove= new StringBuilder();

            board[ emptyrow, emptycol ].SetTile( board[r,c].tiles );
            board[ r, c ].EmptyCell();

            // For a tile at (2,1) sliding right this logs "2 1 2 2"; Undo parses the fields in
            // this order.
            myMove.AppendFormat("{0} {1} {2} {3}",r,c,emptyrow,emptycol);
            movelist.Add( ( myMove ).ToString( ) );
            moves++;

            return 1;
        }

        private void m_SwapTwoCells ( int r0, int c0, int r1, int c1 )
        {
            // Only the tiles strings move, through SetTile; backgrounds stay, and nothing goes
            // into movelist.
            string tmp = board[ r0, c0 ].tiles;
            board[ r0, c0 ].SetTile( board[ r1, c1 ].tiles );
            board[ r1, c1 ].SetTile( tmp );
        }

        /// <summary>
        /// Scrambles by walking the empty cell: each step swaps it with a non-ground neighbour, the
        /// same exchange a slide makes.
        /// </summary>
        private void m_TossStep ( int stepcount )
        {

            int i, j;
            int startr = -1, startc = -1;
            int r;

            int prevst;

            // With several empty non-ground cells the last in row-major order walks; with none,
            // the method does nothing.
            i = 0;
            for ( ; i < rows; i++ )
            {
                for ( j = 0; j < cols; j++ )
                {
                    if ( board[ i, j ].bg != BG_GROUND && board[ i, j ].tile==TILE_NONE)
                    {
                        startr = i;
                        startc = j;
                    }
                }
            }

            r = 2;
            prevst = 0;

            if ( -1 != startc && startr!=-1)
            {
                i = 0;
                while ( i < stepcount )
                {
                    // Rejects the direction opposite the previous one (0 and 2, or 1 and 3, differ
                    // by 2) so a step does not at once undo the last; since prevst starts at 0,
                    // the first step cannot be right.
                    do {
                        // Next(10, 49) gives 10 to 48, so r/10 - 1 is 0 to 3: 0 left, 1 up, 2
                        // right, 3 down; 37 gives 3 - 1 = 2, right.
                        r = rand.Next( 10, 49 );
                        r = r / 10 - 1;
                    } while ( prevst - r == 2 || prevst - r == -2 );

                    // Keeps the drawn direction even when a blocked move later turns it aside.
                    prevst = r;

                    bool stepped = false;
                    while ( !stepped )
                    {
                        switch ( r )
                        {
                            // When blocked, each case turns to one of the two perpendicular
                            // directions at even odds and retries in the same loop.
                            case 0:
                                if ( startc-1 >= 0 && board[ startr, startc-1 ].bg!=BG_GROUND )
                                {
                                    m_SwapTwoCells( startr, startc, startr, startc-1 );
                                    startc--;
                                    stepped = true;
                                }
                                else r = rand.Next( 0, 100 ) < 50 ? 1 : 3;
                                break;

                            case 1:
                                if ( startr-1 >= 0 && board[ startr-1, startc ].bg!=BG_GROUND )
                                {
                                    m_SwapTwoCells( startr, startc, startr-1, startc );
                                    startr--;
                                    stepped = true;
                                }
                                else r = rand.Next( 0, 100 ) < 50 ? 0 : 2;
                                break;

                            case 2:
                                if ( startc+1 < cols && board[ startr, startc+1 ].bg!=BG_GROUND )
                                {
                                    m_SwapTwoCells( startr, startc, startr, startc+1 );
                                    startc++;
                                    stepped = true;
                                }
                                else r = rand.Next( 0, 100 ) < 50 ? 1 : 3;
                                break;

                            case 3:
                                if ( startr+1 < rows && board[ startr+1, startc ].bg!=BG_GROUND )
                                {
                                    m_SwapTwoCells( startr, startc, startr+1, startc );
                                    startr++;
                                    stepped = true;
                                }
                                else r = rand.Next( 0, 100 ) < 50 ? 0 : 2;
                                break;

                            default:
                                stepped = true;
                                break;
                        }
                    }

                    i++;
                }
            }
        }

        public override bool Random()
        {

            int i,j;
            int repeat = 0;
            char chprogr = 'A';

            moves = 0;

            // Without permission the board is left as it is and false is returned.
            if (!(thisset.random)) // If there is no random permission:
            {
                mUtils.mSound.PlayEffect(R.snd_tada, sound, false);
                return false;
            }

            // A generated layout uses fixed rules that override those copied from the set.
            direct = 1;
            cycle = 0;
            canremovefirst = 1;
            needcount = 1;
            dia = 0;
            rndscramble = 1;
            isrnd  = 1;

            i = 0;
            for ( ; i < rows; i++ )
            {
                j = 0;
                for ( ; j < cols; j++ )
                {
                    // First pass: each cell is recreated with only its background, clearing every
                    // tile; repeat counts the non-ground cells that are not BG_BOTTOM.
                    int bgdummy = board[i,j].bg;
                    if ( bgdummy != BG_GROUND  )
                    {
                        if ( bgdummy != BG_BOTTOM  )
                            repeat++;

                        board[i,j] = new sliderBoardCell( i, j );
                        board[i,j].SetBg( bgdummy );
                        board[i,j].EmptyCell();
                    } else
                    {
                        board[i,j] = new sliderBoardCell( i, j );
                        board[i,j].SetGround();
                    }
                }
            }
            // Put the cells from the cluster (up left) starting from 'A'
            i = 0;
            for ( ; i < rows; i++ )
            {
                j = 0;
                for ( ; j < cols; j++ )
                {
                    // Second pass: letters go to non-bottom cells in row-major order while repeat
                    // stays above 1, and each BG_BOTTOM cell met raises repeat by one. With nine
                    // top cells and no bottom ones, repeat starts at 9, cells one to eight get A
                    // to H as it falls to 1, and the ninth stays empty as the hole.
                    if ( board[i,j].bg!=BG_GROUND )
                    {
                        if ( board[i,j].bg==BG_BOTTOM )
                        {
                            repeat++;
                        } else
                        {
                            StringBuilder ss = new StringBuilder("A");
                            if ( repeat>1 )
                            {
                                ss[0]=chprogr;
                                board[i,j].SetTile( (ss).ToString() );
                                chprogr++;
                                repeat--;
                            }
                        }
                    }
                }
            }

            // Next(70, 120) gives 70 to 119 steps.
            m_TossStep( rand.Next( 70, 120 ) );
            i = 0;
            for ( ; i < rows; i++ )
            {
                j = 0;
                for ( ; j < cols; j++ )
                {
                    board[ i, j ].Show();
                }
            }

            // The scramble cannot be undone: the list is replaced and the counter reset.
            movelist = new List<string>();
            moves = 0;

            return true;

        }

        public override bool IsRandomSupported()
        {
            return true;
        }

        public override int Select (BoardCell cell)
        {
            int res = 0;
            bool moved = false;

            if ( cell is sliderBoardCell)
            {
                sliderBoardCell scell = cell as sliderBoardCell;

                int r = scell.row;
                int c = scell.col;

                // Moves only while cycle is 0 and the cell is on the board with an empty
                // neighbour; MoveTile uses the neighbour CanMove just stored, then GetState
                // refreshes unsolved.
                if ( scell.bg!=BG_GROUND && CanMove(r, c)>0 && cycle==0)
                {
                    MoveTile(r, c);
                    GetState();
                    moved = true;
                }

                // Read even when nothing moved, so clicking a solved board still reports 1.
                res = GetResult();
                if (moved)
                {
                    mUtils.mSound.PlayEffect(R.snd_carpet, sound, false);
                }
            }

            // A cell that is not a sliderBoardCell leaves res at 0, which also resets cycle to 0.
            cycle = res;
            return res;

        }

        public override string SaveStateToString ()
        {

            // Writes key=value lines that LoadStateFromString reads back by the same names.
            StringBuilder ms = new StringBuilder("[Slider]\n");

            if ( thisset!=null )
            {
                ms.AppendFormat( "Category=\"{0}\"\n", thisset.GetCategory() );
                ms.AppendFormat( "Subcategory=\"{0}\"\n", thisset.GetSubcategory() );
            }

            ms.AppendFormat( "GameName=\"{0}\"\n", name );

            ms.AppendFormat( "isRandomSetup={0}\n", rndscramble );

            ms.AppendFormat( "Rows={0}\n", rows );
            ms.AppendFormat( "Cols={0}\n", cols );

            int i,j,k;

            for ( i = 0; i < rows; i++ )
            {
                for ( j = 0; j < cols; j++ )
                {
                    // Three keys per cell, such as Board0_1 for bg, Btard0_1 for tile and Bnard0_1
                    // for the tiles string.
                    ms.AppendFormat("Board{0}_{1}={2}\nBtard{0}_{1}={3}\nBnard{0}_{1}={4}\n",i,j,
                                    board[i,j].bg,board[i,j].tile,board[i,j].tiles);

                }
            }

            // MemMoves is the move counter; MemMove is how many Move lines follow, numbered from
            // 0.
            ms.AppendFormat("MemMoves={0}\n", moves);
            ms.AppendFormat("MemMove={0}\n", movelist.Count );
            for ( k = 0; k < movelist.Count; k++ )
            {
                ms.AppendFormat("Move{0}={1}\n",k, movelist[k]);
            }

            return (ms).ToString();

        }

        public override bool LoadStateFromString (List<string> s)
        {
            int loadedrows=0;
            int loadedcols=0;
            int loadedmoves=0;
            int loadedrndscramble=0;
            int loadedmovecount=0;

            loadedrows=sUtils.FindValueInArray( s, "Rows", 0, true);
            loadedcols=sUtils.FindValueInArray( s, "Cols", 0, true);
            loadedmoves=sUtils.FindValueInArray( s, "MemMoves", -1, true);
            loadedrndscramble=sUtils.FindValueInArray( s, "isRandomSetup", 0, true);
            loadedmovecount=sUtils.FindValueInArray( s, "MemMove", 0, true);

            // Nothing is loaded unless both sizes are positive and MemMoves is present, since its
            // default of -1 fails the test; true is returned either way.
            if ( loadedrows>0 && loadedcols>0 && loadedmoves>-1)
            {
                rows=loadedrows;
                cols=loadedcols;

                board = new sliderBoardCell[rows,cols];


                rndscramble=loadedrndscramble;

                moves=loadedmoves;
                movelist = new List<string>();

                StringBuilder ss;
                int i,j;
                sliderBoardCell cell;
                int cbg, cnum;
                string cts;
                int moveindex;
                string movestring;

                for ( i = 0; i < rows; i++ )
                {

                    for ( j = 0; j < cols; j++ )
                    {

                        cell = new sliderBoardCell( i, j );

                        ss = new StringBuilder();
                        ss.AppendFormat("Board{0}_{1}", i, j);

                        cbg  = sUtils.FindValueInArray( s, (ss).ToString(), 0, true);

                        // Replacing the second character turns "Board0_1" into "Btard0_1" and then
                        // "Bnard0_1", the keys SaveStateToString writes.
                        ss[1]='t';
                        cnum = sUtils.FindValueInArray( s, (ss).ToString(), 0, true);

                        ss[1]='n';
                        cts  = sUtils.FindValueInArray( s, (ss).ToString(), "", true);

                        // A stored bg of -1 matches BG_GROUND.
                        if ( cbg == BG_GROUND )
                            cell.SetGround();
                        else
                            cell.SetBg( cbg );

                        // Only a positive stored tile value restores the tiles string; 0 leaves
                        // the cell empty.
                        if ( cnum>0 )
                            cell.SetTile( cts );
                        else
                            cell.EmptyCell();

                        board[i,j] = cell;
                    }
                }

                for ( moveindex = 0; moveindex < loadedmovecount; moveindex++ )
                {

                    ss = new StringBuilder();
                    ss.AppendFormat("Move{0}", moveindex);

                    movestring = sUtils.FindValueInArray( s, (ss).ToString(), "", true);
                    // Entries under two characters are skipped, so a missing key, defaulting to
                    // "", adds nothing.
                    if ( movestring.Length>1 )
                    {
                        movelist.Add( movestring );
                    }

                }

                // Recomputes unsolved from the loaded board.
                GetState();
                GetResult();

            }

            return true;

        }

        public override BoardCell GetCell(int r, int c)
        {
            // No bounds check; an out-of-range r or c raises IndexOutOfRangeException.
            return board[r, c];
        }
    }
}
