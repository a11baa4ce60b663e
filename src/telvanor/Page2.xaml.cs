/*
 * Shows an info page whose grid layout follows the device orientation and which offers email,
 * review and marketplace actions. The constructor applies the layout for the current orientation
 * and subscribes to later changes, which are re-applied through the dispatcher. In landscape a
 * side column of width scol sits on the left or right depending on the orientation, and in
 * portrait a bottom row of the same size is used. Tapping an image opens marketplace details for
 * the identifier held in its Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Resources;
using System.IO.IsolatedStorage;
using System.Windows.Threading;
using mUtils;
using Microsoft.Phone.Tasks;

namespace telvanor
{
    public partial class Page2 : PhoneApplicationPage
    {
        /// <summary>
        /// Size in pixels given to the side column or bottom row that the orientation selects.
        /// </summary>
        private int scol = 90;

        // Constructor
        public Page2()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because mainGrid exists only once the page
            // markup is loaded.
            OnOrientationChanged(Orientation);

			this.OrientationChanged += OnOrientationChanged;

			IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;
            mUtils.IsolatedStorageSettingsExtensions.Load<int>(appSettings, "DBack", 5);
		
            this.ApplicationBar.BackgroundColor = Color.FromArgb(255, 0, 0, 0);
			this.ApplicationBar.ForegroundColor = Color.FromArgb(255, 255, 255, 255);
			
			// Builds three lines: the program name, then resource C followed by v1, a dot, and v2
			// and v3 written together, then a fixed credit line.
			textBlock3.Text = String.Format("{0}\n{1} {2}.{3}{4}\n{5}", AppResources.PRGNAME, AppResources.C, mVersion.v1, mVersion.v2, mVersion.v3, "Sam Example 2011");
        }

        /// <summary>
        /// Adjust the grid to the page orientation
        /// </summary>
        private void OnOrientationChanged(PageOrientation orientation)
        {
			switch (orientation)
			{
				case PageOrientation.Landscape:
				case PageOrientation.LandscapeLeft:
				case PageOrientation.LandscapeRight:
					// Requires mainGrid to have at least three rows and three columns; landscape
					// hides the bottom row.
					mainGrid.RowDefinitions[2].Height = new GridLength(0.0);

                    // LandscapeRight puts the panel in column 0, while Landscape and LandscapeLeft
                    // put it in column 2.
                    if (orientation == PageOrientation.LandscapeRight)
					{
						mainGrid.ColumnDefinitions[0].Width = new GridLength(scol);
						mainGrid.ColumnDefinitions[2].Width = new GridLength(0.0);
					}
					else
					{
						mainGrid.ColumnDefinitions[0].Width = new GridLength(0.0);
						mainGrid.ColumnDefinitions[2].Width = new GridLength(scol);
					}
				break;

				default:	// Portrait:
					mainGrid.RowDefinitions[2].Height = new GridLength(scol);
					mainGrid.ColumnDefinitions[0].Width = new GridLength(0.0);
					mainGrid.ColumnDefinitions[2].Width = new GridLength(0.0);
				break;
			}

			// Forces the new sizes to be measured and arranged right away.
			mainGrid.UpdateLayout();
        }

		/// <summary>
		/// Adjust the grid to the page orientation
		/// </summary>
		private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
		{
			// Queues the layout change to run after this handler returns, using the orientation
			// carried by the event.
			this.Dispatcher.BeginInvoke(() => OnOrientationChanged(e.Orientation));
		}
		
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
			if (sender is Image)
			{
				Image img = sender as Image;
				
				if (img != null)
				{
					// Launch marketplace
					MarketplaceDetailTask marketPlaceDetailTask = new MarketplaceDetailTask();

					// The Tag must hold the content identifier as a string; any other type becomes
					// null here.
					marketPlaceDetailTask.ContentIdentifier = (img.Tag as String);
					marketPlaceDetailTask.Show();
				}
			}
        }

        private void BClick0(object sender, EventArgs e)
        {
			EmailComposeTask emailComposeTask = new EmailComposeTask();

			emailComposeTask.To = "support@mail.example";
			// Prefills the subject with the app name, and the user sends the message from the mail
			// app.
			emailComposeTask.Subject = mVersion.name;
			emailComposeTask.Show();
        }

        private void BClick1(object sender, EventArgs e)
        {
			MarketplaceReviewTask marketplaceRatingTask = new MarketplaceReviewTask();

			// Opens the store's review page for this app.
			marketplaceRatingTask.Show();
        }

    }
}
