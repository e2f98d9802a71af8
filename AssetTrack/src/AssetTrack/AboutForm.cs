/*
 * The About screen: the program's name and version, and a button that closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssetTrack
{
	/// <summary>
	/// Summary description for AboutForm.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label NameLabel;
		private System.Windows.Forms.Label VersionLabel;
		private System.Windows.Forms.Button OKButton;

		public AboutForm()
		{
			InitializeComponent();
			this.ControlBox = false;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.NameLabel = new System.Windows.Forms.Label();
			this.VersionLabel = new System.Windows.Forms.Label();
			this.OKButton = new System.Windows.Forms.Button();
			// 
			// NameLabel
			// 
			this.NameLabel.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.NameLabel.Location = new System.Drawing.Point(8, 48);
			this.NameLabel.Size = new System.Drawing.Size(224, 24);
			this.NameLabel.Text = "Asset Track";
			this.NameLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// VersionLabel
			// 
			this.VersionLabel.Location = new System.Drawing.Point(8, 80);
			this.VersionLabel.Size = new System.Drawing.Size(224, 20);
			this.VersionLabel.Text = "Version " + typeof(AboutForm).Assembly.GetName().Version;
			this.VersionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// OKButton
			// 
			this.OKButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.OKButton.Location = new System.Drawing.Point(84, 236);
			this.OKButton.Size = new System.Drawing.Size(72, 24);
			this.OKButton.Text = "OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// AboutForm
			// 
			this.BackColor = System.Drawing.Color.LightSlateGray;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.VersionLabel);
			this.Controls.Add(this.NameLabel);
			this.Text = "About";
		}
		#endregion

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
