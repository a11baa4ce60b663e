/*
 * Holds a puzzle definition parsed from tagged text, the base game logic that plays it, and the
 * canvas cell that shows one board square. CGameSet is filled by calling ProcessString once per
 * text chunk. Validate then pads and checks the board and set grids and fixes rows and cols.
 * IGameBase receives a set through FromSet and keeps it in gset, and subclasses override its
 * default members. Progress is shared through mSettings under keys shaped
 * category_subcategory_number: SaveWinner writes the move count and unlocks the next number, and
 * IsLocked and Moves read those keys back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Text;
using System.IO.IsolatedStorage;
using mUtils;


namespace telvanor
{
    #region GameSet
    /*** Base class all loaded from xml puzzles ***/
    public abstract class CGameSet : IComparable
    {
        #region Vars

        /// <summary>
        /// One string per board row, one character per cell, decoded by Board() as a digit; each
        /// &lt;row&gt; tag appends one row.
        /// </summary>
        public System.Collections.Generic.List<string> board;
        /// <summary>
        /// Same shape as board; filled from &lt;set&gt; tags, or padded with '0' rows by Validate
        /// when no &lt;set&gt; tag was given.
        /// </summary>
        public System.Collections.Generic.List<string> set;
        /// <summary>
        /// _assign, _tile and _color are parallel lists that grow together in ProcessString, so
        /// index i in each describes the same entry.
        /// </summary>
        public System.Collections.Generic.List<int> _assign;
        public System.Collections.Generic.List<int> _tile;
        public System.Collections.Generic.List<int> _color;
        public int diagonal;
        public int direct, shift, addon;
        public int needcount, needcolor; // matched tile before deletion
        public int canremovefirst;
        public int canremovesecond;
        public int overself;
        public int triangular;
        public int rows;
        public int cols;
        public bool random;
        public string next;
        public int number;
        public int t1;
        public int t2;
        public int t3;
        public int t4;
        public int t5;
        public int t6;
        /// <summary>
        /// Static, so it is shared by every set; it numbers the names given as "Game".
        /// </summary>
        public static int unnamedCount;

        public System.Collections.Generic.List<string> name;
        public System.Collections.Generic.List<string> description;
        public string cat, subcat, game;
        public int open;
        public string icon;
        /// <summary>
        /// Read once from the "geometric" setting (default 1) when the set is built; later changes
        /// to the setting do not reach existing sets.
        /// </summary>
        public int AddGeo;
        #endregion
        #region Constructor
        public CGameSet()
        {
            // These defaults stay unless ProcessString finds the matching tag, so -1 in addon or
            // t1..t6 marks a value that was not given.
            rows = 0;
            cols = 0;
            triangular = 0;
            AddGeo=mUtils.IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings,"geometric",1);
            next = "";
            diagonal = 0;
            direct = 1;
            shift = 0;
            needcount = 1;
            needcolor = -1;
            canremovefirst = 1;
            canremovesecond = 1;
            random = false;
            addon = -1;
            t1 = t2 = t3 = t4 = t5 = t6 = -1;
            icon = "";
            cat = "";
            subcat = "";
            number = 0;
            board = new System.Collections.Generic.List<string>();
            set = new System.Collections.Generic.List<string>();
            name = new System.Collections.Generic.List<string>();
            description = new System.Collections.Generic.List<string>();
            _assign = new System.Collections.Generic.List<int>();
            _tile = new System.Collections.Generic.List<int>();
            _color = new System.Collections.Generic.List<int>();
        }
        #endregion
        #region Common
        /// <summary>
        /// Orders sets by GetSortNumber; any object that is not a CGameSet compares as equal, so a
        /// mixed list keeps no defined order for it.
        /// </summary>
        public virtual int CompareTo(object o)
        {
            if (o is CGameSet)
            {
                CGameSet G = (CGameSet)o;
                return this.GetSortNumber().CompareTo(G.GetSortNumber());
            }
            return 0;
        }

        public virtual void SetOpen(int o)
        {
            open = o;
        }

        public virtual void SetNum(int n)
        {
            number = n;
        }

        public virtual string GetGame()
        {
            return game;
        }

        public virtual void SetCategory(string s)
        {
            cat = s;
        }
        public virtual void SetSubcategory(string s)
        {
            subcat = s;
        }
        public virtual void SetName(string s)
        {
            // Only the text inside <l>...</l> is used; if that is empty, nothing is added, and
            // GetName needs at least one entry in name.
            s=CXML.GetSubstring(s, "<l>","</l>");// tag - localizable string
            if (s.Length > 0)
            {
                // A plain "Game" becomes a numbered name; with unnamedCount at 0 the first is
                // "Game 0", the next "Game 1".
                if (s != "Game")
                {
                    name.Add(s);
                }
                else
                {
                    name.Add(String.Format("Game {0}", CGameSet.unnamedCount++));
                }
            }
        

        }

        public virtual bool IsLocked
        {
            get 
            {
                // When mVersion.IsTrial is set, numbers above 16 are always locked, whatever open
                // or the stored progress says.
                if (mVersion.IsTrial)
                {
                    if (number > 16)
                    {
                        return true;
                    }
                }
                if (open > 0 || number == 0)
                {
                    return false;
                }
                // Unlocked only if some value is stored under the ToString() key; SaveWinner of
                // the previous number stores 0 there, which turns e.g. "A_B_5" from -1 to 0.
                return mSettings.Load<int>(ToString(), -1) == -1;
            }
        }
        public virtual int Moves
        {
            get
            {
                // -1 when nothing is stored, 0 when only unlocked, and the saved move count once
                // solved.
                return mSettings.Load<int>(ToString(), -1);
            }
        }
        public virtual int GetSortNumber()
        {
            return number;
        }
        /// <summary>
        /// Builds the progress key "cat_subcat_number", e.g. "A_B_4"; SaveWinner builds the same
        /// shape from GetSortNumber.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}_{1}_{2}", cat, subcat, number);
            return sb.ToString();
        }
        public virtual int Rows() 
        {
            return rows; 
        }
        public virtual int Cols() 
        { 
            return cols; 
        }
        public virtual int Board(int r, int c)
        {
            // Subtracts '0' from the character, so '3' gives 3; r and c must fall inside board and
            // its row string.
            char ch = board[r][c];
            return ch - '0';
        }
        public virtual int Setup(int r, int c)
        {
            char ch = set[r][c];
            return ch - '0';
        }
        public virtual string GetName() 
        { 
            return name[0]; 
        }
        public virtual string GetDescription()
        {
           // The culture name, e.g. "de-DE", is matched against descriptions stored by
           // ProcessString as "de-DE:text"; the first hit is returned without its prefix,
           // otherwise the first description.
           string lc=System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
           if (lc.Length > 0)
           {
               foreach (string desc in description)
               {
                   if (desc.Contains(lc))
                   {
                       return desc.Replace(lc+":", "");
                   }
               }
           }
           return description[0];
        }
        public virtual string GetCategory()
        {
            return cat;
        }
        public virtual string GetSubcategory() 
        {
            return subcat; 
        }
        public virtual string GetSortValue()
        {
            return number.ToString();
        }
        /// <summary>
        /// Reads one chunk and copies each tag it finds into its field; absent tags leave fields
        /// unchanged, so chunks can come one per line. Non-numeric tag text makes Convert.ToInt32
        /// throw. Returns 0 for null and 1 otherwise.
        /// </summary>
        public virtual int ProcessString(string str)
        {
            if (str == null)
            {
                return 0;// error
            }

            string s =  CXML.GetSubstring(str, "<open>", "</open>");
            if (s.Length > 0)
                open = Convert.ToInt32(s);

            s = CXML.GetSubstring(str,"<diagonal>","</diagonal>" );
            if (s.Length > 0)
                diagonal = Convert.ToInt32(s);

            s = CXML.GetSubstring(str, "<overself>", "</overself>");
            if (s.Length > 0)
                overself = Convert.ToInt32(s);

            s = CXML.GetSubstring(str, "<triangular>", "</triangular>");
            if (s.Length > 0)
                triangular = Convert.ToInt32(s);

            s = CXML.GetSubstring(str,"<direct>","</direct>" );
            if ( s.Length > 0 ) 
                direct = Convert.ToInt32(s);

            s = CXML.GetSubstring(str, "<shift>", "</shift>");
            if (s.Length > 0)
                shift = Convert.ToInt32(s);

            s = CXML.GetSubstring(str, "<needcolor>", "</needcolor>");
            if (s.Length > 0)
                needcolor = Convert.ToInt32(s);

            s = CXML.GetSubstring(str, "<needcount>", "</needcount>");
            if (s.Length > 0)
                needcount = Convert.ToInt32(s);
            
            s= CXML.GetSubstring(str,"<canremovefirst>","</canremovefirst>" );
            if ( s.Length > 0 ) 
                canremovefirst=Convert.ToInt32(s);

            s = CXML.GetSubstring(str, "<random>", "</random>");
            // Any nonzero number turns random on; 0 turns it off.
            if (s.Length > 0) 
                random = Convert.ToInt32(s) != 0 ? true : false;

            s = CXML.GetSubstring(str, "<addon>", "</addon>");
            if (s.Length > 0)
                addon = Convert.ToInt32(s);

            s = CXML.GetSubstring(str,"<t1>","</t1>" );
            if ( s.Length > 0 ) 
                t1=Convert.ToInt32(s);

            s = CXML.GetSubstring(str, "<t2>", "</t2>");
            if (s.Length > 0)
                t2 = Convert.ToInt32(s);

            s = CXML.GetSubstring(str, "<t3>", "</t3>");
            if (s.Length > 0)
                t3 = Convert.ToInt32(s);

            s = CXML.GetSubstring(str, "<t4>", "</t4>");
            if (s.Length > 0)
                t4 = Convert.ToInt32(s);

            s = CXML.GetSubstring(str, "<t5>", "</t5>");
            if (s.Length > 0)
                t5 = Convert.ToInt32(s);
            
            s = CXML.GetSubstring(str, "<t6>", "</t6>");
            if (s.Length > 0)
                t6 = Convert.ToInt32(s);

            s= CXML.GetSubstring(str,"<canremovesecond>","</canremovesecond>" );
            if ( s.Length > 0 ) 
                canremovesecond = Convert.ToInt32(s);

            // Unlike the scalar tags, <row>, <set> and <desc> append, so their order across chunks
            // sets row order.
            s=CXML.GetSubstring(str,"<row>","</row>");// add new string
            if (s.Length>0) 
                board.Add(s);

            s=CXML.GetSubstring(str,"<set>","</set>");
            if(s.Length>0) 
                set.Add(s);

            s=CXML.GetSubstring(str,"<desc>","</desc>");
            if(s.Length>0)
            {
                // A <culture> in the same chunk is prefixed as "culture:", the form GetDescription
                // searches for.
                string temp=CXML.GetSubstring(str,"<culture>","</culture>");
                if(temp.Length>0)
                {
                    s=temp+":"+s;
                }
                description.Add(s);
            }
            int key;
            // An entry is recorded only when both tile and assign attributes are nonzero; color
            // falls back to 49 when absent.
            int key1=CXML.GetAttribute(str,"tile",0);
            if(key1!=0)
            {
                key=CXML.GetAttribute(str,"assign",0);
                int key2=CXML.GetAttribute(str,"color",49);
                if ((key != 0))
                {
                    _assign.Add(key);
                    _tile.Add(key1);
                    _color.Add(key2);

                }
            }           
            return 1;
         }
        /// <summary>
        /// Returns 1 and sets rows and cols only when every board and set row has the same nonzero
        /// length and both lists have the same count; otherwise 0 and rows and cols are untouched.
        /// </summary>
        public virtual int Validate()
        {
            int len = -1;
            // With three board rows of length 5 and no set rows, three "00000" rows are added, so
            // the count and length checks that follow pass.
            if (board.Count != 0 && set.Count==0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append('0', board[0].Length);
                for (int i = 0; i < board.Count; i++)
                {
                    set.Add(sb.ToString());
                }
            }
            if (board.Count != set.Count)
            {
                return 0;
            }
            foreach (string row in board)
            {
                if (len == -1)
                {
                    len = row.Length;
                }// first string
                else
                {// other strings must be of same length
                    if (len != row.Length) return 0;
                }
            }
            foreach (string row in set)
            {// check set
                if (len != row.Length) return 0;
            }
            if (len < 1) return 0; // no cols
            rows = board.Count;
            cols = len;
            return 1;
        }


        #endregion

    }
    #endregion

    #region BaseGame
    /*** General interface- what to display and how to process input ***/
    /*** Specific for specific game logic ***/
    public class IGameBase
    {
        #region Vars

        protected int rows;
        protected int cols;
        protected int moves;
        protected float sound;
        protected int isrnd;
        protected string name;
        protected string description;
        /// <summary>
        /// The set passed to FromSet; GetNext and SaveWinner read it, and GetNext needs it non-null
        /// when mVersion.IsTrial is set.
        /// </summary>
        public CGameSet gset;
        protected string next;

        #endregion
        #region properties
        private string win;

        public string Win
        {
            get { return win; }
            set { win = value; }
        }
        private string lose;

        public string Lost
        {
            get { return lose; }
            set { lose = value; }
        }
        #endregion


        public IGameBase()
        {
            // Default win and lose texts come from AppResources; subclasses can replace them
            // through Win and Lost.
            win=AppResources.WIN;
            lose = AppResources.LOOSE;
          
            next = "";
            isrnd = 0;
        }
        public virtual int Rows() 
        {
            return rows; 
        }
        public virtual int Cols() 
        { 
            return cols; 
        }
        public virtual string GetStateText() { return ""; }
        public virtual string GetName() 
        {
            return name; 
        }
        public virtual string GetNext()
        {
            if (mVersion.IsTrial)
            {
                // Under mVersion.IsTrial, sets numbered above 15 report no next game.
                if (gset.number > 15)
                {
                    return "";
                }
            }
            return next; 
        }
        public virtual string GetHelpText() 
        {
            return description; 
        }
        public virtual bool Undo() 
        { 
            return false; 
        }
        public virtual void Restart() 
        {
            // Calls Undo until it returns false; the base Undo returns false at once, so here the
            // loop ends immediately.
            while (Undo()) { }
        }
        public virtual bool Random() 
        {
            return false; 
        }
        public virtual int IsRandom()
        {
            return isrnd;
        }
        public virtual bool IsRandomSupported()
        {
            return false;
        }
        public virtual int Select(BoardCell cell)
        {
            return 0;
        }
        public virtual BoardCell GetCell(int r, int c) 
        {
            return null; 
        }
        public virtual string SaveStateToString() 
        {
            return ""; 
        }
        public virtual bool Init()
        { 
            return true; 
        }
        public virtual bool LoadStateFromString(System.Collections.Generic.List<string> s) 
        {
            return false; 
        }
        /// <summary>
        /// Stores the set and copies its next value; the base returns false, and subclasses build
        /// their board from the set.
        /// </summary>
        public virtual bool FromSet(CGameSet set) 
        {
            next = set.next;
            gset = set;
            return false; 
        }
        public virtual void Other() 
        {
        }
        /// <summary>
        /// With category "A", subcategory "B" and sort number 4, writes the move count under
        /// "A_B_4" and, if "A_B_5" holds less than 1, stores 0 there so IsLocked sees it as
        /// unlocked.
        /// </summary>
        public void SaveWinner()
        {
            if (gset != null)
            {
                StringBuilder sb = new StringBuilder();
                StringBuilder s1 = new StringBuilder();
                sb.AppendFormat("{0}_{1}_{2}", gset.GetCategory(), gset.GetSubcategory(), gset.GetSortNumber() + 1);
                s1.AppendFormat("{0}_{1}_{2}", gset.GetCategory(), gset.GetSubcategory(), gset.GetSortNumber());
                // Values of 1 or more are kept, so a solved next puzzle's move count is not reset
                // to 0.
                if (mSettings.Load<int>(sb.ToString(), -1) < 1)
                {
                    mSettings.Save<int>(sb.ToString(), 0);
                }
                mSettings.Save<int>(s1.ToString(), moves);
            }
        }
        public virtual bool IsInProgress()
        {
            // GetState is called first so a subclass can update its result; a GetResult of 0
            // counts as still in progress.
            GetState();
            return GetResult() == 0;
        }
        public virtual int GetResult()
        {
            return 0; 
        }
        public virtual int GetState()
        { 
            return 0;
        }
        public virtual void SetVolume(int st)
        {
            sound = st;
        }
        public virtual void Left() { }
        public virtual void Right() { }
        public virtual void Up() { }
        public virtual void Down() { }
        public virtual int AppBarNumber()
        {
            return 0;
        }
    }
    #endregion
    #region BoardCells
    /*** board cell ***/
    public class BoardCell : System.Windows.Controls.Canvas
    {
        public int row;
        public int col;
        /// <summary>
        /// Copied from the "geometric" setting on each Invalidate, default 1.
        /// </summary>
        public int ag;
        public double deltaX;
        public double deltaY;
        public int tile;
        public int bg;
        public BoardCell()
        {
          
            deltaX = 0;
            deltaY = 0;
            tile = 0;
            bg = -1;
        }

        #region Template methods
       
        /// <summary>
        /// Re-reads the setting before Show, so a change made since the last call is picked up on
        /// redraw.
        /// </summary>
        public virtual void Invalidate()
        {
            ag = mUtils.IsolatedStorageSettingsExtensions.Load<int>(IsolatedStorageSettings.ApplicationSettings, "geometric", 1);
            Show();
        }
        public virtual void Clear()
        {
        }
        public virtual void Show()
        {
        }
        public virtual void Resize(double hw)
        {
        }
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            // Gives "row-col", e.g. "2-3" for row 2, column 3.
            s.AppendFormat("{0}-{1}", row, col);
            return s.ToString();
        }
        #endregion
    }
    #endregion
}
