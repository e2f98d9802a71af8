/*
 * A note editor for one block of free text. The caller sets Note, which fills the text box and
 * puts the caret at the end. Done copies the edited text back and returns DialogResult.OK. Delete
 * asks for confirmation and then clears the note through the same setter. On a square screen the
 * constructor moves the buttons up and shortens the text box.
 */
namespace AssetTrack
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
    using OpenNETCF.Win32;

	public class NoteForm : System.Windows.Forms.Form
	{
      private string m_strNote;

      //
      // Designer controls
      //
      private System.Windows.Forms.Button DoneButton;
      private System.Windows.Forms.TextBox NoteText;
      private System.Windows.Forms.MainMenu mainMenu1;
      private System.Windows.Forms.Button DeleteButton;

		public NoteForm()
		{
			//
			// Required for Windows Form Designer support
			//
         InitializeComponent();

         //
         // Adjust the font and layout if we are using a square screen
         //
         if (Global.SquareScreen)
         {
            // The text box then ends at 8 + 168 = 176 and the buttons start at 184, compared with
            // 256 and 262 in the default layout.
            DoneButton.Location = new System.Drawing.Point(8, 184);
            DeleteButton.Location = new System.Drawing.Point(160, 184);
            NoteText.Size = new System.Drawing.Size(224, 168);
         }
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
         this.DoneButton = new System.Windows.Forms.Button();
         this.DeleteButton = new System.Windows.Forms.Button();
         this.NoteText = new System.Windows.Forms.TextBox();
         this.mainMenu1 = new System.Windows.Forms.MainMenu();

         // 
         // DoneButton
         // 
         this.DoneButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
         this.DoneButton.Location = new System.Drawing.Point(8, 262);
         this.DoneButton.Size = new System.Drawing.Size(72, 24);
         this.DoneButton.Text = "Done";
         this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
         // 
         // DeleteButton
         // 
         this.DeleteButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
         this.DeleteButton.Location = new System.Drawing.Point(160, 262);
         this.DeleteButton.Size = new System.Drawing.Size(72, 24);
         this.DeleteButton.Text = "Delete";
         this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
         // 
         // NoteText
         // 
         this.NoteText.Location = new System.Drawing.Point(8, 8);
         this.NoteText.Multiline = true;
         this.NoteText.Size = new System.Drawing.Size(224, 248);
         this.NoteText.Text = "";
         this.NoteText.GotFocus += new System.EventHandler(this.NoteText_GotFocus);
         //
         // NoteForm
         //
         this.BackColor = System.Drawing.Color.LightSlateGray;
         this.ClientSize = new System.Drawing.Size(240, 304);
         this.Controls.Add(this.NoteText);
         this.Controls.Add(this.DeleteButton);
         this.Controls.Add(this.DoneButton);
         this.Menu = this.mainMenu1;
         this.Text = "Enter Notes";
         this.Load += new System.EventHandler(this.NoteForm_Load);
		}
		#endregion

      /// <summary>
      /// Getter/setter for the note text
      /// </summary>
      public string Note
      {
         get
         {
            // Returns the value last set, or the typed text only after Done has copied it in; it
            // is null if nothing was ever set.
            return m_strNote;
         }
         set
         {
            m_strNote = value;
            NoteText.Text = m_strNote;
            NoteText.Focus();
            // Puts the caret after the last character, so "abc" gives position 3. The value must
            // not be null, because .Length would then throw.
            NoteText.SelectionStart = m_strNote.Length;
         }
      }

      /// <summary>
      /// User finished typing the note text so set the m_strNote variable
      /// so that the calling AssetForm can get the resulting data.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void DoneButton_Click(object sender, System.EventArgs e)
      {
         // This is the only place where typed edits reach m_strNote; closing any other way keeps
         // the earlier value.
         m_strNote = NoteText.Text;
         // Lets a ShowDialog caller tell Done apart from other ways of closing.
         this.DialogResult = DialogResult.OK;
         this.Close();
      }

      /// <summary>
      /// User put focus on the note text box
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void NoteText_GotFocus(object sender, System.EventArgs e)
      {

      }

      /// <summary>
      /// User asked to delete the contents of the note.  Confirm before doing so.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void DeleteButton_Click(object sender, System.EventArgs e)
      {
         if (DialogResult.Yes == MessageBox.Show("Delete the contents of this note?", "Delete Note",
            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
         {
            // Goes through the setter, so the text box clears and keeps focus, and Note is "" at
            // once even if the form is then closed without pressing Done.
            Note = "";
         }
      }

      /// <summary>
      /// Window is loading, so focus on the note text box so
      /// that the user can begin typing immediately.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void NoteForm_Load(object sender, System.EventArgs e)
      {
         // Focuses the text box so typing can start right away.
         NoteText.Focus();
      }
	}
}
