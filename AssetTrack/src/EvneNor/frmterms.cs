/*
 * The licence terms of the registration. MyShowDialog returns 0 when the user agrees, 1 when not.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvneNor
{
	/// <summary>
	/// Summary description for frmterms.
	/// </summary>
	public class frmterms : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label TextLabel;
		private System.Windows.Forms.Button AgreeButton;
		private System.Windows.Forms.Button DisagreeButton;
		/// <summary>
		/// Starts at 1, so the form reports disagreement unless Agree is pressed.
		/// </summary>
		private int m_nResult = 1;

		public frmterms()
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
			this.AgreeButton = new System.Windows.Forms.Button();
			this.DisagreeButton = new System.Windows.Forms.Button();
			// 
			// TextLabel
			// 
			this.TextLabel.Location = new System.Drawing.Point(8, 8);
			this.TextLabel.Size = new System.Drawing.Size(224, 220);
			// 
			// AgreeButton
			// 
			this.AgreeButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.AgreeButton.Location = new System.Drawing.Point(8, 236);
			this.AgreeButton.Size = new System.Drawing.Size(72, 24);
			this.AgreeButton.Text = "Agree";
			this.AgreeButton.Click += new System.EventHandler(this.AgreeButton_Click);
			// 
			// DisagreeButton
			// 
			this.DisagreeButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.DisagreeButton.Location = new System.Drawing.Point(160, 236);
			this.DisagreeButton.Size = new System.Drawing.Size(72, 24);
			this.DisagreeButton.Text = "Disagree";
			this.DisagreeButton.Click += new System.EventHandler(this.DisagreeButton_Click);
			// 
			// frmterms
			// 
			this.BackColor = System.Drawing.Color.LightSlateGray;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.DisagreeButton);
			this.Controls.Add(this.AgreeButton);
			this.Controls.Add(this.TextLabel);
			this.Text = "Terms";
		}
		#endregion

		/// <summary>
		/// The text has to be set before MyShowDialog for it to appear.
		/// </summary>
		public void setText(string strText)
		{
			this.TextLabel.Text = strText;
		}

		public int MyShowDialog()
		{
			// Blocks until the form closes; the registration sets agreement only when this returns
			// 0.
			this.ShowDialog();
			return m_nResult;
		}

		private void AgreeButton_Click(object sender, System.EventArgs e)
		{
			m_nResult = 0;
			this.Close();
		}

		private void DisagreeButton_Click(object sender, System.EventArgs e)
		{
			m_nResult = 1;
			this.Close();
		}
	}
}
