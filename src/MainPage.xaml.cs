/*
 * Runs a puzzle game page that hosts a game board, a level menu and an application bar. Setup is
 * deferred: OnNavigatedTo sets a flag, the next LayoutUpdated dispatches InitializePage, and that
 * either restores a saved game from isolated storage or starts the first level. A new game is
 * loaded by mDB_NewGame, which starts a thread that dispatches back to the UI thread to create the
 * game through BL. It then raises mainevent with GameLoaded, and OnMainHandler answers by calling
 * LoadgBoard. The static gbase holds the current game and is shared with the static SaveState.
 * Board state changes reach OnStateUpdated, which shows a message and records winner; tapping that
 * message loads the next game or restarts the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Tasks;
using System.Windows.Media;
using Microsoft.Phone.Shell;
using System.Threading;
using System.Windows.Media.Imaging;
using A;
using System.IO;
using System.Resources;
using System.Globalization;
using System.Text;
using System.Windows.Input;
using System.Windows.Media.Animation;
namespace telvanor
{
	public sealed partial class MainPage : PhoneApplicationPage
	{
		
	 	/// <summary>
	 	/// Current board, replaced whenever a game is built (mDB_NewGame, mRandom, LoadSavedGame)
	 	/// after the old one is cleared. Whether it is null also decides what the back key does and
	 	/// whether ShowLevels opens a level list.
	 	/// </summary>
	 	private GameBoard board;
		/// <summary>
		/// Visual grid built by board.CreateGrid, shown at z-index 3. It is collapsed while the
		/// menu or the yes/no box is showing.
		/// </summary>
		private Grid bGrid;
		private Bubbles bubbles; 
		/// <summary>
		/// Set by OnNavigatedTo and cleared by the first LayoutUpdated that sees it, so
		/// InitializePage runs once per navigation and only after a layout pass.
		/// </summary>
		private bool initializePending=false;			
		/// <summary>
		/// Non-null only while the level menu is on screen; CloseMenu nulls it. OnBackKeyPress and
		/// RestoreMenu test it to tell whether the menu is open.
		/// </summary>
		private MyMenu menu;
		/// <summary>
		/// The selection passed to BL.CreateGame. gameName is also parsed as a number in
		/// menuView_Loaded to choose where the menu scrolls.
		/// </summary>
		string category, gameName, subcategory;
		private BoardsList BL;
		/// <summary>
		/// Quest is the help overlay and smsg the message overlay; each setter removes the previous
		/// one first, so at most one of each exists.
		/// </summary>
		private Border Quest, smsg;
		/// <summary>
		/// Fades a plain message out; setmsg_rem stops it and sets it to null.
		/// </summary>
		private Storyboard fade;
				
        /// <summary>
        /// Number of 1.2x zoom steps applied to container, from 0 (container fits the scroll
        /// viewer) to 5.
        /// </summary>
        public int Zoom = 0;
        
        /// <summary>
        /// Static so that the static SaveState can write the running game's state without a page
        /// instance.
        /// </summary>
        public static IGameBase gbase=null;
        
        /// <summary>
        /// Identifier of the game that follows the current one. A tap on the win message loads it,
        /// and SaveState writes it first in the state file.
        /// </summary>
        public static string game_next="";
		private Thread threadL;
        private MenuItemT startM=null;
        private Thread threadM;
        /// <summary>
        /// startD, RL and startM are filled by ShowMenu; DoThread reads RL on the UI thread to fill
        /// the menu.
        /// </summary>
        private int startD;
        private List<MenuItemT> RL;
		private MainHandler mainH;

       	private ApplicationBarIconButton appBarSelect1;
		private ApplicationBarIconButton appBarRestart;
		private ApplicationBarIconButton appBarUndo;
		private ApplicationBarIconButton appBarHelp;
		private ApplicationBarMenuItem appBarMenuRandom;
		private ApplicationBarMenuItem appBarBuy;
		private ApplicationBarMenuItem appBarMenuOptions;
		private ApplicationBarMenuItem appBarMenuAbout;
		/// <summary>
		/// winner is 1 after a win, -1 after a loss and 0 otherwise; smsg_MouseLeftButtonDown reads
		/// it. oldWinner is the last state handled by OnStateUpdated, so a repeated state does not
		/// show its message twice.
		/// </summary>
		private int winner=0, oldWinner=0;
		/// <summary>
		/// Pixel size of the strip kept for the bottom bar: row 2 in portrait, or column 0 or 2 in
		/// landscape.
		/// </summary>
		private int menuBottomHeight=90;
        /// <summary>
        /// Sets up visuals and handlers only; no game is loaded until navigation and layout trigger
        /// InitializePage.
        /// </summary>
        public MainPage()
        {
            oldWinner=0;
			Zoom=0;

            InitializeComponent();

            // Applied before the first layout so the bar strip matches the starting orientation.
            this.ApplyOrientation(this.Orientation);

            this.titleImg.Source = new BitmapImage(new Uri(Loc.Get(1843), UriKind.Relative)); 

    		this.ShowLoading(true);

            this.UpdateLayout();

			this.LayoutGrid.Background=new SolidColorBrush(Color.FromArgb(255, 0,0,0));
			// Alpha 1 leaves the container almost fully transparent over the black LayoutGrid
			// background.
			this.container.Background=new SolidColorBrush(Color.FromArgb(1, 0,0,0));		

			// Keeps the board fitted whenever zooming or an orientation change resizes the
			// container.
			this.container.SizeChanged +=this.OnSizeChanged;
	
			this.OrientationChanged += this.OnOrientationChanged;
			
			this.Unloaded += MainPage_Unloaded;

			this.LayoutUpdated+=MainPage_LayoutUpdated;
        }

		/// <summary>
		/// Builds a three-row grid (70 px, 16 px, then the remaining space) with the text box in
		/// the last row. Any earlier help overlay is removed first. A tap anywhere on the overlay
		/// closes it, and so does the back key through OnBackKeyPress. Z-index 10 puts it above the
		/// board grid (3) and the bubbles (0).
		/// </summary>
		public void help(string text)
		{
			if(Quest!=null)
				ExitHelp();			
			Grid g=new Grid();			
			Border b=new Border();
			TextBlock t=new TextBlock();
			
			b.Background=new SolidColorBrush(Color.FromArgb(252, 250, 250, 190));
			
			b.BorderThickness=new Thickness(0,0,0,0);
			
			b.Margin=new Thickness(20,5,20,20);
			
			b.Padding=new Thickness(5,5,5,1);
			
			b.CornerRadius=new CornerRadius(18);
			
			t.HorizontalAlignment=HorizontalAlignment.Stretch;
			
			t.VerticalAlignment=VerticalAlignment.Center;
			
			t.TextAlignment=TextAlignment.Left;
			
			t.TextWrapping=TextWrapping.Wrap;
			
			t.FontSize=20;
			
			t.Foreground=new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));

			g.RowDefinitions.Add(new RowDefinition());
			
			g.RowDefinitions.Add(new RowDefinition());
			
			g.RowDefinitions.Add(new RowDefinition());
			
			g.RowDefinitions[0].Height=new GridLength(70);
			
			g.RowDefinitions[1].Height=new GridLength(16);
			
			b.Child=t;
			
			t.Text=text;		
			
			g.Children.Add(b);
			
			Grid.SetRow(b, 2);
			
			Quest=new Border();
			
			Quest.Background=new SolidColorBrush(Color.FromArgb(100, 128, 128, 128));
			
			Quest.BorderThickness=new Thickness(0,0,0,0);
			
			Quest.CornerRadius=new CornerRadius(18);						
			
			Quest.MouseLeftButtonDown +=this.help_MouseLeftButtonDown;			
			
			Quest.Child=g;
			
			this.container.Children.Add(Quest);
			
			Canvas.SetZIndex(Quest, 10);	
		}
		/// <summary>
		/// Setting Quest to null matters because OnBackKeyPress treats a non-null Quest as an open
		/// help overlay.
		/// </summary>
		private void ExitHelp()
		{
			if(Quest!=null)
			{
				if(container.Children.Contains(Quest))
					container.Children.Remove(Quest);			
				 Quest=null;
			}
		}
		private void help_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			ExitHelp();		
		}
		/// <summary>
		/// Replaces any current message; empty text only clears it. With center set, the box is
		/// opaque and centered, as used for game-state text; otherwise it is translucent at the top
		/// right. With nice set, Storyboard1 animates the text and restarts on each completion,
		/// looping until the message is removed. Otherwise a 20-second fade takes opacity from 1 to
		/// 0 and then removes the message.
		/// </summary>
		public void setmsg(string text, bool center=false, bool nice=false)
		{
			if(smsg!=null)
				setmsg_rem();
			if(text=="")
				return;
			Border b=new Border();
			
			TextBlock t=new TextBlock();
						
			t.Name=Loc.Get(1093);
			
			b.BorderThickness=new Thickness(0,0,0,0);
			
			b.Margin=new Thickness(6,6,6,6);
			
			b.Padding=new Thickness(5,5,5,5);
			
			b.CornerRadius=new CornerRadius(10);
			
			t.HorizontalAlignment=HorizontalAlignment.Center;
			
			t.VerticalAlignment=VerticalAlignment.Center;
			
			t.TextAlignment=TextAlignment.Center;
			
			t.TextWrapping=TextWrapping.Wrap;
			
			t.FontSize=18;
			
			t.Foreground=new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
			
			b.Child=t;
			
			t.Text=text;
			
			smsg=new Border();
			
			smsg.Background=new SolidColorBrush(Color.FromArgb(100, 128, 128, 128));
			
			smsg.BorderThickness=new Thickness(0,0,0,0);
			
			smsg.CornerRadius=new CornerRadius(18);
			
			if(center)				
			{
				b.Background=new SolidColorBrush(Color.FromArgb(255, 250, 250, 190));
				smsg.VerticalAlignment=VerticalAlignment.Center;
				smsg.HorizontalAlignment=HorizontalAlignment.Center;
				t.Margin=new Thickness(20,20,20,20);
			}
			else
			{				
				b.Background=new SolidColorBrush(Color.FromArgb(200, 250, 250, 190));
				smsg.VerticalAlignment=VerticalAlignment.Top;
				smsg.HorizontalAlignment=HorizontalAlignment.Right;				
			}
			smsg.MouseLeftButtonDown +=this.smsg_MouseLeftButtonDown;
			
			smsg.Child=b;
			
			this.container.Children.Add(smsg);
			
			Canvas.SetZIndex(smsg, 10);	
			
			if(nice)
			{
				Storyboard.SetTarget(this.colorChangeWinTitle, t);
				// Removing before adding keeps exactly one Completed subscription, however many
				// times a nice message is shown.
				this.Storyboard1.Completed-=Storyboard1_Completed;
				this.Storyboard1.Completed+=Storyboard1_Completed;
				this.Storyboard1.Begin();
			}
			else
			{
				DoubleAnimation da = new DoubleAnimation();
				da.From = 1.0;
				da.To = 0.0;
				da.Duration = new Duration(TimeSpan.FromMilliseconds(20000));
				da.AutoReverse = false;
 			
				this.fade=new Storyboard();
			
				fade.Children.Add(da);				
				
				Storyboard.SetTarget(da, this.smsg);
				
				Storyboard.SetTargetProperty(da, new PropertyPath(UIElement.OpacityProperty));
			 
				fade.Completed += opa_Completed;
				
				fade.Begin();
			}
		}
		/// <summary>
		/// Restarting here keeps the win animation looping; setmsg_rem stops it.
		/// </summary>
		private void Storyboard1_Completed(object sender, EventArgs e)
		{
			this.Storyboard1.Begin();
		}
		private void opa_Completed(object sender, EventArgs e)
		{
			setmsg_rem();
		}
		/// <summary>
		/// Both storyboards are stopped before the border is removed, so neither keeps running on a
		/// detached element and the looping one does not restart.
		/// </summary>
		private void setmsg_rem()
		{
			if(smsg!=null)
			{
				if(fade!=null)
				{
					fade.Stop();
					fade=null;
				}
				Storyboard1.Stop();
				if(container.Children.Contains(smsg))
					container.Children.Remove(smsg);			
				smsg=null;
			} 
		}
		/// <summary>
		/// Any tap dismisses the message. After a win (winner 1), a game whose IsRandom returns 2
		/// gets another random board; any other game loads game_next on a new board. After a loss
		/// (-1), the same game restarts and winner is reset. Other winner values only dismiss.
		/// </summary>
		private void smsg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			setmsg_rem();
			switch(winner)
			{
				case 1:
					if(gbase.IsRandom()==2)
					{
						mRandom();
						break;
					}
					gameName=game_next;
					this.ShowLoading(true);
					mDB_NewGame();
					break;
				case -1:
					gbase.Restart();
					winner=0;
					break;
			}
		}

		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (board!=null)
			{
				board.ResizeElements(e.NewSize.Width, e.NewSize.Height);
				board.UpdateLayout();
			}
		}
		/// <summary>
		/// Landscape collapses the bottom row and moves the strip to a side column: column 0 for
		/// LandscapeRight, column 2 otherwise. For example, LandscapeLeft gives column 0 width 0
		/// and column 2 width 90. Portrait gives row 2 a height of 90 and both side columns width
		/// 0.
		/// </summary>
		private void ApplyOrientation(PageOrientation PageOrientation)
		{
			if(PageOrientation==PageOrientation.Landscape
				||PageOrientation==PageOrientation.LandscapeLeft
				||PageOrientation==PageOrientation.LandscapeRight)
			{
				this.LayoutGrid.RowDefinitions[2].Height=new GridLength(0);
				if(PageOrientation==PageOrientation.LandscapeRight)
				{
					this.LayoutGrid.ColumnDefinitions[0].Width=new GridLength(menuBottomHeight);
					this.LayoutGrid.ColumnDefinitions[2].Width=new GridLength(0);
				}
				else
				{
					this.LayoutGrid.ColumnDefinitions[0].Width=new GridLength(0);
					this.LayoutGrid.ColumnDefinitions[2].Width=new GridLength(menuBottomHeight);
				}
			}
			else
			{
				this.LayoutGrid.RowDefinitions[2].Height=new GridLength(menuBottomHeight);
				this.LayoutGrid.ColumnDefinitions[0].Width=new GridLength(0);
				this.LayoutGrid.ColumnDefinitions[2].Width=new GridLength(0);
			}			
			this.LayoutGrid.UpdateLayout();
		}
		private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
		{	
			// Deferred through the dispatcher so the ActualWidth and ActualHeight read below
			// already reflect the new orientation. When not zoomed, the container is set to the
			// scroll viewer's new size; the menu is resized to the middle cell.
			this.Dispatcher.BeginInvoke(new System.Action(() => {
				ApplyOrientation(e.Orientation);
			
				if(board!=null)
					if(this.Zoom==0)
					{
						this.container.Height=this.scroll.ActualHeight;
						this.container.Width=this.scroll.ActualWidth; 
						this.container.UpdateLayout();
					}			
				if (menu!=null)
					menu.SetSize(this.LayoutGrid.ColumnDefinitions[1].ActualWidth, this.LayoutGrid.RowDefinitions[1].ActualHeight);
			}));
			
		}
		/// <summary>
		/// Sizes the board to the host content's actual size rather than to container.
		/// </summary>
		private void Content_Resized(object sender, EventArgs e)
		{
			double h = App.Current.Host.Content.ActualHeight,w=App.Current.Host.Content.ActualWidth;
			
			if (board!=null)
			{
				board.ResizeElements(w, h);
				board.UpdateLayout();
			}
		}
		private void ShowInfo(string title, string text)
		{
			// Navigates to a page whose URI comes from a localized format string filled with the
			// encoded title and text.
			this.NavigationService.Navigate(new Uri(string.Format(Loc.Get(1114),
					A.Strings.Enc(title), A.Strings.Enc(text)), UriKind.Relative));
		}
		
		/// <summary>
		/// Runs on a worker thread, but its whole body is posted back to the UI thread. So
		/// CreateGame and the GameLoaded handler (LoadgBoard through OnMainHandler) run on the UI
		/// thread, using the category, subcategory and gameName stored on the page.
		/// </summary>
		public static void DoThreadGame(object param)
		{
			var a=param as MainPage;
			a.Dispatcher.BeginInvoke(new System.Action(() =>
			{
				MainPage.gbase = a.BL.CreateGame(a.category, a.subcategory, a.gameName);
				if(a.mainH!=null)
					a.mainH(param, new MainArgs(MainArg.GameLoaded));
			}));
		}

		/// <summary>
		/// Resets winner and oldWinner so the next state event shows its message. Clears the
		/// container except for the bubbles, which are added back. The new board has no grid until
		/// LoadgBoard runs after GameLoaded.
		/// </summary>
		private void mDB_NewGame()
		{
			if(board!=null)
				board.Clear();
			winner=0;
			board=new GameBoard();
			board.Pause=false;
			oldWinner=0;
			this.container.Children.Clear();
			if(this.bubbles!=null)
				this.container.Children.Add(this.bubbles);

			this.threadL=new Thread(DoThreadGame);
			this.threadL.Start(this);
		}

		/// <summary>
		/// Expects gbase to be set already. It stores the next game's identifier, applies the sound
		/// level, adds the grid at z-index 3 sized to the container, subscribes to state updates
		/// and brings the application bar back.
		/// </summary>
		private void LoadgBoard()
		{
			game_next=gbase.GetNext();
			gbase.SetVolume(Data.SoundMode);

			this.bGrid = this.board.CreateGrid(gbase);
			this.container.Children.Add(this.bGrid); Canvas.SetZIndex(this.bGrid, 3);
			this.board.ResizeElements(this.container.ActualWidth, this.container.ActualHeight);
			this.board.stateupdated+= this.OnStateUpdated;
			this.RestoreBar();
			this.LayoutGrid.UpdateLayout();
		}
		/// <summary>
		/// Also posts everything to the UI thread. It builds the menu to fit the middle cell of
		/// LayoutGrid and adds the RL items in order. Scrolling and hiding the loading image wait
		/// for menuView's Loaded event.
		/// </summary>
		public static void DoThread(object param)
		{
			var a=param as MainPage;			
			a.Dispatcher.BeginInvoke(new System.Action(() =>
			{
				a.menu=new MyMenu(a.LayoutGrid.ColumnDefinitions[1].ActualWidth,	
								 a.LayoutGrid.RowDefinitions[1].ActualHeight);
				
				a.LayoutGrid.Children.Add(a.menu); Grid.SetRow(a.menu, 1); Grid.SetColumn(a.menu, 1);
				
				for(int i=0;i<a.RL.Count;i++)
				{
					a.menu.AddNewItem(a.RL[i]);
				}
										
				a.menu.menuView.Loaded+=a.menuView_Loaded;
				
				a.menu.OnClicked+=a.OnMenuSelected;
			}));
		}
		/// <summary>
		/// Hides the board grid and removes any existing menu before DoThread builds a new one.
		/// When special is not empty, startM becomes the last item whose pName equals it, because
		/// the loop does not stop at the first match.
		/// </summary>
		private void ShowMenu(int start,List<MenuItemT> RL,string special="")
		{
			this.startM=null;
			this.RL=RL;
			this.startD=start;
			
			this.threadM=new Thread(DoThread);

			if (bGrid!=null)
				bGrid.Visibility=System.Windows.Visibility.Collapsed;
				
			this.ShowLoading(true);
			
			this.UpdateLayout();
			
			if (this.menu != null)
			{
				this.menu.Visibility=System.Windows.Visibility.Collapsed;

				if(this.LayoutGrid.Children.Contains(this.menu))
				{
					this.LayoutGrid.Children.Remove(this.menu);
				
					this.LayoutGrid.UpdateLayout();
				} 
			}
			if(special!="")
				for(int b=0;b<RL.Count;b++)
				{
					var a=RL[b];
					if(a.pName==special)
						this.startM=a;
				}

	        this.threadM.Start(this);
		}
		private void ShowLoading(bool show)
		{
			if(show)
			{
				// Z-index 255 puts the title image above every other child.
				Canvas.SetZIndex(this.titleImg, 255);
				this.titleImg.Visibility=Visibility.Visible;
				this.progBar.Visibility=Visibility.Visible;
			}
			else
			{
				this.titleImg.Visibility=Visibility.Collapsed;
				this.progBar.Visibility=Visibility.Collapsed;
			}
		}
		/// <summary>
		/// Scrolls to gameName read as an integer. For example, "12" scrolls to 12, while "" or any
		/// other text that fails to parse falls back to 1. It then hides the loading image, shows
		/// the board grid again and hides the bar while the menu is open.
		/// </summary>
		private void menuView_Loaded(object sender, RoutedEventArgs e)
		{
			int l=1;
			
			try {
				l=Convert.ToInt32(this.gameName);
			}
			catch (Exception) {
				l=1;
			}
			
			this.menu.ScrollIndex(l);

			this.ShowLoading(false);
			
			if (this.bGrid!=null)
			{
				this.bGrid.Visibility=System.Windows.Visibility.Visible;
			}
			this.HideBar();
		}
		/// <summary>
		/// Pauses the board. When a board exists and both category and subcategory are non-empty,
		/// it lists that subcategory's levels with start 2; otherwise it lists the categories with
		/// start 0. The current gameName is passed as the item to look for.
		/// </summary>
		private void ShowLevels()
		{
			winner=0;
			
			if (this.BL == null)
				this.BL = new BoardsList();
				
			List<MenuItemT> result = this.BL.Categories();
			
			int d=0;
			
			if (this.board != null)
			{
				this.board.Pause=true;
				if(this.category!=null && this.subcategory!=null)
					if(this.subcategory.Length>0 && this.category.Length>0)
					{
						result=this.BL.Levels(this.category, this.subcategory);
						d=2;
					}
			}
			ShowMenu(d, result, this.gameName);
		}
		/// <summary>
		/// Picks the first category, its first subcategory and that subcategory's first level, so
		/// each of these lists must be non-empty. It then loads that game.
		/// </summary>
		private void ShowStart()
		{
			winner=0;
			
			if (this.BL == null)
				this.BL = new BoardsList();
				
			List<MenuItemT> result = this.BL.Categories();			
			this.category=result[0].pName;			
			
			result=this.BL.SubCategories(this.category);			
			this.subcategory=result[0].pName;
			
			result=this.BL.Levels(this.category, this.subcategory);
			this.gameName=result[0].pName;
			
			this.mDB_NewGame();
		}
#region handler
		/// <summary>
		/// Adds and removes handlers under a lock on the page.
		/// </summary>
		public event MainHandler mainevent { add{lock (this) mainH += value;}  remove  {lock (this) mainH -= value;} }
		                              

		private void OnMainHandler(object sender, MainArgs e)
		{
			switch(e.type)
			{
				case MainArg.MenuSelected:
					this.mDB_NewGame();
					break;
				case MainArg.GameLoaded:
					this.LoadgBoard();
					this.ShowLoading(false);
					break;
			}
		}

		/// <summary>
		/// Takes the chosen level from e.Text and its successor from e.Next; category and
		/// subcategory stay as they were. Raising MenuSelected makes OnMainHandler call
		/// mDB_NewGame.
		/// </summary>
		private void OnMenuSelected(object sender, MenuReturnArgs e)
		{
			this.gameName =e.Text;
			game_next =e.Next;
			
			this.CloseMenu();
			this.ShowLoading(true);
			
			this.ApplicationBar.IsVisible = false;
			this.UpdateLayout();
			
			if (mainH != null)
				mainH(this, new MainArgs(MainArg.MenuSelected));
		}
#endregion		
		/// <summary>
		/// Unpauses the board and restores the bar only when a board exists; the menu is removed
		/// either way.
		/// </summary>
		public void CloseMenu()
		{
			if (this.board != null)
			{
				board.Pause=false;
				RestoreBar();
			}
			this.LayoutGrid.Children.Remove(menu);
			
			menu=null;
		}
#region menu
		private void new_Click(object sender, EventArgs e)
		{
			ShowLevels();			
		}
	
		private void mAbout_Click(object sender, EventArgs e)
		{
			NavigationService.Navigate(new Uri(Loc.Get(1193), UriKind.Relative));		
		}
		private void question_Click(object sender, EventArgs e)
		{
			if(gbase!=null)
				help(gbase.GetHelpText());
		}
		private void undo_Click(object sender, EventArgs e)
		{ 
			winner=0;
			if(gbase!=null)
				gbase.Undo();
		}
		/// <summary>
		/// Each step multiplies both sides by 1.2, up to 5 steps. An auto-sized container (NaN
		/// height) first gets fixed to the viewport size. For example, a 400-pixel viewport becomes
		/// 480, then 576, and about 995 after five steps.
		/// </summary>
		private void zoom_Click(object sender, EventArgs e)
		{
			if(this.Zoom<5)
			{
				this.Zoom++;
				if(this.container.Height.Equals(Double.NaN))
				{
					this.container.Height=this.scroll.ActualHeight;
					this.container.Width=this.scroll.ActualWidth; 						
				}
				this.container.Height*=1.2;
				this.container.Width*=1.2;
				this.scroll.VerticalScrollBarVisibility=ScrollBarVisibility.Auto;
				this.scroll.HorizontalScrollBarVisibility=ScrollBarVisibility.Auto;
				this.scroll.UpdateLayout();
			}
		}
		/// <summary>
		/// Shrinks one step while Zoom is above 1 and the container is larger than the viewport in
		/// both directions. Otherwise it snaps back to the viewport size, disables scrolling and
		/// sets Zoom to 0; at Zoom 1, for example, it resets directly.
		/// </summary>
		private void zoomm_Click(object sender, EventArgs e)
		{
			if(this.Zoom>1 && this.container.Height>this.scroll.ActualHeight && this.container.Width>this.scroll.ActualWidth)
			{
				this.container.Height/=1.2;
				this.container.Width/=1.2;
				this.container.UpdateLayout();
				this.Zoom--;
			}
			else
			{
				this.container.Height=this.scroll.ActualHeight;
				this.container.Width=this.scroll.ActualWidth;
				this.scroll.VerticalScrollBarVisibility=ScrollBarVisibility.Disabled;
				this.scroll.HorizontalScrollBarVisibility=ScrollBarVisibility.Disabled;
				this.scroll.UpdateLayout();
				this.Zoom=0;
			}
		}
		/// <summary>
		/// Reached only through the confirmation box, from OnBMQuit.
		/// </summary>
		private void mDB_Restart()
		{
			winner=0;
			gbase.Restart();
		}

		private void restart_Click(object sender, EventArgs e)
		{
			// The tag value tells OnBMQuit that this box confirms a restart.
			if(gbase!=null)
				YNShow(Loc.Get(1216));
		}
		/// <summary>
		/// If gbase.Random() returns false, it shows a message and keeps the current board.
		/// Otherwise it rebuilds the board directly on the UI thread, without the loader thread,
		/// because gbase already exists.
		/// </summary>
		private void mRandom()
		{
			winner=0;
			if(!gbase.Random())
			{
				setmsg(AppResources.RANDOMNO);
				return;
			}
			if(board!=null)
			{
				board.Clear();
			}
			board=new GameBoard();
			board.Pause=false;
			this.container.Children.Clear();
			if(this.bubbles!=null)
				this.container.Children.Add(this.bubbles);
				
			this.bGrid = this.board.CreateGrid(gbase);
			this.container.Children.Add(this.bGrid); Canvas.SetZIndex(this.bGrid, 3);
			this.board.ResizeElements(this.container.ActualWidth, this.container.ActualHeight);
			board.stateupdated+= this.OnStateUpdated;
			this.RestoreBar();
			this.LayoutGrid.UpdateLayout();	
			this.UpdateLayout();
		}
		/// <summary>
		/// Opens the store detail page through the platform's MarketplaceDetailTask.
		/// </summary>
		private void mBuy_Click(object sender, EventArgs e)
		{
			var marketplaceDetailTask = new MarketplaceDetailTask();
			marketplaceDetailTask.ContentIdentifier = null;
			marketplaceDetailTask.Show();
		}
		
		private void mRandom_Click(object sender, EventArgs e)
		{
			if(gbase!=null && gbase.IsRandomSupported())
				mRandom();
			else
				ShowInfo(AppResources.RANDOM,AppResources.RANDOMNO);
		}

		/// <summary>
		/// Acts only when the state differs from oldWinner; for example, states 0, 1, 1 show the
		/// win message once. A win shows the looping animated message, saves the winner and sets
		/// winner to 1; a loss sets winner to -1. A sound plays only when Data.SoundMode is above
		/// 0. Other states show their text and leave winner unchanged.
		/// </summary>
		private void OnStateUpdated(object sender, GameBoardArgs e)
		{
			if(oldWinner != e.State)
			{
				setmsg(e.Source.GetStateText(), true, e.State==1?true:false);
				if(Data.SoundMode>0)
					switch(e.State)
					{
						case 1:
							mUtils.mSound.PlayEffect(e.Source.Win);
							break;
						case -1:
							mUtils.mSound.PlayEffect(e.Source.Lost);
							break;
					}

				if(e.State==1 || e.State==-1)
					winner=e.State;
				if(e.State==1 && gbase!=null)
					gbase.SaveWinner();
				oldWinner=e.State;
			}
		}

		private void mSettings_Click(object sender, EventArgs e)
		{
			NavigationService.Navigate(new Uri(Loc.Get(1231), UriKind.Relative));		
		}
		/// <summary>
		/// Reuses the existing bar after clearing it, keeping its visibility and menu flags, or
		/// creates a new one that starts hidden. Builds every button and menu item once into fields
		/// so RestoreBar can add them again. If the menu is open the bar is hidden; otherwise only
		/// a bar that already existed is restored right away.
		/// </summary>
		private void RestoreMenu()
		{			
			bool B=false,M=false;
			var noMenu=true;
			if(this.ApplicationBar != null)
			{
				this.ApplicationBar.MenuItems.Clear();
				this.ApplicationBar.Buttons.Clear();
				B=this.ApplicationBar.IsVisible;
				M=this.ApplicationBar.IsMenuEnabled;
				noMenu=false;
			}
			else
				this.ApplicationBar=new ApplicationBar();
			
			this.ApplicationBar.IsVisible = B;
			this.ApplicationBar.IsMenuEnabled = M;
			this.ApplicationBar.Opacity=0.2;
			this.ApplicationBar.BackgroundColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
            this.ApplicationBar.ForegroundColor = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);

            this.appBarSelect1 = new ApplicationBarIconButton(new Uri(Loc.Get(1268), UriKind.Relative));
            this.appBarSelect1.Click += this.new_Click;
			this.appBarSelect1.Text=AppResources.LEVELS;

            this.appBarRestart = new ApplicationBarIconButton(new Uri(Loc.Get(1305), UriKind.Relative));
            this.appBarRestart.Click += this.restart_Click;
			this.appBarRestart.Text=AppResources.RESTART;

            this.appBarUndo = new ApplicationBarIconButton(new Uri(Loc.Get(1344), UriKind.Relative));
            this.appBarUndo.Click += this.undo_Click;
			this.appBarUndo.Text=AppResources.UNDO;

            this.appBarHelp = new ApplicationBarIconButton(new Uri(Loc.Get(1377), UriKind.Relative));
            this.appBarHelp.Click += this.question_Click;
			this.appBarHelp.Text=AppResources.HELP;
			this.appBarMenuRandom = new ApplicationBarMenuItem();
			this.appBarMenuRandom.Text = AppResources.RANDOM;
			this.appBarMenuRandom.Click += this.mRandom_Click;
			this.appBarBuy = new ApplicationBarMenuItem();
			this.appBarBuy.Text = AppResources.BUY;
			this.appBarBuy.Click += this.mBuy_Click;

			this.appBarMenuOptions = new ApplicationBarMenuItem();
			this.appBarMenuOptions.Text = AppResources.SETTINGS;
			this.appBarMenuOptions.Click += this.mSettings_Click;
			this.ApplicationBar.MenuItems.Add(this.appBarMenuOptions);
			this.appBarMenuAbout = new ApplicationBarMenuItem();
			this.appBarMenuAbout.Text = AppResources.ABOUT;
			this.appBarMenuAbout.Click += this.mAbout_Click;
			this.ApplicationBar.MenuItems.Add(this.appBarMenuAbout);
                        
			this.ApplicationBar.StateChanged+=this.ApplicationBar_StateChanged;
			if(this.menu!=null)
				this.HideBar();
			else
				if(!noMenu)
				this.RestoreBar();				
		}
#endregion menu
		private void leftButton_Click(object sender, EventArgs e)
		{
			if(gbase!=null)
				gbase.Left();
		}

		private void rightButton_Click(object sender, EventArgs e)
		{
			if(gbase!=null)
				gbase.Right();
		}

		private void upButton_Click(object sender, EventArgs e)
		{
			if(gbase!=null)
				gbase.Up();
		}

		private void downButton_Click(object sender, EventArgs e)
		{
			if(gbase!=null)
				gbase.Down();
		}
        /// <summary>
        /// While the bar's menu is expanded, the board is dimmed and the bar made more opaque;
        /// closing it restores both.
        /// </summary>
        private void ApplicationBar_StateChanged(object sender, ApplicationBarStateChangedEventArgs e)
        {        	
			if (e.IsMenuVisible)
            {
                this.ApplicationBar.Opacity = 0.6;
				this.container.Opacity= 0.6;
            }
            else
			{
				this.container.Opacity= 1;
				this.ApplicationBar.Opacity = 0.2;
			}
        }
		/// <summary>
		/// Needs the fields built by RestoreMenu. Buttons go in this order: levels, restart, undo,
		/// help. Menu items follow: buy only in trial mode, random only when the game supports it,
		/// then settings and about.
		/// </summary>
		private void RestoreBar()
		{

			this.ApplicationBar.IsVisible = false;
			this.ApplicationBar.Buttons.Clear();
			this.ApplicationBar.MenuItems.Clear();
			this.ApplicationBar.Buttons.Add(this.appBarSelect1);
            this.ApplicationBar.Buttons.Add(this.appBarRestart);
            this.ApplicationBar.Buttons.Add(this.appBarUndo);
            this.ApplicationBar.Buttons.Add(this.appBarHelp);
			if(mVersion.IsTrial)
            	this.ApplicationBar.MenuItems.Add(this.appBarBuy);
			if(gbase!=null)
				if(gbase.IsRandomSupported())
	            	this.ApplicationBar.MenuItems.Add(this.appBarMenuRandom);
 			this.ApplicationBar.MenuItems.Add(this.appBarMenuOptions);
			this.ApplicationBar.MenuItems.Add(this.appBarMenuAbout);
			this.ApplicationBar.IsMenuEnabled = true;
			this.ApplicationBar.IsVisible = true;
			this.BBar.Visibility=System.Windows.Visibility.Visible;
			
			this.ShowLoading(false);
		}

		/// <summary>
		/// Hides the bar and the bottom strip while the menu or the loading view is up.
		/// </summary>
		private void HideBar()
		{
            this.ApplicationBar.IsVisible = false;
			this.ApplicationBar.IsMenuEnabled = false;
			this.ApplicationBar.Buttons.Clear();
			this.BBar.Visibility=System.Windows.Visibility.Collapsed;
			
			this.ShowLoading(false);
		}
		                                                                                 
		/// <summary>
		/// Sets only the flag, and does so on every navigation to the page, including a return from
		/// settings or about. So InitializePage runs again and picks up changed Data values.
		/// </summary>
		protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
		{
			this.initializePending=true;
		}

        private void MainPage_LayoutUpdated(object sender, EventArgs e)
		{
			if (this.initializePending)
			{
				this.initializePending=false;
				
				// Posted rather than called so initialization runs after the current layout pass
				// has finished.
				this.Dispatcher.BeginInvoke(InitializePage);
			}
		}
	
		/// <summary>
		/// A ratio above 1 zooms in and a ratio below 1 zooms out, with the same steps as the zoom
		/// buttons; a ratio of exactly 1 or not above 0 does nothing. Here the fitted size is 8
		/// pixels smaller than the viewport.
		/// </summary>
		private void PinchComplete(object sender, PinchGestureEventArgs e)
		{
			if(e.DistanceRatio>0)
			{
				if(e.DistanceRatio>1)
				{
					if(this.Zoom<5)
					{
						this.Zoom++;
						if(this.container.Height.Equals(Double.NaN))
						{
							this.container.Height=this.scroll.ActualHeight-8;
							this.container.Width=this.scroll.ActualWidth-8; 						
						}
						this.container.Height*=1.2;
						this.container.Width*=1.2;
						this.scroll.VerticalScrollBarVisibility=ScrollBarVisibility.Auto;
						this.scroll.HorizontalScrollBarVisibility=ScrollBarVisibility.Auto;
						this.container.UpdateLayout();
					}
				}
				else
				if(e.DistanceRatio<1)
				{
					if(this.Zoom>1 && this.container.Height>this.scroll.ActualHeight && this.container.Width>this.scroll.ActualWidth)
					{
						this.container.Height/=1.2;
						this.container.Width/=1.2;
						this.container.UpdateLayout();
						this.Zoom--;
					}
					else
					{
						this.container.Height=this.scroll.ActualHeight-8;
						this.container.Width=this.scroll.ActualWidth-8;
						this.container.UpdateLayout();
						this.Zoom=0;
						this.scroll.VerticalScrollBarVisibility=ScrollBarVisibility.Disabled;
						this.scroll.HorizontalScrollBarVisibility=ScrollBarVisibility.Disabled;
					}
				}
			}
		}

		private void MainPage_Unloaded(object sender, RoutedEventArgs e)
		{
			SaveState();
		}

		/// <summary>
		/// Always saves Data. The state file is written only when a game exists: first a formatted
		/// line carrying game_next, then the game's own state string. CreateFile replaces any
		/// earlier file.
		/// </summary>
		public static void SaveState()
		{
			Data.Save();
			
			if (gbase != null)
				using (var isoFileStream = IsolatedStorageFile.GetUserStoreForApplication().CreateFile( Loc.Get(1418)))
					using (var isoFileWriter = new System.IO.StreamWriter(isoFileStream))
					{
						StringBuilder sb = new StringBuilder();
						sb.AppendFormat(Loc.Get(1437), game_next);
						sb.Append(gbase.SaveStateToString());
						isoFileWriter.Write(sb.ToString());
					}
			 
			IsolatedStorageSettings.ApplicationSettings.Save();
		}

		/// <summary>
		/// Back first closes the help overlay, then the menu. With a board present, it toggles the
		/// quit confirmation box and stays on the page. With no board, the page is left normally.
		/// </summary>
		protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = false;
			if (Quest != null)
			{
				ExitHelp();
				e.Cancel = true;
				return;
			}

			if (this.menu != null)
			{
				this.CloseMenu();
				e.Cancel = true;
				return;
			}
			
			if(this.board != null)
			{
				if(this.YNB.Visibility == System.Windows.Visibility.Visible)
				{
					this.YNHide();
				}
				else
				{
					this.YNShow(Loc.Get(1460));
				}
				e.Cancel = true;
			}
		}
        
		/// <summary>
		/// Does nothing when the version file is absent. If the version read from the file is lower
		/// than mVersion.uf, it deletes the version file and the saved game, ignoring any errors,
		/// then resets and saves Data.
		/// </summary>
		private void mDB_ClearVersionFile()
		{
			if (IsolatedStorageFile.GetUserStoreForApplication (). FileExists (Loc.Get(917)))
			{
				string showF="";
				using(var isoFileStream = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(Loc.Get(917), FileMode.Open))
				{
					using(var isoFileReader = new StreamReader(isoFileStream))
						showF=isoFileReader.ReadToEnd();
				}
				int ver=Strings.ValueOf(showF, Loc.Get(1469), Loc.Get(1492), Loc.Get(1495), -1, 0);
				if(ver<mVersion.uf)
				{
					try
					{			
						IsolatedStorageFile.GetUserStoreForApplication().DeleteFile(Loc.Get(917));
						IsolatedStorageFile.GetUserStoreForApplication().DeleteFile(Loc.Get(1418));
					}
					catch( Exception)
					{
					}
					Data.Reset();
					Data.Save();
				}
			}
		}
		
		/// <summary>
		/// Runs only when no game exists and the state file is present. It reads every line, then
		/// pulls the level, category, subcategory and next game from them. It needs a non-empty
		/// gameName and non-null category and subcategory, and BL must already exist
		/// (InitializePage creates it). It builds the board directly and returns false if the game
		/// cannot be created.
		/// </summary>
		private bool LoadSavedGame()
		{
			List<string> DL;
			if(gbase==null)
			if(IsolatedStorageFile.GetUserStoreForApplication().FileExists(Loc.Get(1418)))
			{
				
				using(var isoFileStream = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(Loc.Get(1418), FileMode.Open))
				{
					using(var isoFileReader = new StreamReader(isoFileStream))
					{
						DL=new List<string>();
						
						while(!isoFileReader.EndOfStream)
						{
							string ss=isoFileReader.ReadLine();
							DL.Add(ss);
						}
						gameName=Strings.ValueOf(DL, Loc.Get(1498), Loc.Get(1492), Loc.Get(1495), true);
						category=Strings.ValueOf(DL, Loc.Get(1509), Loc.Get(1492), Loc.Get(1495), true);
						subcategory=Strings.ValueOf(DL, Loc.Get(1528), Loc.Get(1492), Loc.Get(1495), true);
						game_next =Strings.ValueOf(DL, Loc.Get(1543), Loc.Get(1492), Loc.Get(1495), true);
						
						if (this.gameName != "" && this.category != null && this.subcategory != null) {
							if (this.board != null) {
								this.board.Clear();
							}
							board=new GameBoard();
							board.Pause=false;
							this.container.Children.Clear();
							if(this.bubbles!=null)
								this.container.Children.Add(this.bubbles);
							gbase = this.BL.CreateGame(this.category, this.subcategory, this.gameName);

							if (gbase==null)
								return false;

							gbase.LoadStateFromString(DL);
							gbase.SetVolume(Data.SoundMode);
							this.bGrid = this.board.CreateGrid(gbase);
							this.container.Children.Add(this.bGrid); Canvas.SetZIndex(this.bGrid, 3);
							this.board.ResizeElements(this.container.ActualWidth, this.container.ActualHeight);
							board.stateupdated+= this.OnStateUpdated;
							// After loading, gameName is replaced by the name the game reports.
							gameName = gbase.GetName();
							this.RestoreBar();
							this.LayoutGrid.UpdateLayout();
							return true;
						}; 
					}
				}
			}
			return false ;
		}
	
		/// <summary>
		/// Data.Load runs before the version check because that check may reset Data. The handler
		/// is removed before it is added, so repeated initializations leave one subscription.
		/// Data.orient 1 means portrait only, 2 landscape only, and anything else both.
		/// </summary>
		private void InitializePage()
		{
			this.ShowLoading(true);

			Data.Load();
			this.mDB_ClearVersionFile();
			Thread.CurrentThread.CurrentCulture = new CultureInfo(CultureInfo.CurrentCulture.Name);
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(CultureInfo.CurrentCulture.Name);
	
			this.mainevent -= new MainHandler(this.OnMainHandler);
			this.mainevent += new MainHandler(this.OnMainHandler);
			
			switch(Data.orient)
			{
				case 1:
					this.SupportedOrientations=SupportedPageOrientation.Portrait;
					break;
				case 2:
					this.SupportedOrientations=SupportedPageOrientation.Landscape;
					break;
				default:
					this.SupportedOrientations=SupportedPageOrientation.PortraitOrLandscape;
					break;
			}

			this.RestoreMenu();
			
			if(gbase!=null)
				gbase.SetVolume(Data.SoundMode);

			this.YesB.Background=new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
			
			this.NoB.Background=new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
			
			this.NoBorder.Background=new SolidColorBrush(Color.FromArgb(200, 0, 0, 0));
			
			this.YN.Background=new SolidColorBrush(Color.FromArgb(200, 0, 0, 0));

			// Passes 0 as the music level while the media player is already playing; otherwise it
			// uses Data.MusicMode.
			mUtils.mSound.PlaySound(Loc.Get(1554), Microsoft.Xna.Framework.Media.MediaPlayer.State==Microsoft.Xna.Framework.Media.MediaState.Playing?0:Data.MusicMode, false, true);
						
			if (this.BL == null)
				this.BL = new BoardsList();

			this.LayoutGrid.Background=new SolidColorBrush(Colors.Black);
			
			// Animation 0 removes the bubbles, and a positive value creates them with 20 if
			// needed. They sit at z-index 0, under the board.
			if (Data.Animation==0 && bubbles!=null)
			{
				if(this.container.Children.Contains(this.bubbles))
					this.container.Children.Remove(this.bubbles);
				bubbles=null;
			}

			if(bubbles==null && Data.Animation>0)
				bubbles=new Bubbles(20);
				
			if(bubbles!=null && !this.container.Children.Contains(this.bubbles))
			{
				this.container.Children.Add(this.bubbles);
				Canvas.SetZIndex(this.bubbles, 0);
			}
			// With no board, the names are cleared and a saved game is tried before falling back
			// to the first level.
			if (this.board == null)
			{
				this.gameName = "";
				category="";
				subcategory="";
				if(!this.LoadSavedGame())
					this.ShowStart();
			}
			else
			{
				this.board.UpdateLayout();
			}
			this.ShowLoading(false);
		}
		/// <summary>
		/// The tag records which question is being asked. For the quit question, Yes reads cancel
		/// and No reads quit; for the restart question, No reads restart. Any other tag leaves the
		/// labels as they are.
		/// </summary>
		private void YNShow(string usrData)
		{
			this.YNB.Tag=usrData;
						
			this.YNB.Visibility=Visibility.Visible;
		
			if (this.bGrid!=null)
				this.bGrid.Visibility=Visibility.Collapsed;
			this.ApplicationBar.IsVisible = false;		
			if(usrData==Loc.Get(1460))
			{
				this.YesB.Content=AppResources.BM_CANCEL;
				this.NoB.Content=AppResources.BM_QUIT;
			}
			else if(usrData==Loc.Get(1216))
			{
				this.NoB.Content=AppResources.BM_RESTART;
				this.YesB.Content=AppResources.BM_CANCEL;
			}
		}
		private void YNHide()
		{
			YNB.Visibility=Visibility.Collapsed;
			if (bGrid!=null)
				bGrid.Visibility=Visibility.Visible;
			this.ApplicationBar.IsVisible = true;
		}
			
		private void OnBMContinue(object sender, EventArgs e)
		{
			this.YNHide();	
		}
		private void OnBMSelect(object sender, EventArgs e)
        {
			YNHide();
			ShowLevels();
		}
		
		/// <summary>
		/// The tag is read before hiding the box. It decides between quitting the app and
		/// restarting the game.
		/// </summary>
		private void OnBMQuit(object sender, EventArgs e)
        {
			string usrData=this.YNB.Tag as string;
			YNHide();
			if(usrData==Loc.Get(1460))
				App.Quit();
			else if(usrData==Loc.Get(1216))
				mDB_Restart();
		}

		/// <summary>
		/// Signature used by mainevent to report menu selections and finished game loads.
		/// </summary>
		public delegate void MainHandler(object sender, MainArgs e);
	}
}
