/*
 * Dialog for editing the list display mode, two sort keys with descending flags, and the auto-next
 * scanning option, all held in Global.Values. Load binds each combo to a list from Global.Values
 * and selects the index of the current enum value. OK casts each selected index back to its enum
 * and writes every setting; Cancel writes nothing itself. m_bLoading is true from construction
 * until the end of Load, and is set again inside the sort handlers, so those handlers ignore index
 * changes the form makes itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssetTrack
{
    public class ShowForm : Form
    {
        private ComboBox DisplayCombo;
        private Label label1;
        private Label label2;
        private Label label3;
        private ComboBox Sort1Combo;
        private Button DoneButton;
        private ComboBox Sort2Combo;
        private Button button1;
        private CheckBox Sort1Check;
        private CheckBox Sort2Check;
        private Label label4;
        private Label label5;
        private CheckBox AutoNextCheck;
        /// <summary>
        /// Guard flag: while true, both SelectedIndexChanged handlers skip their logic, which also
        /// stops one handler's change to Sort2Combo from re-entering the Sort2 handler.
        /// </summary>
        private bool m_bLoading;
        public ShowForm()
        {
            m_bLoading = true;
            InitializeComponent();

            // Moves both buttons up from y 262 to y 184, just below AutoNextCheck, which ends at y
            // 164.
            if (Global.SquareScreen)
            {
                DoneButton.Location = new System.Drawing.Point(8, 184);
                button1.Location = new System.Drawing.Point(144, 184);
            }
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.DisplayCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Sort1Combo = new System.Windows.Forms.ComboBox();
            this.Sort2Combo = new System.Windows.Forms.ComboBox();
            this.DoneButton = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.Sort1Check = new System.Windows.Forms.CheckBox();
            this.Sort2Check = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.AutoNextCheck = new System.Windows.Forms.CheckBox();

            this.DisplayCombo.Location = new System.Drawing.Point(64, 24);
            this.DisplayCombo.Size = new System.Drawing.Size(160, 22);

            this.label1.Location = new System.Drawing.Point(8, 24);
            this.label1.Size = new System.Drawing.Size(48, 16);
            this.label1.Text = "Show:";

            this.label2.Location = new System.Drawing.Point(8, 56);
            this.label2.Size = new System.Drawing.Size(80, 20);
            this.label2.Text = "1st sort:";

            this.label3.Location = new System.Drawing.Point(8, 88);
            this.label3.Size = new System.Drawing.Size(88, 20);
            this.label3.Text = "2nd sort:";

            this.Sort1Combo.Location = new System.Drawing.Point(64, 56);
            this.Sort1Combo.Size = new System.Drawing.Size(112, 22);
            this.Sort1Combo.SelectedIndexChanged += new EventHandler(Sort1Combo_SelectedIndexChanged);

            this.Sort2Combo.Location = new System.Drawing.Point(64, 88);
            this.Sort2Combo.Size = new System.Drawing.Size(112, 22);
            this.Sort2Combo.SelectedIndexChanged += new EventHandler(Sort2Combo_SelectedIndexChanged);

            this.DoneButton.Font = new System.Drawing.Font("Tahoma", 9F, FontStyle.Bold);
            this.DoneButton.Location = new System.Drawing.Point(8, 262);
            this.DoneButton.Size = new System.Drawing.Size(72, 24);
            this.DoneButton.Text = "OK";
            this.DoneButton.Click += new EventHandler(this.DoneButton_Click);

            this.button1.Font = new System.Drawing.Font("Tahoma", 9F, FontStyle.Bold);
            this.button1.Location = new System.Drawing.Point(144, 262);
            this.button1.Size = new System.Drawing.Size(72, 24);
            this.button1.Text = "Cancel";
            this.button1.Click += new EventHandler(this.button1_Click);

            this.Sort1Check.Location = new System.Drawing.Point(180, 56);
            this.Sort1Check.Size = new System.Drawing.Size(47, 20);
            this.Sort1Check.Text = "Desc";

            this.Sort2Check.Location = new System.Drawing.Point(180, 88);
            this.Sort2Check.Size = new System.Drawing.Size(47, 20);
            this.Sort2Check.Text = "Desc";

            this.label4.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(8, 0);
            this.label4.Size = new System.Drawing.Size(224, 20);
            this.label4.Text = "List Display Options:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;


            this.label5.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(8, 120);
            this.label5.Size = new System.Drawing.Size(208, 20);
            this.label5.Text = "Scanning Options:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;


            this.AutoNextCheck.Location = new System.Drawing.Point(8, 144);
            this.AutoNextCheck.Size = new System.Drawing.Size(208, 20);
            this.AutoNextCheck.Text = "Auto \"Next\" after scanning a field";

            this.BackColor = Color.LightSlateGray;
            this.ClientSize = new System.Drawing.Size(240, 288);
            this.Controls.Add(this.AutoNextCheck);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.Sort2Check);
            this.Controls.Add(this.Sort1Check);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.Sort2Combo);
            this.Controls.Add(this.Sort1Combo);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.DisplayCombo);
            this.Text = "Show Options";

            this.Load += new EventHandler(ShowForm_Load);
        }

        private void DoneButton_Click(object sender, System.EventArgs e)
        {

            // Save the values
            Global.Values.Sort1 = (Values.SortType)Sort1Combo.SelectedIndex;
            // Indexes are cast straight to the enums, so each bound list must keep the same order
            // as its enum.
            Global.Values.Sort2 = (Values.SortType)Sort2Combo.SelectedIndex;
            Global.Values.Show = (Values.DisplayType)DisplayCombo.SelectedIndex;
            Global.Values.Sort1Desc = Sort1Check.Checked;
            Global.Values.Sort2Desc = Sort2Check.Checked;
            Global.Values.AutoNext = AutoNextCheck.Checked;

            // Reports OK to the caller of ShowDialog, telling it that Global.Values now holds the
            // new settings.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();

        }

        private void ShowForm_Load(object sender, System.EventArgs e)
        {
            // Initialize the form with the current values
            DisplayCombo.DataSource = Global.Values.ShowDisplay;
            DisplayCombo.SelectedIndex = (int)Global.Values.Show;

            Sort1Combo.DataSource = Global.Values.ShowSort1;
            Sort1Combo.SelectedIndex = (int)Global.Values.Sort1;

            Sort2Combo.DataSource = Global.Values.ShowSort2;
            Sort2Combo.SelectedIndex = (int)Global.Values.Sort2;

            Sort1Check.Checked = Global.Values.Sort1Desc;
            Sort2Check.Checked = Global.Values.Sort2Desc;

            AutoNextCheck.Checked = Global.Values.AutoNext;

            // With no first sort, a second sort is not allowed. Global.Values.Sort2 is reset here
            // at load time, so that change stays even if the user later presses Cancel.
            if (Sort1Combo.SelectedIndex == (int)Values.SortType.SortNone)
            {
                if (Sort2Combo.SelectedIndex != (int)Values.SortType.SortNone)
                {
                    Global.Values.Sort2 = Values.SortType.SortNone;
                    Sort2Combo.SelectedIndex = (int)Values.SortType.SortNone;
                }
                Sort2Combo.Enabled = false;
                Sort2Check.Enabled = false;
            }

            // Cleared only after every DataSource and SelectedIndex assignment above, so the
            // change events those assignments raise are ignored.
            m_bLoading = false;
        }

        private void Sort1Combo_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            // This is a check for the list loading, we don't want to
            // take any action the first time we're here.
            if (m_bLoading == false)
            {
                // We need to prevent additional calls until the event is processed
                m_bLoading = true;

                // Get the selected item
                int Sel = Sort1Combo.SelectedIndex;

                // Choosing none for the first sort resets the second to none and disables it.
                // Because m_bLoading is true, this reset does not run the Sort2 handler's logic.
                if (Sel == (int)Values.SortType.SortNone)
                {
                    // Disble the other sort
                    Sort2Combo.SelectedIndex = (int)Values.SortType.SortNone;
                    Sort2Combo.Enabled = false;
                    Sort2Check.Enabled = false;
                }
                else
                {

                    // Both sorts may not use the same key. For example, if the user picks index 3
                    // while Sort2 is also 3, Sort2 falls back to none.
                    if (Sel == Sort2Combo.SelectedIndex)
                        // Set the second sort to None
                        Sort2Combo.SelectedIndex = (int)Values.SortType.SortNone;

                    Sort2Combo.Enabled = true;
                    Sort2Check.Enabled = true;
                }

                m_bLoading = false;

            }

        }

        private void Sort2Combo_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            // This is a check for the list loading, we don't want to
            // take any action the first time we're here.
            if (m_bLoading == false)
            {
                // We need to prevent additional calls until the event is processed
                m_bLoading = true;
                // Get the selected item
                int Sel = Sort2Combo.SelectedIndex;

                // Same rule as in the Sort1 handler. If Sort1 is 2 and the user picks 2 here, the
                // choice snaps back to none.
                if (Sel == Sort1Combo.SelectedIndex)
                    // Set the second sort to None
                    Sort2Combo.SelectedIndex = (int)Values.SortType.SortNone;

                m_bLoading = false;

            }

        }

        private void button1_Click(object sender, System.EventArgs e)
        {

            // Closes without touching Global.Values, apart from any Sort2 reset Load has already
            // made.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();

        }

    }

}
