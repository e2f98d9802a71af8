/*
 * Shows an on-screen keyboard form whose buttons edit a single text box. A constructor fixes the
 * mode and the size, then builds every control in code. Numeric mode gets digits plus period,
 * double zero, triple zero and hyphen keys; every other mode gets digits, a QWERTY letter grid,
 * caps and space keys, and two configurable symbol keys. Each key inserts text at the caret
 * through AddText, which keeps the selection in two fields and then returns focus to the text box.
 * Callers set labels, defaults, caps state and a validation pattern before showing the dialog, and
 * the Load handler then applies the caps labels and the starting selection. Any of the four bottom
 * buttons closes the dialog with DialogResult.OK, and LastButton tells which one was pressed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace PelnoTor
{
    /// <summary>
    /// Summary description for KeyboardDialog.
    /// </summary>
    public class KeyboardDialog : System.Windows.Forms.Form
    {

        /// <summary>
        /// Identifies the four command buttons along the bottom edge, from left to right.
        /// ButtonNone matches none of them, so SetButtonLabel ignores it, and when it is the
        /// default button, Enter in the text box does nothing.
        /// </summary>
        public enum ButtonID
        {
            ButtonOneID = 0,
            ButtonTwoID,
            ButtonThreeID,
            ButtonFourID,
            ButtonNone
        };

        /// <summary>
        /// Selects the key layout. Only Numeric gets the numeric pad. AlphaNumeric, Combo and
        /// ComboFilter all build the same letter layout, because UsesNumbersOnly and UsesLetters
        /// test for Numeric alone.
        /// </summary>
        public enum Mode
        {
            AlphaNumeric = 0,
            Numeric,
            Combo,
            ComboFilter
        };

        /// <summary>
        /// Builds an AlphaNumeric keyboard whose client area is dlgSize. The mode and the size must
        /// be stored before InitializeDialog runs, because it reads both to lay out the controls.
        /// </summary>
        public KeyboardDialog(Size dlgSize)
        {
            m_nMode = KeyboardDialog.Mode.AlphaNumeric;
            m_Size = dlgSize;
            InitializeComponent();
            InitializeDialog();
        }

        /// <summary>
        /// Works like the other constructor but with a chosen layout.
        /// </summary>
        public KeyboardDialog(KeyboardDialog.Mode nMode, Size dlgSize)
        {
            // A value cast from an integer outside the defined Mode range falls back to
            // AlphaNumeric.
            if((nMode < KeyboardDialog.Mode.AlphaNumeric) || (nMode > KeyboardDialog.Mode.ComboFilter))
                m_nMode = KeyboardDialog.Mode.AlphaNumeric;
            else
                m_nMode = nMode;

            m_Size = dlgSize;
            InitializeComponent();
            InitializeDialog();
        }

        /// <summary>
        /// Sets the initial state and creates and places every control by hand from the client
        /// size. Caps starts on, so the letter keys are labelled in upper case and the symbol keys
        /// show their upper strings. m_bLoading stays true until the Load handler runs, so caps
        /// changes made before then leave the text box selection alone.
        /// </summary>
        private void InitializeDialog()
        {
            m_nLastButton = KeyboardDialog.ButtonID.ButtonOneID;
            m_nDefaultButton = KeyboardDialog.ButtonID.ButtonOneID;
            m_bCapsLock = true;
            m_bLoading = true;
            m_bStartSelected = false;

            // The And key shows "&&" because a single & in button text marks a mnemonic.
            // ButtonKeyAnd_Click turns it back into one & when inserting. These strings must be
            // set here, before the letter rows below read them for their first labels.
            m_strAndUpper = "&&";
            m_strAndLower = ".";
            m_strSlashUpper = "/";
            m_strSlashLower = "?";
            m_nSelectionStart = 0;
            m_nSelectionLength = 0;
            m_strRegularExpression = "";
            m_strRegularExpressionMessage = "";

            // For the next part, I'm going to do associations directly with parents as
            // children and siblings, making this version more simple and compact with
            // respect to the CWin object model hierarchy. However, this method suffers
            // from being mixed with placement of objects, hard-coded values, etc.

            int nWidth = m_Size.Width;
            int nHeight = m_Size.Height;
            this.ClientSize = m_Size;
            // nBmin is the margin to the form edges and nXm the gap between the bottom buttons.
            // nWButton and nHButton are the digit key size, which the letter rows shrink later.
            int nBmin = 5;
            int nXm = 5;
            int nWButton = 30;
            int nHButton = 30;
            int nXButton;
            int nYButton;
            int nWBut = nWButton;

            m_buttonOne = new Button();
            int nHButtonSmall = m_buttonOne.Size.Height;
            // A new Button's default height is used for the bottom row and for the caps offset.
            // The four bottom buttons share the width left after two margins and three gaps. With
            // a width of 240: (240 - 10 - 15) / 4 = 53, so the buttons start at x = 5, 63, 121 and
            // 179.
            int nWButtonSmall = (nWidth - 2 * nBmin - 3 * nXm) / 4;

            nXButton = nBmin;
            // The bottom row sits one margin above the bottom edge of the client area.
            nYButton = nHeight - nHButtonSmall - nBmin;
            m_buttonOne.Location = new Point(nXButton, nYButton);
            m_buttonOne.Text = "OK";
            m_buttonOne.Size = new Size(nWButtonSmall, nHButtonSmall);
            m_buttonOne.Click += new System.EventHandler(this.ButtonOne_Click);
            this.Controls.Add(m_buttonOne);

            nXButton += nWButtonSmall + nXm;
            m_buttonTwo = new Button();
            m_buttonTwo.Location = new Point(nXButton, nYButton);
            m_buttonTwo.Text = "Cancel";
            m_buttonTwo.Size = new Size(nWButtonSmall, nHButtonSmall);
            m_buttonTwo.Click += new System.EventHandler(this.ButtonTwo_Click);
            this.Controls.Add(m_buttonTwo);

            nXButton += nWButtonSmall + nXm;
            m_buttonThree = new Button();
            m_buttonThree.Location = new Point(nXButton, nYButton);
            m_buttonThree.Text = "";
            m_buttonThree.Size = new Size(nWButtonSmall, nHButtonSmall);
            // Buttons three and four start hidden with no label. Giving them a non-empty label
            // through ButtonThree or ButtonFour shows them.
            m_buttonThree.Hide();
            m_buttonThree.Click += new System.EventHandler(this.ButtonThree_Click);
            this.Controls.Add(m_buttonThree);

            nXButton += nWButtonSmall + nXm;
            m_buttonFour = new Button();
            m_buttonFour.Location = new Point(nXButton, nYButton);
            m_buttonFour.Text = "";
            m_buttonFour.Size = new Size(nWButtonSmall, nHButtonSmall);
            m_buttonFour.Hide();
            m_buttonFour.Click += new System.EventHandler(this.ButtonFour_Click);
            this.Controls.Add(m_buttonFour);

            m_textBox = new TextBox();
            m_textBox.Location = new Point(nBmin, nBmin);
            // The text box spans the width at the top with a fixed 24-pixel height. Its key
            // handler turns Enter into a press of the default button.
            m_textBox.Size = new Size(nWidth - 2 * nBmin, 24);
            m_textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.Controls.Add(m_textBox);

            // The side buttons fill the space to the right of five 30-pixel digit columns, leaving
            // one margin on each side and one between. With a width of 240: 240 - 15 - 150 = 75,
            // so they sit at x = 240 - 75 - 5 = 160, five pixels past the digits, which end at
            // 155.
            int nXButtonSmall = nWidth - 3 * nBmin - 5 * nWBut;
            // The 20-pixel buttons take a small font, so that their labels fit.
            Font fontSmall = new Font("Tahoma", 7F, FontStyle.Regular);

            m_buttonClear = new Button();
            // Clear, Backspace and Space stack in 20-pixel steps from y = 40, the top of the first
            // digit row.
            m_buttonClear.Location = new Point(nWidth - nXButtonSmall - nBmin, 40);
            m_buttonClear.Size = new Size(nXButtonSmall, 20);
            m_buttonClear.Font = fontSmall;
            m_buttonClear.Text = "Clear";
            m_buttonClear.Click += new System.EventHandler(this.ButtonClear_Click);
            this.Controls.Add(m_buttonClear);

            m_buttonBackspace = new Button();
            m_buttonBackspace.Location = new Point(nWidth - nXButtonSmall - nBmin, 60);
            m_buttonBackspace.Size = new Size(nXButtonSmall, 20);
            m_buttonBackspace.Font = fontSmall;
            m_buttonBackspace.Text = "Backspace";
            m_buttonBackspace.Click += new System.EventHandler(this.ButtonBackspace_Click);
            this.Controls.Add(m_buttonBackspace);

            m_buttonSpace = new Button();
            m_buttonSpace.Location = new Point(nWidth - nXButtonSmall - nBmin, 80);
            m_buttonSpace.Size = new Size(nXButtonSmall, 20);
            m_buttonSpace.Font = fontSmall;
            m_buttonSpace.Text = "Space";
            m_buttonSpace.Click += new System.EventHandler(this.ButtonSpace_Click);
            this.Controls.Add(m_buttonSpace);

            m_buttonCapsLock = new Button();
            // Caps sits one margin above the bottom row. Its top is nHeight - 10 - h - 20, so its
            // bottom edge is five pixels above the bottom buttons, which start at nHeight - h - 5.
            m_buttonCapsLock.Location = new Point(nWidth - nXButtonSmall - nBmin, nHeight - 2 * nBmin - m_buttonOne.Size.Height - 20);
            m_buttonCapsLock.Size = new Size(nXButtonSmall, 20);
            m_buttonCapsLock.Font = fontSmall;
            m_buttonCapsLock.Text = "Caps";
            m_buttonCapsLock.Click += new System.EventHandler(this.ButtonCapsLock_Click);
            this.Controls.Add(m_buttonCapsLock);

            m_button0 = new Button();
            m_button1 = new Button();
            m_button2 = new Button();
            m_button3 = new Button();
            m_button4 = new Button();
            // Every character key shares ButtonKey_Click, which inserts the clicked button's own
            // label, so a key's text is exactly what it types.
            m_button0.Click += new System.EventHandler(this.ButtonKey_Click);
            m_button1.Click += new System.EventHandler(this.ButtonKey_Click);
            m_button2.Click += new System.EventHandler(this.ButtonKey_Click);
            m_button3.Click += new System.EventHandler(this.ButtonKey_Click);
            m_button4.Click += new System.EventHandler(this.ButtonKey_Click);

            nXButton = nBmin;
            // The digits form two rows of five touching 30-pixel keys: 0 to 4 at y = 40 and 5 to 9
            // at y = 70.
            nYButton = 40;
            m_button0.Location = new Point(nXButton, nYButton);
            m_button0.Size = new Size(nWButton, nHButton);
            m_button0.Text = new string('0', 1);
            this.Controls.Add(m_button0);

            nXButton += nWButton;
            m_button1.Location = new Point(nXButton, nYButton);
            m_button1.Size = new Size(nWButton, nHButton);
            m_button1.Text = new string('1', 1);
            this.Controls.Add(m_button1);

            nXButton += nWButton;
            m_button2.Location = new Point(nXButton, nYButton);
            m_button2.Size = new Size(nWButton, nHButton);
            m_button2.Text = new string('2', 1);
            this.Controls.Add(m_button2);

            nXButton += nWButton;
            m_button3.Location = new Point(nXButton, nYButton);
            m_button3.Size = new Size(nWButton, nHButton);
            m_button3.Text = new string('3', 1);
            this.Controls.Add(m_button3);

            nXButton += nWButton;
            m_button4.Location = new Point(nXButton, nYButton);
            m_button4.Size = new Size(nWButton, nHButton);
            m_button4.Text = new string('4', 1);
            this.Controls.Add(m_button4);

            m_button5 = new Button();
            m_button6 = new Button();
            m_button7 = new Button();
            m_button8 = new Button();
            m_button9 = new Button();
            m_button5.Click += new System.EventHandler(this.ButtonKey_Click);
            m_button6.Click += new System.EventHandler(this.ButtonKey_Click);
            m_button7.Click += new System.EventHandler(this.ButtonKey_Click);
            m_button8.Click += new System.EventHandler(this.ButtonKey_Click);
            m_button9.Click += new System.EventHandler(this.ButtonKey_Click);

            nXButton = nBmin;
            nYButton += nHButton;
            m_button5.Location = new Point(nXButton, nYButton);
            m_button5.Size = new Size(nWButton, nHButton);
            m_button5.Text = new string('5', 1);
            this.Controls.Add(m_button5);

            nXButton += nWButton;
            m_button6.Location = new Point(nXButton, nYButton);
            m_button6.Size = new Size(nWButton, nHButton);
            m_button6.Text = new string('6', 1);
            this.Controls.Add(m_button6);

            nXButton += nWButton;
            m_button7.Location = new Point(nXButton, nYButton);
            m_button7.Size = new Size(nWButton, nHButton);
            m_button7.Text = new string('7', 1);
            this.Controls.Add(m_button7);

            nXButton += nWButton;
            m_button8.Location = new Point(nXButton, nYButton);
            m_button8.Size = new Size(nWButton, nHButton);
            m_button8.Text = new string('8', 1);
            this.Controls.Add(m_button8);

            nXButton += nWButton;
            m_button9.Location = new Point(nXButton, nYButton);
            m_button9.Size = new Size(nWButton, nHButton);
            m_button9.Text = new string('9', 1);
            this.Controls.Add(m_button9);

            // Only Numeric mode takes this branch. The letter, And and Slash keys stay null here.
            // Code that reaches them either checks UsesLetters first or runs from the caps, And or
            // Slash buttons, and the caps button is hidden in this mode.
            if (UsesNumbersOnly())
            {
                // For numeric entry, we need to add a few more buttons for . 00 000 -

                m_buttonPeriod = new Button();
                m_button00 = new Button();
                m_button000 = new Button();
                m_buttonHyphen = new Button();

                nXButton = nBmin;
                // The extra row starts half a key below the second digit row: 70 + 90 / 2 = 115
                // with 30-pixel keys.
                nYButton = nYButton + 3 * nHButton / 2;
                m_buttonPeriod.Location = new Point(nXButton, nYButton);
                m_buttonPeriod.Size = new Size(nWButton, nHButton);
                m_buttonPeriod.Text = new string('.', 1);
                // The period, 00, 000 and hyphen keys insert their whole label, so 000 adds three
                // zeros in one press.
                m_buttonPeriod.Click += new System.EventHandler(this.ButtonKey_Click);
                this.Controls.Add(m_buttonPeriod);

                nXButton += nWButton;
                m_button00.Location = new Point(nXButton, nYButton);
                m_button00.Size = new Size(nWButton, nHButton);
                m_button00.Text = new string('0', 2);
                m_button00.Click += new System.EventHandler(this.ButtonKey_Click);
                this.Controls.Add(m_button00);

                nXButton += nWButton;
                m_button000.Location = new Point(nXButton, nYButton);
                m_button000.Size = new Size(nWButton, nHButton);
                m_button000.Text = new string('0', 3);
                m_button000.Click += new System.EventHandler(this.ButtonKey_Click);
                this.Controls.Add(m_button000);

                nXButton += nWButton;
                m_buttonHyphen.Location = new Point(nXButton, nYButton);
                m_buttonHyphen.Size = new Size(nWButton, nHButton);
                m_buttonHyphen.Text = new string('-', 1);
                m_buttonHyphen.Click += new System.EventHandler(this.ButtonKey_Click);
                this.Controls.Add(m_buttonHyphen);

                // Space and Caps are hidden for numeric entry, while Clear and Backspace stay.
                m_buttonSpace.Hide();
                m_buttonCapsLock.Hide();
            }
            else
            {
                nWButton = 23;      // Override the value of nWButton for alphabet entry
                nHButton = 24;

                m_buttonQ = new Button();
                m_buttonW = new Button();
                m_buttonE = new Button();
                m_buttonR = new Button();
                m_buttonT = new Button();
                m_buttonY = new Button();
                m_buttonU = new Button();
                m_buttonI = new Button();
                m_buttonO = new Button();
                m_buttonP = new Button();

                m_buttonQ.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonW.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonE.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonR.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonT.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonY.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonU.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonI.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonO.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonP.Click += new System.EventHandler(this.ButtonKey_Click);

                nXButton = nBmin;
                // The Q row starts two key heights less 5 below the second digit row's top: 70 +
                // 48 - 5 = 113, which leaves a 13-pixel gap below the digits, which end at 100.
                // Ten 23-pixel keys reach x = 5 + 230 = 235.
                nYButton += 2 * nHButton - 5;
                m_buttonQ.Location = new Point(nXButton, nYButton);
                m_buttonQ.Size = new Size(nWButton, nHButton);
                m_buttonQ.Text = new string('Q', 1);
                this.Controls.Add(m_buttonQ);

                nXButton += nWButton;
                m_buttonW.Location = new Point(nXButton, nYButton);
                m_buttonW.Size = new Size(nWButton, nHButton);
                m_buttonW.Text = new string('W', 1);
                this.Controls.Add(m_buttonW);

                nXButton += nWButton;
                m_buttonE.Location = new Point(nXButton, nYButton);
                m_buttonE.Size = new Size(nWButton, nHButton);
                m_buttonE.Text = new string('E', 1);
                this.Controls.Add(m_buttonE);

                nXButton += nWButton;
                m_buttonR.Location = new Point(nXButton, nYButton);
                m_buttonR.Size = new Size(nWButton, nHButton);
                m_buttonR.Text = new string('R', 1);
                this.Controls.Add(m_buttonR);

                nXButton += nWButton;
                m_buttonT.Location = new Point(nXButton, nYButton);
                m_buttonT.Size = new Size(nWButton, nHButton);
                m_buttonT.Text = new string('T', 1);
                this.Controls.Add(m_buttonT);

                nXButton += nWButton;
                m_buttonY.Location = new Point(nXButton, nYButton);
                m_buttonY.Size = new Size(nWButton, nHButton);
                m_buttonY.Text = new string('Y', 1);
                this.Controls.Add(m_buttonY);

                nXButton += nWButton;
                m_buttonU.Location = new Point(nXButton, nYButton);
                m_buttonU.Size = new Size(nWButton, nHButton);
                m_buttonU.Text = new string('U', 1);
                this.Controls.Add(m_buttonU);

                nXButton += nWButton;
                m_buttonI.Location = new Point(nXButton, nYButton);
                m_buttonI.Size = new Size(nWButton, nHButton);
                m_buttonI.Text = new string('I', 1);
                this.Controls.Add(m_buttonI);

                nXButton += nWButton;
                m_buttonO.Location = new Point(nXButton, nYButton);
                m_buttonO.Size = new Size(nWButton, nHButton);
                m_buttonO.Text = new string('O', 1);
                this.Controls.Add(m_buttonO);

                nXButton += nWButton;
                m_buttonP.Location = new Point(nXButton, nYButton);
                m_buttonP.Size = new Size(nWButton, nHButton);
                m_buttonP.Text = new string('P', 1);
                this.Controls.Add(m_buttonP);

                m_buttonA = new Button();
                m_buttonS = new Button();
                m_buttonD = new Button();
                m_buttonF = new Button();
                m_buttonG = new Button();
                m_buttonH = new Button();
                m_buttonJ = new Button();
                m_buttonK = new Button();
                m_buttonL = new Button();

                m_buttonA.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonS.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonD.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonF.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonG.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonH.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonJ.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonK.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonL.Click += new System.EventHandler(this.ButtonKey_Click);

                // The A and Z rows are indented half a key, to 5 + 11 = 16, giving the usual
                // keyboard stagger. Each row starts 33 pixels below the one above, leaving a
                // 9-pixel gap between 24-pixel rows: A at 146 and Z at 179.
                nXButton = nBmin + nWButton / 2;
                nYButton += nHButton * 3 / 2 - 3;
                m_buttonA.Location = new Point(nXButton, nYButton);
                m_buttonA.Size = new Size(nWButton, nHButton);
                m_buttonA.Text = new string('A', 1);
                this.Controls.Add(m_buttonA);

                nXButton += nWButton;
                m_buttonS.Location = new Point(nXButton, nYButton);
                m_buttonS.Size = new Size(nWButton, nHButton);
                m_buttonS.Text = new string('S', 1);
                this.Controls.Add(m_buttonS);

                nXButton += nWButton;
                m_buttonD.Location = new Point(nXButton, nYButton);
                m_buttonD.Size = new Size(nWButton, nHButton);
                m_buttonD.Text = new string('D', 1);
                this.Controls.Add(m_buttonD);

                nXButton += nWButton;
                m_buttonF.Location = new Point(nXButton, nYButton);
                m_buttonF.Size = new Size(nWButton, nHButton);
                m_buttonF.Text = new string('F', 1);
                this.Controls.Add(m_buttonF);

                nXButton += nWButton;
                m_buttonG.Location = new Point(nXButton, nYButton);
                m_buttonG.Size = new Size(nWButton, nHButton);
                m_buttonG.Text = new string('G', 1);
                this.Controls.Add(m_buttonG);

                nXButton += nWButton;
                m_buttonH.Location = new Point(nXButton, nYButton);
                m_buttonH.Size = new Size(nWButton, nHButton);
                m_buttonH.Text = new string('H', 1);
                this.Controls.Add(m_buttonH);

                nXButton += nWButton;
                m_buttonJ.Location = new Point(nXButton, nYButton);
                m_buttonJ.Size = new Size(nWButton, nHButton);
                m_buttonJ.Text = new string('J', 1);
                this.Controls.Add(m_buttonJ);

                nXButton += nWButton;
                m_buttonK.Location = new Point(nXButton, nYButton);
                m_buttonK.Size = new Size(nWButton, nHButton);
                m_buttonK.Text = new string('K', 1);
                this.Controls.Add(m_buttonK);

                nXButton += nWButton;
                m_buttonL.Location = new Point(nXButton, nYButton);
                m_buttonL.Size = new Size(nWButton, nHButton);
                m_buttonL.Text = new string('L', 1);
                this.Controls.Add(m_buttonL);

                m_buttonAnd = new Button();
                m_buttonZ = new Button();
                m_buttonX = new Button();
                m_buttonC = new Button();
                m_buttonV = new Button();
                m_buttonB = new Button();
                m_buttonN = new Button();
                m_buttonM = new Button();
                m_buttonSlash = new Button();

                // And and Slash have their own handlers because their labels come from
                // configurable string pairs chosen by the caps state, not from shifting a letter's
                // case.
                m_buttonAnd.Click += new System.EventHandler(this.ButtonKeyAnd_Click);
                m_buttonZ.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonX.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonC.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonV.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonB.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonN.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonM.Click += new System.EventHandler(this.ButtonKey_Click);
                m_buttonSlash.Click += new System.EventHandler(this.ButtonKeySlash_Click);

                nXButton = nBmin + nWButton / 2;
                nYButton += nHButton * 3 / 2 - 3;
                m_buttonAnd.Location = new Point(nXButton, nYButton);
                m_buttonAnd.Size = new Size(nWButton, nHButton);
                // The first labels follow caps being on. The Load handler applies them again, in
                // case SetButtonAnd or SetButtonSlash changed the strings after construction.
                m_buttonAnd.Text = m_strAndUpper;
                this.Controls.Add(m_buttonAnd);

                nXButton += nWButton;
                m_buttonZ.Location = new Point(nXButton, nYButton);
                m_buttonZ.Size = new Size(nWButton, nHButton);
                m_buttonZ.Text = new string('Z', 1);
                this.Controls.Add(m_buttonZ);

                nXButton += nWButton;
                m_buttonX.Location = new Point(nXButton, nYButton);
                m_buttonX.Size = new Size(nWButton, nHButton);
                m_buttonX.Text = new string('X', 1);
                this.Controls.Add(m_buttonX);

                nXButton += nWButton;
                m_buttonC.Location = new Point(nXButton, nYButton);
                m_buttonC.Size = new Size(nWButton, nHButton);
                m_buttonC.Text = new string('C', 1);
                this.Controls.Add(m_buttonC);

                nXButton += nWButton;
                m_buttonV.Location = new Point(nXButton, nYButton);
                m_buttonV.Size = new Size(nWButton, nHButton);
                m_buttonV.Text = new string('V', 1);
                this.Controls.Add(m_buttonV);

                nXButton += nWButton;
                m_buttonB.Location = new Point(nXButton, nYButton);
                m_buttonB.Size = new Size(nWButton, nHButton);
                m_buttonB.Text = new string('B', 1);
                this.Controls.Add(m_buttonB);

                nXButton += nWButton;
                m_buttonN.Location = new Point(nXButton, nYButton);
                m_buttonN.Size = new Size(nWButton, nHButton);
                m_buttonN.Text = new string('N', 1);
                this.Controls.Add(m_buttonN);

                nXButton += nWButton;
                m_buttonM.Location = new Point(nXButton, nYButton);
                m_buttonM.Size = new Size(nWButton, nHButton);
                m_buttonM.Text = new string('M', 1);
                this.Controls.Add(m_buttonM);

                nXButton += nWButton;
                m_buttonSlash.Location = new Point(nXButton, nYButton);
                m_buttonSlash.Size = new Size(nWButton, nHButton);
                m_buttonSlash.Text = m_strSlashUpper;
                this.Controls.Add(m_buttonSlash);
            }

            // Load is wired last, once every control exists, because its handler reads the text
            // box and the symbol keys.
            this.Load += new System.EventHandler(KeyboardDialog_Load);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.Menu=mainMenu1;
            this.Text = "Keyboard Dialog";
            this.GotFocus += new System.EventHandler(this.keybdOnFocus);
        }

        /// <summary>
        /// Applies the saved selection fields to the text box and focuses it, so after an on-screen
        /// key the caret or selection is where the last edit left it. Callers must update
        /// m_nSelectionStart and m_nSelectionLength before calling.
        /// </summary>
        private void RefocusTextBox()
        {
            m_textBox.SelectionStart = m_nSelectionStart;
            m_textBox.SelectionLength = m_nSelectionLength;
            m_textBox.Focus();
        }

        /// <summary>
        /// This and the next three helpers each compare the stored mode with one Mode value.
        /// </summary>
        private bool IsAlphaNumeric()
        {
            return m_nMode == KeyboardDialog.Mode.AlphaNumeric;
        }

        private bool IsNumeric()
        {
            return m_nMode == KeyboardDialog.Mode.Numeric;
        }

        private bool IsCombo()
        {
            return m_nMode == KeyboardDialog.Mode.Combo;
        }

        private bool IsComboFilter()
        {
            return m_nMode == KeyboardDialog.Mode.ComboFilter;
        }

        /// <summary>
        /// UsesNumbersOnly and UsesLetters are exact opposites, both decided by Numeric alone. The
        /// layout, the caps setter and the symbol-key setters branch on them.
        /// </summary>
        private bool UsesNumbersOnly()
        {
            return IsNumeric();
        }

        private bool UsesLetters()
        {
            return !IsNumeric();
        }

        /// <summary>
        /// Maps an ID to one of the four bottom buttons and labels it. A null or empty label hides
        /// the button instead. An ID outside the four, such as ButtonNone, returns before any
        /// change. A hidden button is also skipped by Enter in textBox_KeyPress.
        /// </summary>
        private void SetButtonLabel(KeyboardDialog.ButtonID nButton, string strLabel)
        {
            System.Windows.Forms.Button button;

            switch (nButton)
            {
                case KeyboardDialog.ButtonID.ButtonOneID:
                    button = m_buttonOne;
                    break;
                case KeyboardDialog.ButtonID.ButtonTwoID:
                    button = m_buttonTwo;
                    break;
                case KeyboardDialog.ButtonID.ButtonThreeID:
                    button = m_buttonThree;
                    break;
                case KeyboardDialog.ButtonID.ButtonFourID:
                    button = m_buttonFour;
                    break;
                default:
                    return;
            }
            if ((strLabel == null) || (strLabel.Length == 0))
                button.Hide();
            else
            {
                button.Show();
                button.Text = strLabel;
            }
        }

        /// <summary>
        /// Replaces the current selection with strAdd, or inserts it at the caret when nothing is
        /// selected, then moves the caret just past the insert. The selection is read into the
        /// fields first, because the text is rewritten before RefocusTextBox places the caret. For
        /// example, "abc" with "b" selected (start 1, length 1) and strAdd "X" becomes "ac", then
        /// "aXc", with the caret at 2.
        /// </summary>
        private void AddText(string strAdd)
        {
            m_nSelectionLength = m_textBox.SelectionLength;
            m_nSelectionStart = m_textBox.SelectionStart;
            if (m_nSelectionLength > 0)
                m_textBox.Text = m_textBox.Text.Remove(m_nSelectionStart, m_nSelectionLength);
            m_textBox.Text = m_textBox.Text.Insert(m_nSelectionStart, strAdd);
            m_nSelectionStart += strAdd.Length;
            m_nSelectionLength = 0;
            RefocusTextBox();
        }

        /// <summary>
        /// Inserts the label of the given key button through AddText.
        /// </summary>
        private void AddButtonText(System.Windows.Forms.Button button)
        {
            AddText(button.Text);
        }

        /// <summary>
        /// Returns the dialog to its construction state through the public setters, so it can be
        /// used again for another entry. This means no starting selection, caps on, OK and Cancel
        /// showing, buttons three and four hidden, empty text and the default symbol pairs. Caps
        /// only changes if it is currently off, and any regular expression stays as set.
        /// </summary>
        public void RestoreDefaults()
        {

            Selected = false;
            CapsLock = true;
            DefaultButton = KeyboardDialog.ButtonID.ButtonOneID;
            ButtonOne = "OK";
            ButtonTwo = "Cancel";
            ButtonThree = "";
            ButtonFour = "";
            ButtonSpace = "Space";
            EnteredText = "";
            SetButtonAnd("&&", ".");
            SetButtonSlash("/", "?");
        }

        /// <summary>
        /// Stores the upper and lower strings for the And key. Both must be non-empty, and numeric
        /// mode ignores the call. The label is not refreshed here; it changes at Load or on the
        /// next caps toggle.
        /// </summary>
        public void SetButtonAnd(string strUpper, string strLower)
        {
            if (UsesLetters() && (strUpper.Length > 0) && (strLower.Length > 0))
            {
                m_strAndUpper = strUpper;
                m_strAndLower = strLower;
            }
        }

        /// <summary>
        /// Follows the same rules as SetButtonAnd. The Slash key inserts its label exactly as
        /// shown, with no ampersand handling.
        /// </summary>
        public void SetButtonSlash(string strUpper, string strLower)
        {
            if (UsesLetters() && (strUpper.Length > 0) && (strLower.Length > 0))
            {
                m_strSlashUpper = strUpper;
                m_strSlashLower = strLower;
            }
        }

        /// <summary>
        /// Sets a pattern that ButtonOne_Click checks the text against before closing, plus the
        /// message shown when the check fails. An empty pattern turns the check off.
        /// </summary>
        public void SetRegularExpression(string strRegularExpression, string strMessage)
        {
            m_strRegularExpression = strRegularExpression;
            m_strRegularExpressionMessage = strMessage;
        }

        /// <summary>
        /// Runs when the form is loaded. It labels the symbol keys for the current caps state, then
        /// either selects the whole text (when Selected was set true) or puts the caret at the end.
        /// It then clears m_bLoading and focuses the text box, so text and caps set by the caller
        /// before showing are already in place.
        /// </summary>
        private void KeyboardDialog_Load(object sender, EventArgs e)
        {

            if (UsesLetters())
                if (m_bCapsLock)
                {
                    m_buttonAnd.Text = m_strAndUpper;
                    m_buttonSlash.Text = m_strSlashUpper;
                }
                else
                {
                    m_buttonAnd.Text = m_strAndLower;
                    m_buttonSlash.Text = m_strSlashLower;
                }

            if (m_bStartSelected)
            {
                m_nSelectionStart = 0;
                m_nSelectionLength = m_textBox.Text.Length;
            }
            else
            {
                m_nSelectionStart = m_textBox.Text.Length;
                m_nSelectionLength = 0;
            }
            m_bLoading = false;
            RefocusTextBox();
            // Sets the cursor back to the default once the dialog is ready.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Treats Enter in the text box as a press of the chosen default button, but only if that
        /// button is visible. All other keys pass through to the text box. The button handlers are
        /// called with null event arguments, which they never read.
        /// </summary>
        private void textBox_KeyPress(object source, KeyPressEventArgs e)
        {
            if (e.KeyChar != '\r')
                return;
            switch (m_nDefaultButton)
            {
                case ButtonID.ButtonOneID:
                    if (m_buttonOne.Visible)
                        ButtonOne_Click(source, null);
                    break;
                case ButtonID.ButtonTwoID:
                    if (m_buttonTwo.Visible)
                        ButtonTwo_Click(source, null);
                    break;
                case ButtonID.ButtonThreeID:
                    if (m_buttonThree.Visible)
                        ButtonThree_Click(source, null);
                    break;
                case ButtonID.ButtonFourID:
                    if (m_buttonFour.Visible)
                        ButtonFour_Click(source, null);
                    break;
            }
        }

        /// <summary>
        /// Flips the caps state and relabels every letter key. nCaseChange is 0 or 32, the code of
        /// a space. Going from off to on subtracts 32 from each lower-case letter, so 'a' (97)
        /// becomes 'A' (65). Going from on to off subtracts 0 and leaves the letters lower case.
        /// Letter keys insert their label, so the labels alone decide the typed case. The CapsLock
        /// setter also calls this, with null arguments.
        /// </summary>
        private void ButtonCapsLock_Click(object source, EventArgs e)
        {
            char nCaseChange = '\0';

            if (!m_bCapsLock)
                nCaseChange = ' ';

            m_bCapsLock = !m_bCapsLock;

            m_buttonA.Text = new string((char)('a' - nCaseChange), 1);
            m_buttonB.Text = new string((char)('b' - nCaseChange), 1);
            m_buttonC.Text = new string((char)('c' - nCaseChange), 1);
            m_buttonD.Text = new string((char)('d' - nCaseChange), 1);
            m_buttonE.Text = new string((char)('e' - nCaseChange), 1);
            m_buttonF.Text = new string((char)('f' - nCaseChange), 1);
            m_buttonG.Text = new string((char)('g' - nCaseChange), 1);
            m_buttonH.Text = new string((char)('h' - nCaseChange), 1);
            m_buttonI.Text = new string((char)('i' - nCaseChange), 1);
            m_buttonJ.Text = new string((char)('j' - nCaseChange), 1);
            m_buttonK.Text = new string((char)('k' - nCaseChange), 1);
            m_buttonL.Text = new string((char)('l' - nCaseChange), 1);
            m_buttonM.Text = new string((char)('m' - nCaseChange), 1);
            m_buttonN.Text = new string((char)('n' - nCaseChange), 1);
            m_buttonO.Text = new string((char)('o' - nCaseChange), 1);
            m_buttonP.Text = new string((char)('p' - nCaseChange), 1);
            m_buttonQ.Text = new string((char)('q' - nCaseChange), 1);
            m_buttonR.Text = new string((char)('r' - nCaseChange), 1);
            m_buttonS.Text = new string((char)('s' - nCaseChange), 1);
            m_buttonT.Text = new string((char)('t' - nCaseChange), 1);
            m_buttonU.Text = new string((char)('u' - nCaseChange), 1);
            m_buttonV.Text = new string((char)('v' - nCaseChange), 1);
            m_buttonW.Text = new string((char)('w' - nCaseChange), 1);
            m_buttonX.Text = new string((char)('x' - nCaseChange), 1);
            m_buttonY.Text = new string((char)('y' - nCaseChange), 1);
            m_buttonZ.Text = new string((char)('z' - nCaseChange), 1);

            if (m_bCapsLock)
            {
                m_buttonAnd.Text = m_strAndUpper;
                m_buttonSlash.Text = m_strSlashUpper;
            }
            else
            {
                m_buttonAnd.Text = m_strAndLower;
                m_buttonSlash.Text = m_strSlashLower;
            }

            // While loading, before the Load handler has run, the selection fields are left alone
            // because Load sets them. Afterwards the current selection is saved and restored, so a
            // caps press keeps the caret where it was.
            if (!m_bLoading)
            {
                m_nSelectionLength = m_textBox.SelectionLength;
                m_nSelectionStart = m_textBox.SelectionStart;
                RefocusTextBox();
            }
        }

        /// <summary>
        /// The sender must be a Button; its Text is inserted.
        /// </summary>
        private void ButtonKey_Click(object source, EventArgs e)
        {
            AddButtonText((System.Windows.Forms.Button)source);
        }

        /// <summary>
        /// Turns the displayed "&amp;&amp;" back into a single &amp;. Any other label, such as the
        /// lower-case ".", is inserted as shown.
        /// </summary>
        private void ButtonKeyAnd_Click(object source, EventArgs e)
        {
            string strAndCode = m_buttonAnd.Text;
            if (strAndCode.CompareTo("&&") == 0)
                strAndCode = "&";
            AddText(strAndCode);
        }

        private void ButtonKeySlash_Click(object source, EventArgs e)
        {
            AddText(m_buttonSlash.Text);
        }

        /// <summary>
        /// Empties the text and puts the caret at the start.
        /// </summary>
        private void ButtonClear_Click(object source, EventArgs e)
        {
            m_textBox.Text = "";
            m_nSelectionStart = 0;
            m_nSelectionLength = 0;
            RefocusTextBox();
        }

        /// <summary>
        /// Deletes the selection if there is one, otherwise the character before the caret. For
        /// example, "abc" with the caret at 3 becomes "ab" with the caret at 2. With the caret at 0
        /// and no selection, or with empty text, the text is unchanged and only focus returns.
        /// </summary>
        private void ButtonBackspace_Click(object source, EventArgs e)
        {
            string strOldString = m_textBox.Text;
            m_nSelectionLength = m_textBox.SelectionLength;
            m_nSelectionStart = m_textBox.SelectionStart;
            if (strOldString.Length > 0)
                if (m_nSelectionLength > 0)
                {
                    m_textBox.Text = strOldString.Remove(m_nSelectionStart, m_nSelectionLength);
                    m_nSelectionLength = 0;
                }
                else if (m_nSelectionStart > 0)
                {
                    m_textBox.Text = strOldString.Remove(m_nSelectionStart - 1, 1);
                    m_nSelectionStart--;
                    m_nSelectionLength = 0;
                }
            RefocusTextBox();
        }

        private void ButtonSpace_Click(object source, EventArgs e)
        {
            // Inserts a single space like any key, replacing a selection if there is one.
            AddText(" ");
        }

        /// <summary>
        /// Only the first button is checked against the pattern. When a pattern is set and
        /// EnteredText has no match, the message is shown and the dialog stays open with focus back
        /// in the text box. Regex.IsMatch finds a match anywhere in the text, so only a pattern
        /// anchored with ^ and $ constrains the whole entry.
        /// </summary>
        private void ButtonOne_Click(object source, EventArgs e)
        {
            if (m_strRegularExpression.Length > 0)
            {
                if (Regex.IsMatch(EnteredText, m_strRegularExpression) == false)
                {
                    MessageBox.Show(m_strRegularExpressionMessage);
                    m_textBox.Focus();
                    return;
                }
            }
            m_nLastButton = ButtonID.ButtonOneID;
            // Setting DialogResult closes a modal form. All four buttons report OK, so callers
            // tell them apart with LastButton.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Records the second button. Like the others, it returns OK, so the caller reads
        /// LastButton.
        /// </summary>
        private void ButtonTwo_Click(object source, EventArgs e)
        {
            m_nLastButton = ButtonID.ButtonTwoID;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Records the third button, which can only be pressed once it has a label.
        /// </summary>
        private void ButtonThree_Click(object source, EventArgs e)
        {
            m_nLastButton = ButtonID.ButtonThreeID;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Records the fourth button, which can only be pressed once it has a label.
        /// </summary>
        private void ButtonFour_Click(object source, EventArgs e)
        {
            m_nLastButton = ButtonID.ButtonFourID;
            DialogResult = DialogResult.OK;
        }
        #endregion

        /// <summary>
        /// This property is write-only and only the Load handler reads it, so it must be set before
        /// the dialog is shown.
        /// </summary>
        public bool Selected
        {
            set { m_bStartSelected = value; }
        }

        /// <summary>
        /// Toggles through the caps handler only when the value differs, so the letter labels and
        /// symbol keys stay in step with m_bCapsLock. Numeric mode ignores it.
        /// </summary>
        public bool CapsLock
        {
            set
            {
                if (UsesLetters() && (value != m_bCapsLock))
                    ButtonCapsLock_Click(null, null);
            }
        }

        /// <summary>
        /// Chooses which bottom button Enter triggers. Setting it does not make that button
        /// visible.
        /// </summary>
        public ButtonID DefaultButton
        {
            set { m_nDefaultButton = value; }
        }

        /// <summary>
        /// A null or empty value hides the button; any other value shows it with that label.
        /// </summary>
        public string ButtonOne
        {
            set { SetButtonLabel(ButtonID.ButtonOneID, value); }
        }

        public string ButtonTwo
        {
            set { SetButtonLabel(ButtonID.ButtonTwoID, value); }
        }

        public string ButtonThree
        {
            set { SetButtonLabel(ButtonID.ButtonThreeID, value); }
        }

        public string ButtonFour
        {
            set { SetButtonLabel(ButtonID.ButtonFourID, value); }
        }

        /// <summary>
        /// A null or empty label hides the Space key. Any other value shows it with that label,
        /// even in numeric mode, where construction hid it.
        /// </summary>
        public string ButtonSpace
        {
            set
            {
                if ((value == null) || (value.Length == 0))
                    m_buttonSpace.Hide();
                else
                {
                    m_buttonSpace.Show();
                    m_buttonSpace.Text = value;
                }
            }
        }

        /// <summary>
        /// Sets the background colour of the entry box.
        /// </summary>
        public Color TextBoxColor
        {
            set { m_textBox.BackColor = value; }
        }

        /// <summary>
        /// Starts as ButtonOneID and changes only when a bottom button press closes the dialog. A
        /// ButtonOne press rejected by the pattern leaves it unchanged.
        /// </summary>
        public ButtonID LastButton
        {
            get { return m_nLastButton; }
        }

        /// <summary>
        /// Reads and writes the text box directly. Text set before showing is kept, and the Load
        /// handler then places the caret or selection over it.
        /// </summary>
        public string EnteredText
        {
            get { return m_textBox.Text; }
            set { m_textBox.Text = value; }
        }

        // Members Data
        // Zero button
        private System.Windows.Forms.Button m_button0;

        // One button
        private System.Windows.Forms.Button m_button1;

        // Two button
        private System.Windows.Forms.Button m_button2;

        // Three button
        private System.Windows.Forms.Button m_button3;

        // Four button
        private System.Windows.Forms.Button m_button4;

        // Five button
        private System.Windows.Forms.Button m_button5;

        // Six button
        private System.Windows.Forms.Button m_button6;

        // Seven button
        private System.Windows.Forms.Button m_button7;

        // Eight button
        private System.Windows.Forms.Button m_button8;

        // Nine button
        private System.Windows.Forms.Button m_button9;

        // Q button
        private System.Windows.Forms.Button m_buttonQ;

        // W button
        private System.Windows.Forms.Button m_buttonW;

        // E button
        private System.Windows.Forms.Button m_buttonE;

        // R button
        private System.Windows.Forms.Button m_buttonR;

        // T button
        private System.Windows.Forms.Button m_buttonT;

        // Y button
        private System.Windows.Forms.Button m_buttonY;

        // U button
        private System.Windows.Forms.Button m_buttonU;

        // I button
        private System.Windows.Forms.Button m_buttonI;

        // O button
        private System.Windows.Forms.Button m_buttonO;

        // P button
        private System.Windows.Forms.Button m_buttonP;

        // A button
        private System.Windows.Forms.Button m_buttonA;

        // S button
        private System.Windows.Forms.Button m_buttonS;

        // D button
        private System.Windows.Forms.Button m_buttonD;

        // F button
        private System.Windows.Forms.Button m_buttonF;

        // G button
        private System.Windows.Forms.Button m_buttonG;

        // H button
        private System.Windows.Forms.Button m_buttonH;

        // J button
        private System.Windows.Forms.Button m_buttonJ;

        // K button
        private System.Windows.Forms.Button m_buttonK;

        // L button
        private System.Windows.Forms.Button m_buttonL;

        // And Key button
        private System.Windows.Forms.Button m_buttonAnd;

        // Z button
        private System.Windows.Forms.Button m_buttonZ;

        // X button
        private System.Windows.Forms.Button m_buttonX;

        // C button
        private System.Windows.Forms.Button m_buttonC;

        // V button
        private System.Windows.Forms.Button m_buttonV;

        // B button
        private System.Windows.Forms.Button m_buttonB;

        // N button
        private System.Windows.Forms.Button m_buttonN;

        // M button
        private System.Windows.Forms.Button m_buttonM;

        // Slash button
        private System.Windows.Forms.Button m_buttonSlash;

        // Button 1
        private System.Windows.Forms.Button m_buttonOne;

        // Button 2
        private System.Windows.Forms.Button m_buttonTwo;

        // Button 3
        private System.Windows.Forms.Button m_buttonThree;

        // Button 4
        private System.Windows.Forms.Button m_buttonFour;

        // Edit control
        private System.Windows.Forms.TextBox m_textBox;

        // Clear button
        private System.Windows.Forms.Button m_buttonClear;

        // Backspace button
        private System.Windows.Forms.Button m_buttonBackspace;

        // Space button
        private System.Windows.Forms.Button m_buttonSpace;

        // Period button (numeric entry only)
        private System.Windows.Forms.Button m_buttonPeriod;

        // Zero, Zero button (numeric entry only)
        private System.Windows.Forms.Button m_button00;

        // Zero, Zero, Zero button (numeric entry only)
        private System.Windows.Forms.Button m_button000;

        // Hyphen button (numeric entry only)
        private System.Windows.Forms.Button m_buttonHyphen;

        // CapsLock button
        private System.Windows.Forms.Button m_buttonCapsLock;

        // Pointer to our real MainMenu instance
        private System.Windows.Forms.MainMenu mainMenu1;

        /// <summary>
        /// The layout chosen at construction. The controls built for it are fixed, so changing it
        /// later would not rebuild them.
        /// </summary>
        private KeyboardDialog.Mode m_nMode;
        /// <summary>
        /// The bottom button whose press last closed the dialog.
        /// </summary>
        private KeyboardDialog.ButtonID m_nLastButton;
        /// <summary>
        /// The bottom button that Enter in the text box triggers.
        /// </summary>
        private KeyboardDialog.ButtonID m_nDefaultButton;
        /// <summary>
        /// True shows upper-case letters and the upper symbol strings. Only ButtonCapsLock_Click
        /// flips it.
        /// </summary>
        private bool m_bCapsLock;
        /// <summary>
        /// The And and Slash label pairs for each caps state, applied by the Load and caps
        /// handlers.
        /// </summary>
        private string m_strAndUpper;
        private string m_strAndLower;
        private string m_strSlashUpper;
        private string m_strSlashLower;
        /// <summary>
        /// The saved caret position and selection length. They are kept across edits because the
        /// text is rewritten before RefocusTextBox restores the caret.
        /// </summary>
        private int m_nSelectionStart;
        private int m_nSelectionLength;
        /// <summary>
        /// True from InitializeDialog until the Load handler finishes. Caps toggles in that window
        /// skip the selection bookkeeping.
        /// </summary>
        private bool m_bLoading;
        /// <summary>
        /// Set through Selected. Decides in the Load handler whether the text starts fully
        /// selected.
        /// </summary>
        private bool m_bStartSelected;
        /// <summary>
        /// An empty pattern means the first button closes without any check.
        /// </summary>
        private string m_strRegularExpression;
        private string m_strRegularExpressionMessage;
        /// <summary>
        /// The requested client size, from which every control position is worked out.
        /// </summary>
        private Size m_Size;

        /// <summary>
        /// When the form itself gets focus, passes it on to the text box so that typing goes there.
        /// </summary>
        private void keybdOnFocus(object sender, EventArgs e)
        {
            m_textBox.Focus();
        }
    }
}
