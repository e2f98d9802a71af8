/*
 * The expiration screen of the registration. MyShowDialog returns 0 to subscribe (enter a code)
 * and 1 to exit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvneNor
{
	/// <summary>
	/// Summary description for frmexpire.
	/// </summary>
	public class frmexpire : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label TextLabel;
		private System.Windows.Forms.Button SubscribeButton;
		private System.Windows.Forms.Button ExitButton;
		/// <summary>
		/// Starts at 1, so the form reports exit unless Subscribe is pressed.
		/// </summary>
		private int m_nResult = 1;

		public frmexpire()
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
			this.TextLabel = new System.Windows.Forms.Label();
			this.SubscribeButton = new System.Windows.Forms.Button();
			this.ExitButton = new System.Windows.Forms.Button();
			// 
			// TextLabel
			// 
			this.TextLabel.Location = new System.Drawing.Point(8, 8);
			this.TextLabel.Size = new System.Drawing.Size(224, 120);
			// 
			// SubscribeButton
			// 
			this.SubscribeButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.SubscribeButton.Location = new System.Drawing.Point(8, 236);
			this.SubscribeButton.Size = new System.Drawing.Size(80, 24);
			this.SubscribeButton.Text = "Subscribe";
			this.SubscribeButton.Click += new System.EventHandler(this.SubscribeButton_Click);
			// 
			// ExitButton
			// 
			this.ExitButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.ExitButton.Location = new System.Drawing.Point(160, 236);
			this.ExitButton.Size = new System.Drawing.Size(72, 24);
			this.ExitButton.Text = "Exit";
			this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
			// 
			// frmexpire
			// 
			this.BackColor = System.Drawing.Color.LightSlateGray;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.ExitButton);
			this.Controls.Add(this.SubscribeButton);
			this.Controls.Add(this.TextLabel);
			this.Text = "Expired";
		}
		#endregion

		public void setText(string strText)
		{
			this.TextLabel.Text = strText;
		}

		public int MyShowDialog()
		{
			// ShowDialog blocks until a button closes the form; the result is whatever that
			// button's handler set.
			this.ShowDialog();
			return m_nResult;
		}

		private void SubscribeButton_Click(object sender, System.EventArgs e)
		{
			// 0 sends the caller on to code entry.
			m_nResult = 0;
			this.Close();
		}

		private void ExitButton_Click(object sender, System.EventArgs e)
		{
			m_nResult = 1;
			this.Close();
		}
	}
}
