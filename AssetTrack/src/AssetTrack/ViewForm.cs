/*
 * The list of assets: all of them, or those a FindData finds, in the display format and sort order
 * of the preferences. Open hides the list and opens the selected asset, whose form shows a new list
 * when it is done; Back hides the list.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace AssetTrack
{
	/// <summary>
	/// Summary description for ViewForm.
	/// </summary>
	public class ViewForm : System.Windows.Forms.Form
	{
		private AssetTrack.DataGridNoResize AssetGrid;
		private System.Windows.Forms.Button OpenButton;
		private System.Windows.Forms.Button BackButton;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;

		/// <summary>
		/// Null shows every asset; otherwise its query string narrows the list, and the same object
		/// is passed on to each AssetForm opened from here.
		/// </summary>
		private FindData m_FindData = null;
		/// <summary>
		/// Stays null until FillList gets a result table; OpenButton_Click checks it before reading
		/// a row.
		/// </summary>
		private DataTable m_Table = null;

		public ViewForm() : this(null)
		{
		}

		public ViewForm(FindData findData)
		{
			InitializeComponent();
			this.ControlBox = false;

			m_FindData = findData;
			FillList();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AssetGrid = new AssetTrack.DataGridNoResize(false);
			this.OpenButton = new System.Windows.Forms.Button();
			this.BackButton = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			// 
			// AssetGrid
			// 
			this.AssetGrid.Location = new System.Drawing.Point(0, 0);
			this.AssetGrid.Size = new System.Drawing.Size(240, 228);
			this.AssetGrid.AllowSorting = false;
			this.AssetGrid.CaptionVisible = false;
			this.AssetGrid.ReadOnly = true;
			// 
			// OpenButton
			// 
			this.OpenButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.OpenButton.Location = new System.Drawing.Point(8, 236);
			this.OpenButton.Size = new System.Drawing.Size(68, 24);
			this.OpenButton.Text = "Open";
			this.OpenButton.Click += new System.EventHandler(this.OpenButton_Click);
			// 
			// BackButton
			// 
			this.BackButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.BackButton.Location = new System.Drawing.Point(156, 236);
			this.BackButton.Size = new System.Drawing.Size(68, 24);
			this.BackButton.Text = "Back";
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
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
			// ViewForm
			// 
			this.BackColor = System.Drawing.Color.LightSlateGray;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.BackButton);
			this.Controls.Add(this.OpenButton);
			this.Controls.Add(this.AssetGrid);
			this.Menu = this.mainMenu1;
			this.Text = "Assets";
		}
		#endregion

		/// <summary>
		/// FillList reads the assets into the list, with the columns of the display format.
		/// </summary>
		private void FillList()
		{
			// The join keeps only assets whose colCat matches a category row, so assets without
			// one do not appear even when the list is unfiltered.
			string strSql = "SELECT a.colId, a.colLoc, a.colDept, a.colDesc FROM tblAssets AS a, tblCategories AS c";
			strSql += " WHERE a.colCat = c.colGuid";
			if (m_FindData != null)
			{
				strSql += " AND " + m_FindData.FindQueryString;
				// Parameters are added before GetDataSet runs the query, so the placeholders in
				// FindQueryString have values.
				m_FindData.AddParameters();
			}
			// No space is added here, so SortQueryString has to carry its own leading separator.
			strSql += Global.Values.SortQueryString;

			DataSet ds = Global.DataAccess.GetDataSet(strSql);
			// An empty DataSet leaves the grid and m_Table as they were.
			if (ds.Tables.Count == 0)
				return;
			m_Table = ds.Tables[0];
			// A computed column; for example, colLoc "B2" and colDept "IT" give "B2/IT".
			m_Table.Columns.Add("colLocDept", typeof(string), "colLoc + '/' + colDept");

			DataGridTableStyle style = new DataGridTableStyle();
			style.MappingName = m_Table.TableName;
			style.RowHeadersVisible = false;
			// The two-column layouts split the 220 pixels as 110 and 110; any other setting shows
			// only the description at full width.
			switch (Global.Values.Show)
			{
				case Values.DisplayType.DisplayLocDeptDesc:
					AddColumn(style, "colLocDept", "Loc/Dept", 110);
					AddColumn(style, "colDesc", "Desc", 110);
					break;
				case Values.DisplayType.DisplayDescLocDept:
					AddColumn(style, "colDesc", "Desc", 110);
					AddColumn(style, "colLocDept", "Loc/Dept", 110);
					break;
				default:
					AddColumn(style, "colDesc", "Desc", 220);
					break;
			}
			// Clearing first keeps a refill after Preferences from stacking a second style under
			// the same table name.
			this.AssetGrid.TableStyles.Clear();
			this.AssetGrid.TableStyles.Add(style);
			this.AssetGrid.DataSource = m_Table;
		}

		private void AddColumn(DataGridTableStyle style, string strColumn, string strHeader, int nWidth)
		{
			DataGridTextBoxColumn column = new DataGridTextBoxColumn();
			column.MappingName = strColumn;
			column.HeaderText = strHeader;
			column.Width = nWidth;
			style.GridColumnStyles.Add(column);
		}

		private void OpenButton_Click(object sender, System.EventArgs e)
		{
			// CurrentRowIndex is -1 when no row is current, and the bounds check also covers an
			// empty table.
			int nRow = this.AssetGrid.CurrentRowIndex;
			if (m_Table == null || nRow < 0 || nRow >= m_Table.Rows.Count)
				return;

			this.Hide();
			// colId is cast to Guid, so the query has to return it as one; the list is only
			// hidden, not closed.
			AssetForm myForm = new AssetForm((Guid)m_Table.Rows[nRow]["colId"], m_FindData);
			myForm.Show();
		}

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			ShowForm mine = new ShowForm();
			// Only OK re-runs the query, so a new sort order or display format shows at once.
			if (mine.ShowDialog() == DialogResult.OK)
				FillList();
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
