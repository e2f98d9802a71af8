/*
 * The thank-you screen of the registration, for a subscribed user: the text, the expiration and a
 * renew choice that HideRenew hides. MyShowDialog returns 1 to renew (enter a new code), else 0.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvneNor
{
	/// <summary>
	/// Summary description for frmthank.
	/// </summary>
	public class frmthank : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label TextLabel;
		private System.Windows.Forms.Label ExpirationLabel;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button RenewButton;
		private int m_nResult = 0;

		public frmthank()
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
			this.ExpirationLabel = new System.Windows.Forms.Label();
			this.OKButton = new System.Windows.Forms.Button();
			this.RenewButton = new System.Windows.Forms.Button();
			// 
			// TextLabel
			// 
			this.TextLabel.Location = new System.Drawing.Point(8, 8);
			this.TextLabel.Size = new System.Drawing.Size(224, 120);
			// 
			// ExpirationLabel
			// 
			this.ExpirationLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.ExpirationLabel.Location = new System.Drawing.Point(8, 136);
			this.ExpirationLabel.Size = new System.Drawing.Size(224, 20);
			// 
			// OKButton
			// 
			this.OKButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.OKButton.Location = new System.Drawing.Point(8, 236);
			this.OKButton.Size = new System.Drawing.Size(72, 24);
			this.OKButton.Text = "OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// RenewButton
			// 
			this.RenewButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.RenewButton.Location = new System.Drawing.Point(160, 236);
			this.RenewButton.Size = new System.Drawing.Size(72, 24);
			this.RenewButton.Text = "Renew";
			this.RenewButton.Click += new System.EventHandler(this.RenewButton_Click);
			// 
			// frmthank
			// 
			this.BackColor = System.Drawing.Color.LightSlateGray;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.RenewButton);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.ExpirationLabel);
			this.Controls.Add(this.TextLabel);
			this.Text = "Thank You";
		}
		#endregion

		public void setText(string strText)
		{
			this.TextLabel.Text = strText;
		}

		public void setExpiration(string strExpiration)
		{
			this.ExpirationLabel.Text = strExpiration;
		}

		public bool HideRenew
		{
			set { this.RenewButton.Visible = !value; }
		}

		public int MyShowDialog()
		{
			this.ShowDialog();
			return m_nResult;
		}

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			m_nResult = 0;
			this.Close();
		}

		private void RenewButton_Click(object sender, System.EventArgs e)
		{
			m_nResult = 1;
			this.Close();
		}
	}
}
