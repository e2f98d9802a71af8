/*
 * The unlock code entry of the registration, showing the RegId the code is bought for.
 * MyShowDialog returns the code typed, as a number (0 when it is not one), or -1 on Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvneNor
{
	/// <summary>
	/// Summary description for frmsub.
	/// </summary>
	public class frmsub : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label RegIdLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox CodeText;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button CancelButton;
		/// <summary>
		/// -1 is both the starting value and the Cancel result, and callers read it as no code
		/// entered.
		/// </summary>
		private int m_nResult = -1;

		public frmsub()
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
			this.RegIdLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.CodeText = new System.Windows.Forms.TextBox();
			this.OKButton = new System.Windows.Forms.Button();
			this.CancelButton = new System.Windows.Forms.Button();
			// 
			// RegIdLabel
			// 
			this.RegIdLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.RegIdLabel.Location = new System.Drawing.Point(8, 8);
			this.RegIdLabel.Size = new System.Drawing.Size(224, 48);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 64);
			this.label1.Size = new System.Drawing.Size(88, 20);
			this.label1.Text = "Unlock code:";
			// 
			// CodeText
			// 
			this.CodeText.Location = new System.Drawing.Point(96, 64);
			this.CodeText.Size = new System.Drawing.Size(136, 22);
			this.CodeText.Text = "";
			// 
			// OKButton
			// 
			this.OKButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.OKButton.Location = new System.Drawing.Point(8, 236);
			this.OKButton.Size = new System.Drawing.Size(72, 24);
			this.OKButton.Text = "OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// CancelButton
			// 
			this.CancelButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.CancelButton.Location = new System.Drawing.Point(160, 236);
			this.CancelButton.Size = new System.Drawing.Size(72, 24);
			this.CancelButton.Text = "Cancel";
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// frmsub
			// 
			this.BackColor = System.Drawing.Color.LightSlateGray;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.CodeText);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.RegIdLabel);
			this.Text = "Unlock Code";
		}
		#endregion

		public void setRegID(string strRegId)
		{
			this.RegIdLabel.Text = "RegId: " + strRegId;
		}

		public int MyShowDialog()
		{
			this.ShowDialog();
			return m_nResult;
		}

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			// NumberStyles.None accepts only digits: " 1234 " trims to 1234, while "+12", "1,234",
			// "-5" or anything above int.MaxValue fails and becomes 0, which the caller then
			// checks like any other code.
			if (!int.TryParse(this.CodeText.Text.Trim(), System.Globalization.NumberStyles.None, null, out m_nResult))
				m_nResult = 0;
			this.Close();
		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			// Cancel resets -1 explicitly, so no earlier OK value is returned.
			m_nResult = -1;
			this.Close();
		}
	}
}
