/*
 * A Windows Forms screen that creates, edits or deletes one asset record. Each field is a text box
 * placed over a combo box at the same spot: picking a combo item copies its text into the text
 * box, and focusing the text box opens a keyboard dialog for typing. The constructor chosen
 * decides between new and edit mode, Load fills the combos from the Global lists and the fields
 * from the record, and Save inserts or updates. After an edit, save, cancel and delete reopen a
 * ViewForm with the same find data unless SetBackToMain was called. The m_bLoading flag keeps
 * combo events from overwriting text while values are being set.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace AssetTrack
{
	/// <summary>
	/// Summary description for AssetForm.
	/// </summary>
	public class AssetForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button SaveButton;
		private System.Windows.Forms.TextBox YearText;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox SerialText;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox TagIdText;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox ManufText;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox LocText;
		private System.Windows.Forms.TextBox CatText;
		private System.Windows.Forms.ComboBox CatCombo;
		private System.Windows.Forms.TextBox DeptText;
		private System.Windows.Forms.TextBox DescText;
		private System.Windows.Forms.ComboBox ManufCombo;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox ModelText;
		private System.Windows.Forms.ComboBox YearCombo;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox DescCombo;
		private System.Windows.Forms.ComboBox LocCombo;
		private System.Windows.Forms.ComboBox DeptCombo;
		private System.Windows.Forms.ComboBox ModelCombo;
		private System.Windows.Forms.ComboBox SerialCombo;
		private System.Windows.Forms.ComboBox TagIdCombo;
		private System.Windows.Forms.CheckBox FoundCheckBox;
		private System.Windows.Forms.Button NoteButton;
		private System.Windows.Forms.Button CancelButton;
		/// <summary>
		/// Note text kept outside any control. Load sets it, NoteForm edits it, and it is stored
		/// with the record only when Save is pressed.
		/// </summary>
		private string m_strNote;
		private System.Windows.Forms.Button DeleteButton;
		/// <summary>
		/// Field and value to prefill on a new asset. Load uses them only when the value is
		/// non-empty.
		/// </summary>
		private Values.Type m_nStartingType;
		private string m_strStartingValue;
		private MainMenu mainMenu1;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private MenuItem menuItem3;
		private MenuItem menuItem4;
		private MenuItem menuItem5;
		private MenuItem menuItem6;

		/// <summary>
		/// True while Load fills the combos and while a combo handler writes its text box. Setting
		/// a DataSource or SelectedIndex then does not copy combo text over the fields.
		/// </summary>
		private bool m_bLoading = true;

		/// <summary>
		/// Set by the constructor. It picks insert or update in Save, shows or hides Delete, and
		/// decides whether Cancel reopens the view.
		/// </summary>
		private bool m_bNew = true;
		private Guid m_AssetId = Guid.Empty;
		/// <summary>
		/// Built only by the Guid constructors, so it stays null for a new asset.
		/// </summary>
		private AssetRecord m_Record = null;
		/// <summary>
		/// Handed back to the ViewForm that is reopened after an edit or delete.
		/// </summary>
		private FindData m_FindData = null;
		/// <summary>
		/// When true, save, cancel and delete only hide this form and open no ViewForm.
		/// </summary>
		private bool m_bBackToMain = false;

		/// <summary>
		/// Blank new asset; Load later selects "Unfiled" as the category if that entry exists.
		/// </summary>
		public AssetForm()
		{
			InitializeComponent();

			m_bNew = true;
			m_AssetId = Guid.Empty;
			m_Record = null;
			m_FindData = null;
			m_strStartingValue = "";
			m_nStartingType = Values.Type.Desc;
			m_bLoading = true;
			m_bBackToMain = false;

			this.Text = "New Asset";
			// Without a control box, the form is left only through its buttons or the menu.
			this.ControlBox = false;
		}

		/// <summary>
		/// New asset with one field prefilled. For example, (Values.Type.Loc, "B2") puts "B2" into
		/// LocText when the form loads.
		/// </summary>
		public AssetForm( Values.Type nType, string strValue )
		{
			InitializeComponent();

			m_bNew = true;
			m_AssetId = Guid.Empty;
			m_Record = null;
			m_FindData = null;
			m_strStartingValue = strValue;
			m_nStartingType = nType;
			m_bLoading = true;
			m_bBackToMain = false;

			this.Text = "New Asset";
			this.ControlBox = false;
		}

		/// <summary>
		/// Edit mode; the record's values are copied into the fields in Load, not here.
		/// </summary>
		public AssetForm( Guid AssetId )
		{
			InitializeComponent();

			m_bNew = false;
			m_AssetId = AssetId;
			m_Record = new AssetRecord( m_AssetId );
			m_FindData = null;
			m_strStartingValue = "";
			m_nStartingType = Values.Type.Desc;
			m_bLoading = true;
			m_bBackToMain = false;

			this.Text = "Edit Asset";
			this.ControlBox = false;
		}

		/// <summary>
		/// Edit mode that also keeps the find data, so the ViewForm shown afterward gets it back.
		/// </summary>
		public AssetForm( Guid AssetId, FindData findData )
		{
			InitializeComponent();

			m_bNew = false;
			m_AssetId = AssetId;
			m_Record = new AssetRecord( m_AssetId );
			m_FindData = findData;
			m_strStartingValue = "";
			m_nStartingType = Values.Type.Desc;
			m_bLoading = true;
			m_bBackToMain = false;

			this.Text = "Edit Asset";
			this.ControlBox = false;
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
			this.SaveButton = new System.Windows.Forms.Button();
			this.CancelButton = new System.Windows.Forms.Button();
			this.YearText = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.SerialText = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.TagIdText = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.ManufText = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.LocText = new System.Windows.Forms.TextBox();
			this.CatText = new System.Windows.Forms.TextBox();
			this.CatCombo = new System.Windows.Forms.ComboBox();
			this.DeptText = new System.Windows.Forms.TextBox();
			this.DescText = new System.Windows.Forms.TextBox();
			this.ManufCombo = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.ModelText = new System.Windows.Forms.TextBox();
			this.YearCombo = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.DescCombo = new System.Windows.Forms.ComboBox();
			this.LocCombo = new System.Windows.Forms.ComboBox();
			this.DeptCombo = new System.Windows.Forms.ComboBox();
			this.ModelCombo = new System.Windows.Forms.ComboBox();
			this.SerialCombo = new System.Windows.Forms.ComboBox();
			this.TagIdCombo = new System.Windows.Forms.ComboBox();
			this.FoundCheckBox = new System.Windows.Forms.CheckBox();
			this.NoteButton = new System.Windows.Forms.Button();
			this.DeleteButton = new System.Windows.Forms.Button();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// SaveButton
			// 
			this.SaveButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.SaveButton.Location = new System.Drawing.Point(3, 240);
			this.SaveButton.Size = new System.Drawing.Size(54, 24);
			this.SaveButton.Text = "Create";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// CancelButton
			// 
			this.CancelButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.CancelButton.Location = new System.Drawing.Point(170, 240);
			this.CancelButton.Size = new System.Drawing.Size(54, 24);
			this.CancelButton.Text = "Cancel";
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// YearText
			// 
			this.YearText.Location = new System.Drawing.Point(72, 144);
			this.YearText.Size = new System.Drawing.Size(134, 22);
			this.YearText.Text = "";
			this.YearText.GotFocus += new System.EventHandler(this.YearText_GotFocus);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 168);
			this.label7.Size = new System.Drawing.Size(64, 16);
			this.label7.Text = "Serial#:";
			// 
			// SerialText
			// 
			this.SerialText.Location = new System.Drawing.Point(72, 168);
			this.SerialText.Size = new System.Drawing.Size(134, 22);
			this.SerialText.Text = "";
			this.SerialText.GotFocus += new System.EventHandler(this.SerialText_GotFocus);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 192);
			this.label6.Size = new System.Drawing.Size(64, 16);
			this.label6.Text = "TagID:";
			// 
			// TagIdText
			// 
			this.TagIdText.Location = new System.Drawing.Point(72, 192);
			this.TagIdText.Size = new System.Drawing.Size(134, 22);
			this.TagIdText.Text = "";
			this.TagIdText.GotFocus += new System.EventHandler(this.TagIdText_GotFocus);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 72);
			this.label4.Size = new System.Drawing.Size(64, 16);
			this.label4.Text = "Dept:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 0);
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Text = "Category:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 24);
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.Text = "Desc:";
			// 
			// ManufText
			// 
			this.ManufText.Location = new System.Drawing.Point(72, 96);
			this.ManufText.Size = new System.Drawing.Size(134, 22);
			this.ManufText.Text = "";
			this.ManufText.GotFocus += new System.EventHandler(this.ManufText_GotFocus);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 48);
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.Text = "Loc:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 96);
			this.label5.Size = new System.Drawing.Size(64, 16);
			this.label5.Text = "Manuf:";
			// 
			// LocText
			// 
			this.LocText.Location = new System.Drawing.Point(72, 48);
			this.LocText.Size = new System.Drawing.Size(134, 22);
			this.LocText.Text = "";
			this.LocText.GotFocus += new System.EventHandler(this.LocText_GotFocus);
			// 
			// CatText
			// 
			this.CatText.Location = new System.Drawing.Point(72, 0);
			this.CatText.Size = new System.Drawing.Size(134, 22);
			this.CatText.Text = "";
			this.CatText.GotFocus += new System.EventHandler(this.CatText_GotFocus);
			// 
			// CatCombo
			// 
			this.CatCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.CatCombo.Location = new System.Drawing.Point(72, 0);
			this.CatCombo.Size = new System.Drawing.Size(150, 26);
			this.CatCombo.SelectedIndexChanged += new System.EventHandler(this.CatCombo_SelectedIndexChanged);
			// 
			// DeptText
			// 
			this.DeptText.Location = new System.Drawing.Point(72, 72);
			this.DeptText.Size = new System.Drawing.Size(134, 22);
			this.DeptText.Text = "";
			this.DeptText.GotFocus += new System.EventHandler(this.DeptText_GotFocus);
			// 
			// DescText
			// 
			this.DescText.Location = new System.Drawing.Point(72, 24);
			this.DescText.Size = new System.Drawing.Size(134, 22);
			this.DescText.Text = "";
			this.DescText.GotFocus += new System.EventHandler(this.DescText_GotFocus);
			// 
			// ManufCombo
			// 
			this.ManufCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.ManufCombo.Location = new System.Drawing.Point(72, 96);
			this.ManufCombo.Size = new System.Drawing.Size(150, 26);
			this.ManufCombo.SelectedIndexChanged += new System.EventHandler(this.ManufCombo_SelectedIndexChanged);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 120);
			this.label9.Size = new System.Drawing.Size(64, 16);
			this.label9.Text = "Model:";
			// 
			// ModelText
			// 
			this.ModelText.Location = new System.Drawing.Point(72, 120);
			this.ModelText.Size = new System.Drawing.Size(134, 22);
			this.ModelText.Text = "";
			this.ModelText.GotFocus += new System.EventHandler(this.ModelText_GotFocus);
			// 
			// YearCombo
			// 
			this.YearCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.YearCombo.Location = new System.Drawing.Point(72, 144);
			this.YearCombo.Size = new System.Drawing.Size(150, 26);
			this.YearCombo.SelectedIndexChanged += new System.EventHandler(this.YearCombo_SelectedIndexChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 144);
			this.label8.Size = new System.Drawing.Size(64, 16);
			this.label8.Text = "Year:";
			// 
			// DescCombo
			// 
			this.DescCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.DescCombo.Location = new System.Drawing.Point(72, 24);
			this.DescCombo.Size = new System.Drawing.Size(150, 26);
			this.DescCombo.SelectedIndexChanged += new System.EventHandler(this.DescCombo_SelectedIndexChanged);
			// 
			// LocCombo
			// 
			this.LocCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.LocCombo.Location = new System.Drawing.Point(72, 48);
			this.LocCombo.Size = new System.Drawing.Size(150, 26);
			this.LocCombo.SelectedIndexChanged += new System.EventHandler(this.LocCombo_SelectedIndexChanged);
			// 
			// DeptCombo
			// 
			this.DeptCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.DeptCombo.Location = new System.Drawing.Point(72, 72);
			this.DeptCombo.Size = new System.Drawing.Size(150, 26);
			this.DeptCombo.SelectedIndexChanged += new System.EventHandler(this.DeptCombo_SelectedIndexChanged);
			// 
			// ModelCombo
			// 
			this.ModelCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.ModelCombo.Location = new System.Drawing.Point(72, 120);
			this.ModelCombo.Size = new System.Drawing.Size(150, 26);
			this.ModelCombo.SelectedIndexChanged += new System.EventHandler(this.ModelCombo_SelectedIndexChanged);
			// 
			// SerialCombo
			// 
			this.SerialCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.SerialCombo.Location = new System.Drawing.Point(72, 168);
			this.SerialCombo.Size = new System.Drawing.Size(150, 26);
			this.SerialCombo.SelectedIndexChanged += new System.EventHandler(this.SerialCombo_SelectedIndexChanged);
			// 
			// TagIdCombo
			// 
			this.TagIdCombo.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
			this.TagIdCombo.Location = new System.Drawing.Point(72, 192);
			this.TagIdCombo.Size = new System.Drawing.Size(150, 26);
			this.TagIdCombo.SelectedIndexChanged += new System.EventHandler(this.TagIdCombo_SelectedIndexChanged);
			// 
			// FoundCheckBox
			// 
			this.FoundCheckBox.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.FoundCheckBox.Location = new System.Drawing.Point(158, 216);
			this.FoundCheckBox.Size = new System.Drawing.Size(59, 20);
			this.FoundCheckBox.Text = "Found";
			// 
			// NoteButton
			// 
			this.NoteButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.NoteButton.Location = new System.Drawing.Point(59, 240);
			this.NoteButton.Size = new System.Drawing.Size(53, 24);
			this.NoteButton.Text = "Note";
			this.NoteButton.Click += new System.EventHandler(this.NoteButton_Click);
			// 
			// DeleteButton
			// 
			this.DeleteButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.DeleteButton.Location = new System.Drawing.Point(114, 240);
			this.DeleteButton.Size = new System.Drawing.Size(54, 24);
			this.DeleteButton.Text = "Delete";
			this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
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
			// AssetForm
			// 
			this.BackColor = System.Drawing.Color.LightSlateGray;
			this.ClientSize = new System.Drawing.Size(240, 280);
			this.Controls.Add(this.DeleteButton);
			this.Controls.Add(this.NoteButton);
			this.Controls.Add(this.FoundCheckBox);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.SaveButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.ManufText);
			this.Controls.Add(this.ManufCombo);
			this.Controls.Add(this.DescText);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.DescCombo);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.SerialText);
			this.Controls.Add(this.CatText);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.LocText);
			this.Controls.Add(this.DeptText);
			this.Controls.Add(this.DeptCombo);
			this.Controls.Add(this.ModelText);
			this.Controls.Add(this.TagIdText);
			this.Controls.Add(this.CatCombo);
			this.Controls.Add(this.YearText);
			this.Controls.Add(this.LocCombo);
			this.Controls.Add(this.SerialCombo);
			this.Controls.Add(this.ModelCombo);
			this.Controls.Add(this.TagIdCombo);
			this.Controls.Add(this.YearCombo);
			this.Menu = this.mainMenu1;
			this.Text = "Asset";
			this.Load += new System.EventHandler(this.AssetForm_Load);

		}
		#endregion

		private void AssetForm_Load(object sender, System.EventArgs e)
		{
			m_bLoading = true;

			ArrayList arr = Global.Categories.DisplayList;
			this.CatCombo.DataSource = arr;

			if ( m_bNew ) {
				// BinarySearch with a null comparer uses the default comparer and needs the list
				// sorted. A negative index means "Unfiled" is absent and the combo keeps its
				// default selection.
				int nIndex = arr.BinarySearch( 0, arr.Count, "Unfiled", null );
				if ( nIndex >= 0 ) {
					this.CatCombo.SelectedIndex = nIndex;
				}
				// The guard blocks the combo handler during loading, so the category text is
				// copied by hand here.
				this.CatText.Text = this.CatCombo.Text;
			}

			this.DescCombo.DataSource = Global.Values.GetDisplayList( Values.Type.Desc );
			this.LocCombo.DataSource = Global.Values.GetDisplayList( Values.Type.Loc );
			this.DeptCombo.DataSource = Global.Values.GetDisplayList( Values.Type.Dept );
			this.ManufCombo.DataSource = Global.Values.GetDisplayList( Values.Type.Manuf );
			this.ModelCombo.DataSource = Global.Values.GetDisplayList( Values.Type.Model );
			this.YearCombo.DataSource = Global.Values.GetDisplayList( Values.Type.Year );
			this.SerialCombo.DataSource = Global.Values.GetDisplayList( Values.Type.Serial );
			this.TagIdCombo.DataSource = Global.Values.GetDisplayList( Values.Type.TagId );

			m_strNote = "";
			// In edit mode the text boxes take the record's values; the combo selections are not
			// matched to them.
			if ( !m_bNew ) {
				this.CatText.Text = m_Record.Category;
				this.DescText.Text = m_Record.Description;
				this.LocText.Text = m_Record.Location;
				this.DeptText.Text = m_Record.Department;
				this.ManufText.Text = m_Record.Manufacturer;
				this.ModelText.Text = m_Record.Model;
				this.YearText.Text = m_Record.Year;
				this.SerialText.Text = m_Record.Serial;
				this.TagIdText.Text = m_Record.TagId;
				m_strNote = m_Record.Note;
				this.FoundCheckBox.Checked = m_Record.Found;
				this.SaveButton.Text = "Update";

				DeleteButton.Show();
			}
			else {
				DeleteButton.Hide();

				// A starting type outside the eight handled cases clears the starting value and
				// fills nothing.
				if ( m_strStartingValue.Length > 0 ) {
					switch ( m_nStartingType )
					{
						case Values.Type.Desc:
							this.DescText.Text = m_strStartingValue;
							break;
						case Values.Type.Loc:
							this.LocText.Text = m_strStartingValue;
							break;
						case Values.Type.Dept:
							this.DeptText.Text = m_strStartingValue;
							break;
						case Values.Type.Manuf:
							this.ManufText.Text = m_strStartingValue;
							break;
						case Values.Type.Model:
							this.ModelText.Text = m_strStartingValue;
							break;
						case Values.Type.Year:
							this.YearText.Text = m_strStartingValue;
							break;
						case Values.Type.Serial:
							this.SerialText.Text = m_strStartingValue;
							break;
						case Values.Type.TagId:
							this.TagIdText.Text = m_strStartingValue;
							break;
						default:
							m_strStartingValue = "";
							break;
					}
				}
			}

			// From here on, picking a combo item copies its text into the matching field.
			m_bLoading = false;
		}

		/// <summary>
		/// Must be called before Save, Cancel or Delete runs to stop them from opening a ViewForm.
		/// </summary>
		public void SetBackToMain()
		{
			m_bBackToMain = true;
		}

		/// <summary>
		/// Builds or updates the record from the text boxes, m_strNote and the Found box. The form
		/// hides only on success; on failure it shows an alert and stays open with the entries
		/// intact.
		/// </summary>
		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			// Create new asset
			if ( m_bNew ) {
				AssetRecord newRecord = new AssetRecord( this.CatText.Text,
					this.DescText.Text,
					this.LocText.Text,
					this.DeptText.Text,
					this.ManufText.Text,
					this.ModelText.Text,
					this.YearText.Text,
					this.SerialText.Text,
					this.TagIdText.Text,
					m_strNote,
					this.FoundCheckBox.Checked );
				if ( newRecord.InsertRecord() ) {
					Hide();
				}
				else {
					Global.Alert( "The asset could not be inserted into the database.", "Create Asset" );
				}
			}
			// Update existing asset
			else {
				m_Record.Category = this.CatText.Text;
				m_Record.Description = this.DescText.Text;
				m_Record.Location = this.LocText.Text;
				m_Record.Department = this.DeptText.Text;
				m_Record.Manufacturer = this.ManufText.Text;
				m_Record.Model = this.ModelText.Text;
				m_Record.Year = this.YearText.Text;
				m_Record.Serial = this.SerialText.Text;
				m_Record.TagId = this.TagIdText.Text;
				m_Record.Note = m_strNote;
				m_Record.Found = this.FoundCheckBox.Checked;

				if ( m_Record.UpdateRecord() ) {
					Hide();
					// A fresh ViewForm is created with the same find data rather than reusing an
					// earlier one.
					if ( !m_bBackToMain ) {
						ViewForm view = new ViewForm( m_FindData );
						view.Show();
					}
				}
				else {
					Global.Alert( "The asset could not be updated in the database.", "Update Asset" );
				}
			}
		}

		/// <summary>
		/// A new asset just hides. An edit hides and reopens the view, unless SetBackToMain was
		/// called.
		/// </summary>
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			Hide();
			if ( !m_bNew && !m_bBackToMain ) {
				ViewForm view = new ViewForm( m_FindData );
				view.Show();
			}
		}

		/// <summary>
		/// Raising m_bLoading around the write blocks re-entry through any handler while the text
		/// changes. The same pattern is used by the eight handlers below.
		/// </summary>
		private void CatCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_bLoading ) {
				m_bLoading = true;
				this.CatText.Text = this.CatCombo.Text;
				m_bLoading = false;
			}
		}

		private void DescCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_bLoading ) {
				m_bLoading = true;
				this.DescText.Text = this.DescCombo.Text;
				m_bLoading = false;
			}
		}

		private void LocCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_bLoading ) {
				m_bLoading = true;
				this.LocText.Text = this.LocCombo.Text;
				m_bLoading = false;
			}
		}

		private void DeptCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_bLoading ) {
				m_bLoading = true;
				this.DeptText.Text = this.DeptCombo.Text;
				m_bLoading = false;
			}
		}

		private void ManufCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_bLoading ) {
				m_bLoading = true;
				this.ManufText.Text = this.ManufCombo.Text;
				m_bLoading = false;
			}
		}

		private void ModelCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_bLoading ) {
				m_bLoading = true;
				this.ModelText.Text = this.ModelCombo.Text;
				m_bLoading = false;
			}
		}

		private void YearCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_bLoading ) {
				m_bLoading = true;
				this.YearText.Text = this.YearCombo.Text;
				m_bLoading = false;
			}
		}

		private void SerialCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_bLoading ) {
				m_bLoading = true;
				this.SerialText.Text = this.SerialCombo.Text;
				m_bLoading = false;
			}
		}

		private void TagIdCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( !m_bLoading ) {
				m_bLoading = true;
				this.TagIdText.Text = this.TagIdCombo.Text;
				m_bLoading = false;
			}
		}

		private void CatText_GotFocus(object sender, System.EventArgs e)
		{
			// BeginInvoke runs the keyboard after this focus event has returned, not inside it.
			this.BeginInvoke( new MethodInvoker( CatTextKeyboard ) );
		}

		/// <summary>
		/// The field's keyboard opens once the tap that focused it is done: the tap keeps the mouse
		/// until then, and a field left with the focus would open its keyboard again by itself.
		/// </summary>
		private void CatTextKeyboard()
		{
			this.CatText.Capture = false;
			this.CatCombo.Focus();
			Cursor.Current = Cursors.WaitCursor;
			PelnoTor.KeyboardDialog dlg = new PelnoTor.KeyboardDialog( PelnoTor.KeyboardDialog.Mode.AlphaNumeric, this.ClientSize );
			dlg.Menu = null;
			dlg.Text = "Category";
			dlg.EnteredText = this.CatText.Text;
			dlg.Selected = true;
			dlg.ControlBox = false;
			dlg.BackColor = Color.LightSlateGray;
			Cursor.Current = Cursors.Default;
			dlg.ShowDialog();
			// Only the first button accepts the text; any other button leaves CatText unchanged.
			if ( PelnoTor.KeyboardDialog.ButtonID.ButtonOneID == dlg.LastButton ) {
				string strText = dlg.EnteredText;
				// Text not found in the sorted category list needs confirmation. If the user
				// cancels, the old category stays. Confirming only sets the text box here.
				if ( Global.Categories.DisplayList.BinarySearch( 0, Global.Categories.DisplayList.Count, strText, null ) < 0 ) {
					string strMessage = "Create new category \"" + strText + "\"?";
					if ( DialogResult.OK == MessageBox.Show( strMessage, "Category", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 ) ) {
						this.CatText.Text = strText;
					}
				}
				else {
					this.CatText.Text = strText;
				}
			}
			// The dialog is disposed after its EnteredText and LastButton have been read.
			dlg.Dispose();
		}

		/// <summary>
		/// Maps a field number to its dialog title, type, text box and combo. Any number outside
		/// the eight types returns false with empty or null outputs, and that false ends a Next
		/// chain.
		/// </summary>
		private bool GetValuesByNum( int nNum, out string strTitle, out Values.Type nType, out TextBox ValueText, out ComboBox ValueCombo )
		{
			switch ( nNum )
			{
				case (int) Values.Type.Desc:
					strTitle = "Description";
					nType = Values.Type.Desc;
					ValueText = this.DescText;
					ValueCombo = this.DescCombo;
					break;
				case (int) Values.Type.Loc:
					strTitle = "Location";
					nType = Values.Type.Loc;
					ValueText = this.LocText;
					ValueCombo = this.LocCombo;
					break;
				case (int) Values.Type.Dept:
					strTitle = "Department";
					nType = Values.Type.Dept;
					ValueText = this.DeptText;
					ValueCombo = this.DeptCombo;
					break;
				case (int) Values.Type.Manuf:
					strTitle = "Manufacturer";
					nType = Values.Type.Manuf;
					ValueText = this.ManufText;
					ValueCombo = this.ManufCombo;
					break;
				case (int) Values.Type.Model:
					strTitle = "Model";
					nType = Values.Type.Model;
					ValueText = this.ModelText;
					ValueCombo = this.ModelCombo;
					break;
				case (int) Values.Type.Year:
					strTitle = "Year";
					nType = Values.Type.Year;
					ValueText = this.YearText;
					ValueCombo = this.YearCombo;
					break;
				case (int) Values.Type.Serial:
					strTitle = "Serial#";
					nType = Values.Type.Serial;
					ValueText = this.SerialText;
					ValueCombo = this.SerialCombo;
					break;
				case (int) Values.Type.TagId:
					strTitle = "TagId";
					nType = Values.Type.TagId;
					ValueText = this.TagIdText;
					ValueCombo = this.TagIdCombo;
					break;
				default:
					strTitle = "";
					nType = Values.Type.NumTypes;
					ValueText = null;
					ValueCombo = null;
					return false;
			}

			return true;
		}

		/// <summary>
		/// Opens the keyboard of a value field; the fields' GotFocus handlers call it once the tap
		/// that focused the field is done, as CatTextKeyboard.
		/// </summary>
		private void ValueTextGotFocusHandler( int nNum )
		{
			string strTitle = "";
			Values.Type nType = Values.Type.NumTypes;
			TextBox ValueText = null;
			ComboBox ValueCombo = null;
			// An unknown number, such as one past TagId reached through Next, opens no dialog.
			if ( !GetValuesByNum( nNum, out strTitle, out nType, out ValueText, out ValueCombo ) ) {
				return;
			}

			ValueText.Capture = false;
			ValueCombo.Focus();
			Cursor.Current = Cursors.WaitCursor;
			PelnoTor.KeyboardDialog dlg = new PelnoTor.KeyboardDialog( PelnoTor.KeyboardDialog.Mode.AlphaNumeric, this.ClientSize );
			dlg.Menu = null;
			dlg.Text = strTitle;
			dlg.EnteredText = ValueText.Text;
			dlg.Selected = true;
			dlg.ControlBox = false;
			dlg.BackColor = Color.LightSlateGray;
			dlg.ButtonOne = "OK";
			dlg.ButtonTwo = "Next";
			dlg.ButtonThree = "Add";
			dlg.ButtonFour = "Cancel";
			// With AutoNext on, the default button is Next, so accepting moves straight on to the
			// following field.
			if ( Global.Values.AutoNext ) {
				dlg.DefaultButton = PelnoTor.KeyboardDialog.ButtonID.ButtonTwoID;
			}
			else {
				dlg.DefaultButton = PelnoTor.KeyboardDialog.ButtonID.ButtonOneID;
			}
			Cursor.Current = Cursors.Default;
			dlg.ShowDialog();
			switch ( dlg.LastButton )
			{
				case PelnoTor.KeyboardDialog.ButtonID.ButtonOneID:
				{
					ValueText.Text = dlg.EnteredText;
					break;
				}
				// Next stores the text and recursively opens the field whose type number is one
				// higher. For example, Desc leads to Loc and so on to TagId, where nNum + 1
				// matches no case and the chain stops. Each earlier dialog is disposed only after
				// the later ones return.
				case PelnoTor.KeyboardDialog.ButtonID.ButtonTwoID:
				{
					ValueText.Text = dlg.EnteredText;
					ValueTextGotFocusHandler( nNum + 1 );
					break;
				}
				// Add does nothing when the entered text equals the current text. Otherwise, after
				// confirmation, the text is saved to the value list. The field takes the text only
				// if Values.Add returns a non-negative index.
				case PelnoTor.KeyboardDialog.ButtonID.ButtonThreeID:
				{
					string strText = dlg.EnteredText;
					if ( strText != ValueText.Text ) {
						string strMessage = "Add description \"" + strText + "\" to the saved list?";
						if ( DialogResult.OK == MessageBox.Show( strMessage, "Description", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 ) ) {
							int nIndex = Global.Values.Add( nType, strText );
							if ( nIndex >= 0 ) {
								ValueText.Text = strText;
							}
						}
					}
					break;
				}
			}
			dlg.Dispose();
		}


		private void DescText_GotFocus(object sender, System.EventArgs e)
		{
			// The anonymous delegate captures this field's type number, so one shared handler
			// serves all eight fields.
			this.BeginInvoke( new MethodInvoker( delegate { ValueTextGotFocusHandler( (int) Values.Type.Desc ); } ) );
		}

		private void LocText_GotFocus(object sender, System.EventArgs e)
		{
			this.BeginInvoke( new MethodInvoker( delegate { ValueTextGotFocusHandler( (int) Values.Type.Loc ); } ) );
		}

		private void DeptText_GotFocus(object sender, System.EventArgs e)
		{
			this.BeginInvoke( new MethodInvoker( delegate { ValueTextGotFocusHandler( (int) Values.Type.Dept ); } ) );
		}

		private void ManufText_GotFocus(object sender, System.EventArgs e)
		{
			this.BeginInvoke( new MethodInvoker( delegate { ValueTextGotFocusHandler( (int) Values.Type.Manuf ); } ) );
		}

		private void ModelText_GotFocus(object sender, System.EventArgs e)
		{
			this.BeginInvoke( new MethodInvoker( delegate { ValueTextGotFocusHandler( (int) Values.Type.Model ); } ) );
		}

		private void YearText_GotFocus(object sender, System.EventArgs e)
		{
			this.BeginInvoke( new MethodInvoker( delegate { ValueTextGotFocusHandler( (int) Values.Type.Year ); } ) );
		}

		private void SerialText_GotFocus(object sender, System.EventArgs e)
		{
			this.BeginInvoke( new MethodInvoker( delegate { ValueTextGotFocusHandler( (int) Values.Type.Serial ); } ) );
		}

		private void TagIdText_GotFocus(object sender, System.EventArgs e)
		{
			this.BeginInvoke( new MethodInvoker( delegate { ValueTextGotFocusHandler( (int) Values.Type.TagId ); } ) );
		}

		/// <summary>
		/// The note shown in the dialog is read back however the dialog was closed. It is written
		/// to the database only by Save.
		/// </summary>
		private void NoteButton_Click(object sender, System.EventArgs e)
		{
			NoteForm note = new NoteForm();
			note.Note = m_strNote;
			note.ShowDialog();
			m_strNote = note.Note;
		}

		private void DeleteButton_Click(object sender, System.EventArgs e)
		{
			// m_Record is null for a new asset, so Delete does nothing then. Its button is also
			// hidden in that case.
			if ( m_Record != null ) {
				// No is the default button, so an accidental confirm does not delete.
				DialogResult nResult = MessageBox.Show( "Delete this asset?", "Delete Asset", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );
				if ( DialogResult.Yes == nResult ) {
					if ( !AssetRecord.DeleteRecord( m_Record.Id ) ) {
						Global.Alert( "The asset could not be deleted.", "Delete Asset" );
					}
					else {
						Hide();
						if ( !m_bNew && !m_bBackToMain ) {
							// Find data with a count of zero or less is replaced by null before it
							// reaches the ViewForm.
							if ( null != m_FindData && m_FindData.GetCount() <= 0 ) {
								m_FindData = null;
							}
							ViewForm view = new ViewForm( m_FindData );
							view.Show();
						}
					}
				}
			}
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// Preferences open modally, and the dialog is disposed once closed.
			ShowForm show = new ShowForm();
			show.ShowDialog();
			show.Dispose();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			AboutForm about = new AboutForm();
			about.ShowDialog();
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			// Ends the whole application; unsaved entries on this form are not stored.
			Application.Exit();
		}
	}
}
