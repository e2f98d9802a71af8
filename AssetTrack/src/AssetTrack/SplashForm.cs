using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssetTrack
{
	/// <summary>
	/// Summary description for SplashForm.
	/// </summary>
	public class SplashForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox pictureBox1;

        public SplashForm()
		{
			//
			// Required for Windows Form Designer support
			//

			Global.Initialize();

			InitializeComponent();
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SplashForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer();
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(20, 0);
            this.pictureBox1.Size = new System.Drawing.Size(200, 160);
            this.timer1.Enabled = true;
            this.timer1.Interval = 1800;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.Controls.Add(this.pictureBox1);
            this.Text = "Asset Track";
		}
		#endregion

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;

            if (!Global.Registration.start())
            {
                Application.Exit();
            }
            else
            {
                MainForm frmMain = new MainForm();

                frmMain.Show();
            }
        }
	}
}
