/*
 * Starts the program and acts as its home screen. Main checks for a working SQL Server CE runtime
 * before running SplashForm; the form's constructor makes sure the data folder and database file
 * exist, creating them on first start. The buttons open the record forms without blocking this
 * screen, and the menu opens preferences and About as blocking dialogs. View All and Find check
 * Global.NumAssets first, and both Exit paths end the whole application.
 */
namespace AssetTrack
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
    using System.Data.SqlServerCe;

	public class MainForm : System.Windows.Forms.Form
	{

		//
		// Designer variables
		//
		private System.Windows.Forms.Button ExitButton;
		private System.Windows.Forms.Button NewButton;
		private System.Windows.Forms.Button FindButton;
		private System.Windows.Forms.Button ViewAllButton;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MainMenu mainMenu1;


        public MainForm()
        {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Hides the title-bar control box, so the user leaves through the Exit button or File
            // > Exit, both of which call Application.Exit.
            this.ControlBox = false;

            //
            // Set up our data path and make sure that the database is there
            //
            if (!System.IO.Directory.Exists(Global.DataPathName))
            {
               // This runs on every start and does nothing once the folder exists; it comes before
               // the file check because creating the database may need the folder in place.
               System.IO.Directory.CreateDirectory(Global.DataPathName);
            }

            //
            // Check for the existence of the database
            // If it doesn't exist, then we need to go create it
            //
            if (!System.IO.File.Exists(Global.DataFilePathName))
            {
               // On failure a partly written file may remain; since later starts only create the
               // database when the file is missing, leaving it would skip creation from then on,
               // so it is deleted.
               if (!(Global.CreateNewDatabase()))
               {
                  // there was an error creating the database file
                  // so we need to delete the file and just quit
                  if (System.IO.File.Exists(Global.DataFilePathName))
                  {
                     System.IO.File.Delete(Global.DataFilePathName);
                  }

                  Global.Alert("The data file was unable to be created.", "Error");
                  // Application.Exit does not stop the constructor, so the return below is what
                  // keeps the form from being shown after a failed setup.
                  Application.Exit();

                  return;
               }
            }


            // The form shows itself, so whoever constructs it does not need to call Show.
            this.Show();
		}

        /// <summary>
        /// Clean up whatever needs to be cleaned up
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
		{
			// The form holds nothing of its own to release, so the base class does all the
			// cleanup.
			base.Dispose(disposing);
		}


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.ExitButton = new System.Windows.Forms.Button();
            this.NewButton = new System.Windows.Forms.Button();
            this.FindButton = new System.Windows.Forms.Button();
            this.ViewAllButton = new System.Windows.Forms.Button();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem3);
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            // 
            // menuItem3
            // 
            this.menuItem3.MenuItems.Add(this.menuItem7);
            this.menuItem3.MenuItems.Add(this.menuItem4);
            this.menuItem3.MenuItems.Add(this.menuItem6);
            this.menuItem3.MenuItems.Add(this.menuItem5);
            this.menuItem3.Text = "File";
            // 
            // menuItem7
            // 
            this.menuItem7.Text = "Subscribe...";
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "About...";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "-";
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "Exit";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.menuItem2);
            this.menuItem1.Text = "Options";
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Preferences...";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.ExitButton.Location = new System.Drawing.Point(128, 104);
            this.ExitButton.Size = new System.Drawing.Size(96, 40);
            this.ExitButton.Text = "Exit";
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // NewButton
            // 
            this.NewButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.NewButton.Location = new System.Drawing.Point(16, 32);
            this.NewButton.Size = new System.Drawing.Size(96, 40);
            this.NewButton.Text = "New";
            this.NewButton.Click += new System.EventHandler(this.NewButton_Click);
            // 
            // FindButton
            // 
            this.FindButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.FindButton.Location = new System.Drawing.Point(16, 104);
            this.FindButton.Size = new System.Drawing.Size(96, 40);
            this.FindButton.Text = "Find";
            this.FindButton.Click += new System.EventHandler(this.FindButton_Click);
            // 
            // ViewAllButton
            // 
            this.ViewAllButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.ViewAllButton.Location = new System.Drawing.Point(128, 32);
            this.ViewAllButton.Size = new System.Drawing.Size(96, 40);
            this.ViewAllButton.Text = "View All";
            this.ViewAllButton.Click += new System.EventHandler(this.ViewAllButton_Click);
            // 
            // MainForm
            // 
            this.BackColor = System.Drawing.Color.LightSlateGray;
            this.Controls.Add(this.ViewAllButton);
            this.Controls.Add(this.FindButton);
            this.Controls.Add(this.NewButton);
            this.Controls.Add(this.ExitButton);
            this.Menu = this.mainMenu1;
            this.Text = "Asset Track";
            this.Load += new System.EventHandler(this.MainForm_Load);

        }

        /// <summary>
		/// The main entry point for the application.  Check for a valid SQL CE
        /// runtime install before opening the splash screen.
		/// </summary>
        static void Main() 
        {
            // The message loop starts only when Verify returns true; otherwise Main returns and
            // the program ends without opening a window. The loop runs until SplashForm closes or
            // Application.Exit is called.
            if (FenriRio.VerifySqlCe.Verify())
            {
                Application.Run(new SplashForm());
            }
        }


        /// <summary>
        /// Occurs when the window loads
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// User pressed the Exit button to exit the application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExitButton_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// User is selected to create a new asset record.  Open the Asset window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewButton_Click(object sender, System.EventArgs e)
        {
            AssetForm frmAsset = new AssetForm();
            // Show does not block, so the home screen stays usable and several AssetForm windows
            // can be open at once.
            frmAsset.Show();
        }

        /// <summary>
        /// User opted to view all assets in the database.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewAllButton_Click(object sender, System.EventArgs e)
        {
           // The check uses <= 0, so zero or any negative count counts as empty. On a freshly
           // created database with 0 records, the user gets the alert and ViewForm is never built.
           if (Global.NumAssets <= 0)
           {
              Global.Alert("There are currently no assets saved on the device.  Select \"New\" to create a new asset.", "View All");
              return;
           }

           ViewForm frmView = new ViewForm();
           frmView.Show();
        }

        /// <summary>
        /// User pressed the Find button.  Open the find form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FindButton_Click(object sender, System.EventArgs e)
        {
           // Same empty-database guard as View All, with the dialog titled "Find".
           if (Global.NumAssets <= 0)
           {
              Global.Alert("There are currently no assets saved on the device.  Select \"New\" to create a new asset.", "Find");
              return;
           }

           FindForm frmFind = new FindForm();
           frmFind.Show();
        }

        /// <summary>
        /// Bring up the preferences window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItem2_Click(object sender, System.EventArgs e)
        {
           ShowForm frmPrefs = new ShowForm();
           // ShowDialog blocks the home screen until preferences close, unlike the record forms
           // opened with Show.
           frmPrefs.ShowDialog();
           frmPrefs.Dispose();
        }

        /// <summary>
        /// User selected About from the menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItem4_Click(object sender, System.EventArgs e)
        {
           AboutForm frmAbout = new AboutForm();
           // Modal, like preferences.
           frmAbout.ShowDialog();
        }

        /// <summary>
        /// Exit this application.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItem5_Click(object sender, System.EventArgs e)
        {
           // Same effect as the Exit button.
           Application.Exit();
        }

        /// <summary>
        /// Handle subscription if a customer decides to do so
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItem7_Click(object sender, System.EventArgs e)
        {
           // All subscription handling is left to Global.Registration.
           Global.Registration.ClickSubscribe();
        }

   }
}
