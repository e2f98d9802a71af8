/*
 * Search screen where the user types text, picks a field and optionally exact matching; Find then
 * counts matching assets. Empty text offers the full asset list. No match offers to create an
 * asset prefilled with the field and text. One match opens that asset, and more matches open a
 * list filtered by the same search. Tapping the text box opens an on-screen keyboard, and each
 * route hides this form instead of closing it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;



namespace AssetTrack
{
	public class FindForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button FindButton;
		private System.Windows.Forms.Button BackButton;
		private System.Windows.Forms.TextBox SearchText;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox InCombo;
		private System.Windows.Forms.Button CreateButton;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.CheckBox ExactCheck;

		public FindForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.ControlBox = false;

			// On a square screen the buttons move up from y 236 to y 158 so they fit a display as
			// tall as it is wide.
			if (Global.SquareScreen)
			{
				FindButton.Location = new Point(8, 158);
				CreateButton.Location = new Point(82, 158);
				BackButton.Location = new Point(156, 158);
			}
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
			this.FindButton = new System.Windows.Forms.Button();
			this.BackButton = new System.Windows.Forms.Button();
			this.SearchText = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.InCombo = new System.Windows.Forms.ComboBox();
			this.CreateButton = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.ExactCheck = new System.Windows.Forms.CheckBox();

			// 
			// FindButton
			// 
			this.FindButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.FindButton.Location = new System.Drawing.Point(8, 236);
			this.FindButton.Size = new System.Drawing.Size(68, 24);
			this.FindButton.Text = "Find";
			this.FindButton.Click += new System.EventHandler(this.FindButton_Click);
			// 
			// BackButton
			// 
			this.BackButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.BackButton.Location = new System.Drawing.Point(156, 236);
			this.BackButton.Size = new System.Drawing.Size(68, 24);
			this.BackButton.Text = "Back";
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			// 
			// SearchText
			// 
			this.SearchText.Location = new System.Drawing.Point(80, 16);
			this.SearchText.Size = new System.Drawing.Size(142, 22);
			this.SearchText.Text = "";
			this.SearchText.GotFocus += new System.EventHandler(this.SearchText_GotFocus);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Size = new System.Drawing.Size(72, 20);
			this.label1.Text = "Search for:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Size = new System.Drawing.Size(48, 20);
			this.label2.Text = "In field:";
			// 
			// InCombo
			// 
			this.InCombo.Location = new System.Drawing.Point(80, 48);
			this.InCombo.Size = new System.Drawing.Size(142, 22);
			// 
			// CreateButton
			// 
			this.CreateButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.CreateButton.Location = new System.Drawing.Point(82, 236);
			this.CreateButton.Size = new System.Drawing.Size(68, 24);
			this.CreateButton.Text = "Create";
			this.CreateButton.Click += new System.EventHandler(this.CreateButton_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem3);
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem3
			// 
			this.menuItem3.MenuItems.Add(this.menuItem4);
			this.menuItem3.MenuItems.Add(this.menuItem5);
			this.menuItem3.MenuItems.Add(this.menuItem6);
			this.menuItem3.Text = "File";
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "About...";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "-";
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "Exit";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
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
			// ExactCheck
			//
			this.ExactCheck.Location = new System.Drawing.Point(80, 80);
			this.ExactCheck.Size = new System.Drawing.Size(120, 20);
			this.ExactCheck.Text = "Exact match only";
			// 
			// FindForm
			// 
			this.BackColor = Color.LightSlateGray;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.ExactCheck);
			this.Controls.Add(this.CreateButton);
			this.Controls.Add(this.InCombo);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.SearchText);
			this.Controls.Add(this.BackButton);
			this.Controls.Add(this.FindButton);
			this.Menu = this.mainMenu1;
			this.Text = "Find";
			this.Load += new System.EventHandler(this.FindForm_Load);

		}
		#endregion

		private void SearchText_GotFocus(object sender, System.EventArgs e)
		{
			// BeginInvoke queues the keyboard to run after the focus event has finished, rather
			// than inside it.
			this.BeginInvoke(new MethodInvoker(SearchTextKeyboard));
		}

		/// <summary>
		/// The keyboard opens once the tap that focused the field is done: the tap keeps the mouse
		/// until then, and a field left with the focus would open its keyboard again by itself.
		/// </summary>
		private void SearchTextKeyboard()
		{
			SearchText.Capture = false;
			this.InCombo.Focus();

			// The wait cursor covers only the building of the dialog and is reset before the
			// dialog is shown.
			Cursor.Current = Cursors.WaitCursor;

			PelnoTor.KeyboardDialog myKeyboard = new PelnoTor.KeyboardDialog(PelnoTor.KeyboardDialog.Mode.AlphaNumeric, this.ClientSize);
			myKeyboard.Menu = null;
			myKeyboard.Text = "Search for:";
			myKeyboard.EnteredText = SearchText.Text;
			myKeyboard.Selected = true;
			myKeyboard.ControlBox = false;
			myKeyboard.BackColor = Color.LightSlateGray;
			myKeyboard.ButtonOne = "OK";
			myKeyboard.ButtonTwo = "Cancel";
			myKeyboard.ButtonThree = "";
			myKeyboard.DefaultButton = PelnoTor.KeyboardDialog.ButtonID.ButtonOneID;

			Cursor.Current = Cursors.Default;

			myKeyboard.ShowDialog();

			// Only the OK button copies the entered text back; Cancel leaves the box unchanged.
			if ( myKeyboard.LastButton == PelnoTor.KeyboardDialog.ButtonID.ButtonOneID )
			{
				SearchText.Text = myKeyboard.EnteredText;
			}
			myKeyboard.Dispose();
		}

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		private void FindForm_Load(object sender, System.EventArgs e)
		{
			// A position in this list is cast straight to Values.Type by FindButton_Click and
			// CreateButton_Click, so the list must stay in enum order.
			InCombo.DataSource = Values.Types;
			InCombo.SelectedIndex = 0;
		}

		private void FindButton_Click(object sender, System.EventArgs e)
		{
			FindData myFind = new FindData(SearchText.Text, (Values.Type)InCombo.SelectedIndex);
			myFind.Exact = ExactCheck.Checked;

			if (myFind.Text.Length == 0)
			{
				if (MessageBox.Show("You have supplied no text to search for.  Would you like to view all assets?", "Find Assets", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					this.Hide();
					ViewForm myView = new ViewForm();
					myView.Show();
				}
			}
			else
			{
				// The count comes first; with exactly one match, GetGuid runs a second query to
				// fetch that asset's id.
				int nCount = myFind.GetCount();

				// A count of zero, or any negative value, leads to the offer to create an asset.
				if (nCount <= 0)
				{
					string strMsg = "No assets were found with \"";
					strMsg += myFind.Text;
					strMsg += "\" in ";
					strMsg += myFind.TypeDisplay;
					strMsg += ".  Would you like to create a new asset?";

					if (MessageBox.Show(strMsg, "Find Assets", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						this.Hide();
						AssetForm myForm = new AssetForm((Values.Type)InCombo.SelectedIndex, SearchText.Text);
						myForm.Show();
					}
				}
				else if (nCount == 1)
				{
					this.Hide();
					AssetForm myForm = new AssetForm(myFind.GetGuid());
					myForm.SetBackToMain();
					myForm.Show();
				}
				else
				{
					this.Hide();
					ViewForm myView = new ViewForm(myFind);
					myView.Show();
				}
			}
		}

		private void CreateButton_Click(object sender, System.EventArgs e)
		{
			this.Hide();
			// Create skips the search and prefills the new asset with the current field and text,
			// even when the text is empty.
			AssetForm myForm = new AssetForm((Values.Type)InCombo.SelectedIndex, SearchText.Text);
			myForm.Show();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			ShowForm mine = new ShowForm();
			mine.ShowDialog();
			mine.Dispose();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			AboutForm mine = new AboutForm();
			mine.ShowDialog();
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}
	}
}
