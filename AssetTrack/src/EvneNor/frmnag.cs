/*
 * The nag screen of the registration: the subscription text and the RegId to quote when buying an
 * unlock code. MyShowDialog returns 0 when the user has a code to enter, 1 to go on with the trial,
 * and 2 to quit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvneNor
{
	/// <summary>
	/// Summary description for frmnag.
	/// </summary>
	public class frmnag : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label TextLabel;
		private System.Windows.Forms.Label RegIdLabel;
		private System.Windows.Forms.Button UnlockButton;
		private System.Windows.Forms.Button ContinueButton;
		private System.Windows.Forms.Button QuitButton;
		private int m_nResult = 2;

		public frmnag()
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
			this.RegIdLabel = new System.Windows.Forms.Label();
			this.UnlockButton = new System.Windows.Forms.Button();
			this.ContinueButton = new System.Windows.Forms.Button();
			this.QuitButton = new System.Windows.Forms.Button();
			// 
			// TextLabel
			// 
			this.TextLabel.Location = new System.Drawing.Point(8, 8);
			this.TextLabel.Size = new System.Drawing.Size(224, 120);
			// 
			// RegIdLabel
			// 
			this.RegIdLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.RegIdLabel.Location = new System.Drawing.Point(8, 136);
			this.RegIdLabel.Size = new System.Drawing.Size(224, 48);
			// 
			// UnlockButton
			// 
			this.UnlockButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.UnlockButton.Location = new System.Drawing.Point(8, 236);
			this.UnlockButton.Size = new System.Drawing.Size(72, 24);
			this.UnlockButton.Text = "Unlock";
			this.UnlockButton.Click += new System.EventHandler(this.UnlockButton_Click);
			// 
			// ContinueButton
			// 
			this.ContinueButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.ContinueButton.Location = new System.Drawing.Point(84, 236);
			this.ContinueButton.Size = new System.Drawing.Size(72, 24);
			this.ContinueButton.Text = "Continue";
			this.ContinueButton.Click += new System.EventHandler(this.ContinueButton_Click);
			// 
			// QuitButton
			// 
			this.QuitButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.QuitButton.Location = new System.Drawing.Point(160, 236);
			this.QuitButton.Size = new System.Drawing.Size(72, 24);
			this.QuitButton.Text = "Quit";
			this.QuitButton.Click += new System.EventHandler(this.QuitButton_Click);
			// 
			// frmnag
			// 
			this.BackColor = System.Drawing.Color.LightSlateGray;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.QuitButton);
			this.Controls.Add(this.ContinueButton);
			this.Controls.Add(this.UnlockButton);
			this.Controls.Add(this.RegIdLabel);
			this.Controls.Add(this.TextLabel);
			this.Text = "Subscribe";
		}
		#endregion

		public void setText(string strText)
		{
			this.TextLabel.Text = strText;
		}

		public void setRegID(string strRegId)
		{
			this.RegIdLabel.Text = "RegId: " + strRegId;
		}

		public int MyShowDialog()
		{
			this.ShowDialog();
			return m_nResult;
		}

		private void UnlockButton_Click(object sender, System.EventArgs e)
		{
			m_nResult = 0;
			this.Close();
		}

		private void ContinueButton_Click(object sender, System.EventArgs e)
		{
			m_nResult = 1;
			this.Close();
		}

		private void QuitButton_Click(object sender, System.EventArgs e)
		{
			m_nResult = 2;
			this.Close();
		}
	}
}
