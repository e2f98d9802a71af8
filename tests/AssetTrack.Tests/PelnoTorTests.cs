/*
 * PelnoTor's KeyboardDialog and ListDialog, used as a caller does.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelnoTor;
using Xunit;

/// <summary>
/// Uses ListDialog and KeyboardDialog the way a calling program does, then reads their results.
/// ListDialog is checked for prefix filtering, index mapping, a preselected item and the empty
/// partial list. KeyboardDialog is checked for regular-expression checks and key editing. List
/// builds the same five-name dialog for each list test, and Filter runs the filter handler and
/// checks the items shown.
/// </summary>
public class PelnoTorTests
{
	/// <summary>
	/// The lower-case bert is there to show that filtering ignores case.
	/// </summary>
	static string[] Names = new string[] { "Alice", "Albert", "Bob", "bert", "Carol" };

	static ListDialog List(ListDialog.Mode nMode)
	{
		ListDialog list = new ListDialog(nMode);
		list.Text = "Names";
		list.DataSource = Names;
		list.ButtonOne = "Pick";
		list.ButtonTwo = "Cancel";
		return list;
	}

	static Action<Form> Filter(string strText, params string[] shown)
	{
		return f =>
		{
			Ui.Field<TextBox>(f, "m_textBox").Text = strText;
			// The filter handler is called directly on the dialog, in place of a button press.
			Ui.Call(f, "ButtonFilter_Click", f, EventArgs.Empty);
			Assert.Equal(shown, Ui.Field<ListBox>(f, "m_listBox").Items.Cast<string>());
		};
	}

	[Fact]
	public void FilterNarrowsTheListByItsBeginningAndAPickGivesTheWholeListsIndex()
	{
		ListDialog list = List(ListDialog.Mode.WholeFilterList);
		Ui.Steps("Names", (Action<Form>)(f =>
		{
			Assert.Equal(5, Ui.Field<ListBox>(f, "m_listBox").Items.Count);
			// B matches the starts of Bob and bert but not Albert, which holds b only in the
			// middle.
			Filter("B", "Bob", "bert")(f);
			Ui.Field<ListBox>(f, "m_listBox").SelectedIndex = 1;
		}));
		list.ShowDialog();
		Ui.Done();
		Assert.Equal(ListDialog.ButtonID.ButtonOneID, list.LastButton);
		// bert is item 1 of the filtered list but item 3 of Names, and SelectedIndex gives the
		// whole list's index.
		Assert.Equal(3, list.SelectedIndex);
		Assert.Equal("bert", list.SelectedString);

		list = List(ListDialog.Mode.WholeFilterList);
		Ui.Steps("Names", Ui.Press("Cancel"));
		list.ShowDialog();
		Ui.Done();
		Assert.Equal(ListDialog.ButtonID.ButtonTwoID, list.LastButton);
		// Cancel gives index -1 and an empty string.
		Assert.Equal(-1, list.SelectedIndex);
		Assert.Equal("", list.SelectedString);
	}

	[Fact]
	public void APreselectedItemLeavesTheDialogOpenAndAFilterKeepsIt()
	{
		ListDialog list = List(ListDialog.Mode.WholeFilterList);
		list.SelectedString = "Carol";
		Ui.Steps("Names", (Action<Form>)(f =>
		{
			Assert.Equal("Carol", Ui.Field<ListBox>(f, "m_listBox").SelectedItem);
			Filter("b", "Bob", "bert")(f);
			// The preselected Carol is dropped while a filter hides it and selected again once a
			// filter shows it.
			Assert.Equal(-1, Ui.Field<ListBox>(f, "m_listBox").SelectedIndex);
			Filter("c", "Carol")(f);
			Assert.Equal("Carol", Ui.Field<ListBox>(f, "m_listBox").SelectedItem);
			Ui.Click(f, "Pick");
		}));
		list.ShowDialog();
		Ui.Done();
		Assert.Equal("Carol", list.SelectedString);
	}

	[Fact]
	public void APartialListIsEmptyUntilGet()
	{
		ListDialog list = List(ListDialog.Mode.PartialList);
		Ui.Steps("Names", (Action<Form>)(f =>
		{
			Assert.Equal(0, Ui.Field<ListBox>(f, "m_listBox").Items.Count);
			// A partial list stays empty until Get, and Get with empty text still shows nothing.
			Filter("", new string[0])(f);
			Filter("al", "Alice", "Albert")(f);
			Ui.Field<ListBox>(f, "m_listBox").SelectedIndex = 1;
		}));
		list.ShowDialog();
		Ui.Done();
		Assert.Equal("Albert", list.SelectedString);
	}

	[Fact]
	public void TheRegularExpressionRefusesATextAndThenAcceptsOne()
	{
		KeyboardDialog keyboard = new KeyboardDialog(KeyboardDialog.Mode.Numeric, new Size(240, 268));
		keyboard.Text = "PIN";
		keyboard.SetRegularExpression("^[0-9]{4}$", "Enter four digits.");
		Ui.Steps("PIN", (Action<Form>)(f =>
		{
			// 1, 2 and 000 give 12000, five digits, which fails the expression, so OK leaves the
			// dialog open and a message is shown.
			foreach (string strKey in new string[] { "1", "2", "000", "OK" })
				Ui.Click(f, strKey);
			Assert.True(f.Visible);
			// Backspace leaves 1200, which passes on OK.
			Ui.Click(f, "Backspace");
			Ui.Click(f, "OK");
		}), "MessageBoxForm", Ui.Answer(DialogResult.OK));
		keyboard.ShowDialog();
		Ui.Done();
		Assert.Equal("1200", keyboard.EnteredText);
		Assert.Equal(KeyboardDialog.ButtonID.ButtonOneID, keyboard.LastButton);
	}

	[Fact]
	public void CapsClearSpaceAndTheButtonsOfTheAlphabeticKeyboard()
	{
		KeyboardDialog keyboard = new KeyboardDialog(KeyboardDialog.Mode.AlphaNumeric, new Size(240, 268));
		keyboard.Text = "Name";
		keyboard.ButtonThree = "Add";
		keyboard.EnteredText = "old";
		Ui.Steps("Name", (Action<Form>)(f =>
		{
			Ui.Click(f, "Clear");
			// Starting from cleared text, A, Caps and b give Ab. Then ". " and a second Caps bring
			// back the upper-case keys, C is removed by Backspace, and D and / end the text as
			// "Ab. D/".
			foreach (string strKey in new string[] { "A", "Caps", "b", ".", "Space", "Caps", "C", "Backspace", "D", "/" })
				Ui.Click(f, strKey);
			Ui.Click(f, "Add");
		}));
		keyboard.ShowDialog();
		Ui.Done();
		Assert.Equal("Ab. D/", keyboard.EnteredText);
		Assert.Equal(KeyboardDialog.ButtonID.ButtonThreeID, keyboard.LastButton);
	}
}
