using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace PelnoTor
{
	/// <summary>
	/// Summary description for ListDialog.
	/// </summary>
	public class ListDialog : System.Windows.Forms.Form
	{
		public enum ButtonID
		{
			ButtonOneID=0,
			ButtonTwoID,
			ButtonThreeID
		};
		public enum Mode
		{
			WholeList=0,
			WholeFilterList,
			PartialList
		}
	
		#region Constructor
		 public ListDialog()
		{
			this.m_nMode = ListDialog.Mode.WholeList;
			InitializeComponent();
			InitializeDialog();
		} 
		 public ListDialog(ListDialog.Mode nMode)
		{
			if(Mode.WholeFilterList == nMode)
				this.m_nMode = ListDialog.Mode.WholeFilterList;
			else if(Mode.PartialList == nMode)
				this.m_nMode = ListDialog.Mode.PartialList;
			else
				this.m_nMode = ListDialog.Mode.WholeList;
			InitializeComponent();
			InitializeDialog();
		}
		#endregion

		#region Initialization
		private void InitializeDialog()
		{
			//
			// General Layout of Form 
			//	list box
			//is optional:  button bar
			//is optional: test bar
			//
			int nFormWidth = this.ClientSize.Width;
			int nFormHeight = this.ClientSize.Height;
			int spacer=6;
			int textBarHeight=24;
			int filterButtWidth=40;
			
			//
			// Button Initialization
			//
			this.m_buttonOne = new System.Windows.Forms.Button();
			this.m_buttonOne.Click += new EventHandler(ButtonOne_Click);
			int buttonWidth	 = m_buttonOne.Bounds.Width;
			int buttonHeight = m_buttonOne.Bounds.Height;
			int buttonSpacer = (nFormWidth - (2*spacer+3*buttonWidth))/2;
			int buttonY		 = nFormHeight-buttonHeight-spacer;
			int buttonX		 = spacer;   //button X position
			m_buttonOne.Location = new System.Drawing.Point(buttonX, buttonY);
			m_buttonOne.Text="OK";
			this.Controls.Add(this.m_buttonOne); 

			buttonX += buttonWidth + buttonSpacer;
			
			this.m_buttonTwo = new System.Windows.Forms.Button();
			this.m_buttonTwo.Click += new EventHandler(ButtonTwo_Click);
			m_buttonTwo.Location = new System.Drawing.Point(buttonX, buttonY);
			m_buttonTwo.Text="Cancel";
			this.Controls.Add(this.m_buttonTwo); 

			buttonX += buttonWidth + buttonSpacer;
			
			this.m_buttonThree = new System.Windows.Forms.Button();
			this.m_buttonThree.Click += new EventHandler(ButtonThree_Click);
			m_buttonThree.Location = new System.Drawing.Point(buttonX, buttonY);
			m_buttonThree.Text="";
			m_buttonThree.Hide();
			this.Controls.Add(this.m_buttonThree); 

			//
			// ListBox Initialization
			//
			m_listBox = new ListBox();
			m_listBox.SelectedIndexChanged += new EventHandler(ListBox_SelChange);
			
			int listHeight = buttonY-1;
			int listY = spacer;   //List Box Y Position
			if(IsTextBoxUsed()) //if we are using the text box
			{
				listHeight -= (textBarHeight+spacer);
				listY = spacer + textBarHeight+spacer;
			}
			m_listBox.Location = new System.Drawing.Point(spacer, listY);
			m_listBox.Size = new System.Drawing.Size(nFormWidth-2*spacer, listHeight);
			m_listBox.Font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Regular);
			this.Controls.Add(this.m_listBox); 
			
			//
			// TextBox Initialization
			//
			if(IsTextBoxUsed())  //we use this when we are loading
			{
				m_textBox = new TextBox();
				m_textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
				m_textBox.Location = new Point(spacer, spacer);
				int nTextboxWidth = nFormWidth-(2*spacer+filterButtWidth+spacer);
				m_textBox.Size = new System.Drawing.Size(nTextboxWidth, textBarHeight);
				m_textBox.Font = m_listBox.Font;
				this.Controls.Add(this.m_textBox);
				
				this.m_buttonFilter = new System.Windows.Forms.Button();
				this.m_buttonFilter.Click += new EventHandler(ButtonFilter_Click);
				m_buttonFilter.Location = new System.Drawing.Point(nFormWidth-(spacer+filterButtWidth), spacer);
				m_buttonFilter.Size =  new System.Drawing.Size(filterButtWidth, textBarHeight);
				//this makes little sense, but is consisten behavior for this type of dialog
				if(IsWholeFilterList())
					m_buttonFilter.Text="Filter"; //we have the whole list, one or more filters
				else
					m_buttonFilter.Text="Get";		//we have a partial or full list, we have a key and need to retrieve responces.
				this.Controls.Add(this.m_buttonFilter);
			}
			
			m_nCurSel = -1;
			m_nLastButton = ButtonID.ButtonOneID;
			m_bLoading = true;
			m_strSel = "";
			m_strFilter = "";
			m_nSelectAutoButton = ButtonID.ButtonOneID;  
			this.Load += new System.EventHandler(this.ListDialog_Load);
			
		}
		private bool IsWholeList() { return this.m_nMode == ListDialog.Mode.WholeList;}
		private bool IsWholeFilterList() {return this.m_nMode == ListDialog.Mode.WholeFilterList;}
		private bool IsPartialList() {return this.m_nMode == ListDialog.Mode.PartialList;}
		private bool IsTextBoxUsed(){ return IsWholeFilterList() || IsPartialList();}
		private void SetButtonLabel(ButtonID nButton, string strLabel)
		{
			Button but;
			switch(nButton)
			{
				case ButtonID.ButtonOneID:
					but = this.m_buttonOne;
					break;
				case ButtonID.ButtonTwoID:
					but = this.m_buttonTwo;
					break;
				case ButtonID.ButtonThreeID:
					but = this.m_buttonThree;
					break;
				default:
					return;
			}
			if(strLabel == null || strLabel.Length == 0)
				but.Hide();
			else
			{
				but.Show();
				but.Text = strLabel;
			}
		}
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.Menu = mainMenu1;
			this.Text = "List Dialog";
		}
		#endregion

		#region Activation
		private void ListDialog_Load(object sender, System.EventArgs e)
		{
			//select the current item if there is one
			if(m_strSel.Length != 0)
			{
				int nIndex = m_arrayFilteredItems.IndexOf(m_strSel);
				if(nIndex >= 0)
					this.SelectedIndex = nIndex;
				m_strSel = "";
			}
			m_bLoading = false;
			if(IsTextBoxUsed())
			{
				if(m_strFilter.Length != 0)
				{
					this.m_textBox.Text = m_strFilter;
					ButtonFilter_Click(sender, null);
				}
				this.m_textBox.Focus();
			}
		}

		#endregion
		#endregion
 
		#region Event Handling
		private void ButtonOne_Click(Object source, System.EventArgs e)
		{
			int nIndex = this.m_listBox.SelectedIndex;
			if(nIndex < 0)
				this.m_nCurSel = -1;
			else 
				this.m_nCurSel = this.m_arrayItems.IndexOf(this.m_arrayFilteredItems[nIndex]);
			m_nLastButton = ButtonID.ButtonOneID;
			this.DialogResult = DialogResult.OK;
		}
		private void ButtonTwo_Click(Object source, System.EventArgs e)
		{
			int nIndex = this.m_listBox.SelectedIndex;
			if(nIndex < 0)
				this.m_nCurSel = -1;
			else 
				this.m_nCurSel = this.m_arrayItems.IndexOf(this.m_arrayFilteredItems[nIndex]);
			m_nLastButton = ButtonID.ButtonTwoID;
			this.DialogResult = DialogResult.OK;
		}
		private void ButtonThree_Click(Object source, System.EventArgs e)
		{
			int nIndex = this.m_listBox.SelectedIndex;
			if(nIndex < 0)
				this.m_nCurSel = -1;
			else 
				this.m_nCurSel = this.m_arrayItems.IndexOf(this.m_arrayFilteredItems[nIndex]);
			m_nLastButton = ButtonID.ButtonThreeID;
			this.DialogResult = DialogResult.OK;
		}

		private void ListBox_SelChange(Object source, System.EventArgs e)
		{
			if(!m_bLoading)
			{
				switch(this.m_nSelectAutoButton)
				{
					case ButtonID.ButtonOneID:
						ButtonOne_Click(source, null);
						return;
					case ButtonID.ButtonTwoID:
						ButtonTwo_Click(source, null);
						return;
					case ButtonID.ButtonThreeID:
						ButtonThree_Click(source, null);
						return;
					default:
						break;
				}
				if(IsTextBoxUsed())
					m_textBox.Focus();
			}
		}
		private void TextBox_KeyPress(Object source, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r')
				ButtonFilter_Click(source, null);
			
		}
		private void ButtonFilter_Click(Object source, System.EventArgs e)
		{
			m_bLoading = true;
			string strText = m_textBox.Text;
			if(strText.Length == 0) //then we have all the items (the whole list)
			{
				if (this.IsPartialList())
					this.m_arrayFilteredItems = new ArrayList();  
				else
					this.m_arrayFilteredItems = this.m_arrayItems;  //in either case this is the whole list.
			}
			else
			{
				strText = strText.ToLower();
				m_arrayFilteredItems = new ArrayList();
				foreach(string item in this.m_arrayItems)
				{
					if(item.ToLower().StartsWith(strText))
						m_arrayFilteredItems.Add(item);
				}
			}
			m_listBox.DataSource = m_arrayFilteredItems;
			if(m_listBox.Items.Count > 0)
			{
				//m_nCurSel indexes the whole list: select that item where it stands in the filtered one
				m_listBox.SelectedIndex = (this.SelectedIndex < 0) ? -1 : m_arrayFilteredItems.IndexOf(m_arrayItems[m_nCurSel]);
			}
			if(IsTextBoxUsed())
				m_textBox.Focus();
			m_bLoading = false;
		}
		#endregion

		private Button	m_buttonOne;
		private Button	m_buttonTwo;
		private Button	m_buttonThree;
		private ListBox m_listBox;
		private TextBox m_textBox;
		private Button m_buttonFilter;
		private MainMenu mainMenu1;
		private ArrayList m_arrayItems;
		private ArrayList m_arrayFilteredItems;
		private int m_nCurSel;
		private ButtonID m_nLastButton;
		private bool	m_bLoading;
		private Mode	m_nMode;
		private string	m_strSel;
		private string	m_strFilter;
		private ButtonID m_nSelectAutoButton;  //if and control sets this to something other than -1, we will automatically select that button when a selection is made.

		#region Properties
		//interface to generic object
		
		public System.Collections.ICollection DataSource
		{
			set
			{
				m_arrayItems = new ArrayList();
				foreach(object item in value)
				{
					m_arrayItems.Add(item.ToString());
				}
				if(IsPartialList())
					m_arrayFilteredItems = new ArrayList();  
				else
					m_arrayFilteredItems = m_arrayItems; 
				m_listBox.DataSource = m_arrayFilteredItems;
				if(m_listBox.Items.Count > 0)
				{
					if(m_nCurSel >= m_listBox.Items.Count)
						m_nCurSel = m_listBox.Items.Count-1;
					m_listBox.SelectedIndex = m_nCurSel;
				}
			}
		}
		public int SelectedIndex
		{
			get
			{
				if(m_nCurSel < 0 || m_nCurSel >= m_arrayItems.Count)
					return -1;
				return m_nCurSel;
			}
			set
			{
				if (IsWholeList() || IsWholeFilterList())
				{
					if(m_nCurSel != value)
					{
						m_nCurSel = value;
						if(m_nCurSel < m_listBox.Items.Count)
							m_listBox.SelectedIndex = m_nCurSel;
					}
					m_strSel = "";  //no desire to pick any data after a DataSource and then selecting an index.
				}
			}
		}
		public string SelectedString
		{
			get
			{
				if(m_nCurSel < 0 || m_nCurSel >= m_arrayItems.Count)
					return "";
				return m_arrayItems[m_nCurSel].ToString();
			}
			set
			{
				if (IsWholeList() || IsWholeFilterList())
				{
					// on intial setup of a new combobox, 
					// this call may come before you set the DataSource, 
					// so the selection is applied when the dialog loads.
					m_strSel = value;
				}
			}
		}
		public string FilterString
		{   //used only if you ever provide a full list, and then provide a filter and expect it to have the effect of being typed (to be utilized only in Mode 1)
			set{ m_strFilter = value;}
		}
		public ButtonID LastButton
		{
			get
			{
				return m_nLastButton;
			}
		}
		public string ButtonOne
		{
			set
			{
				SetButtonLabel(ButtonID.ButtonOneID, value);
			}
		}
		public string ButtonTwo
		{
			set
			{
				SetButtonLabel(ButtonID.ButtonTwoID, value);
			}
		}
		public string ButtonThree
		{
			set
			{
				SetButtonLabel(ButtonID.ButtonThreeID, value);
			}
		}
		public ButtonID SelectAutoButton
		{
			set
			{
				m_nSelectAutoButton = value;
			}
		}
		public Color TextBoxColor
		{
			set
			{
				if(IsTextBoxUsed())
					m_textBox.BackColor = value;
			}
		}
		#endregion



	}
}
