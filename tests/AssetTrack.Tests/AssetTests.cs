/*
 * A new asset typed through the on-screen keyboard, saved values,
 * categories, the note, About and Exit, through AssetForm and the classes behind it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using AssetTrack;
using Xunit;

/// <summary>
/// Drives AssetForm the way a user would and then checks what reached the database and the shared
/// lists. Each test begins from a fresh setup because Global holds state that every test reads: the
/// data access, the category list, the saved values and the asset count. A typical test sets up its
/// dialog steps, taps a field, checks the stored AssetRecord, and then closes any form it left
/// open. ShowNew, Tap and Type are the shared helpers. Tap stands in for a finger on a field, and
/// Type sets a keyboard's whole text at once instead of pressing keys.
/// </summary>
public class AssetTests
{
	/// <summary>
	/// Shows the form without blocking and handles pending messages, so its fields are filled in
	/// before the test reads or taps them.
	/// </summary>
	static AssetForm ShowNew()
	{
		AssetForm form = new AssetForm();
		form.Show();
		Application.DoEvents();
		return form;
	}

	/// <summary>
	/// Focusing the text box stands for a tap, and DoEvents lets the form react to the focus before
	/// the test goes on.
	/// </summary>
	static void Tap(AssetForm form, string strField)
	{
		Ui.Field<TextBox>(form, strField).Focus();
		Application.DoEvents();
	}

	/// <summary>
	/// Sets EnteredText before the button named by strButton is used, so one step covers typing a
	/// whole value and leaving with Next, OK, Add or Cancel.
	/// </summary>
	static Action<Form> Type(string strText, string strButton)
	{
		return f => { ((PelnoTor.KeyboardDialog)f).EnteredText = strText; Ui.Click(f, strButton); };
	}

	[Fact]
	public void ANewAssetTypedOnTheKeyboardIsStoredWithEveryValue()
	{
		Ui.FreshDatabase();
		AssetForm form = ShowNew();
		// A new asset starts in the Unfiled category before anything is typed.
		Assert.Equal("Unfiled", Ui.Field<TextBox>(form, "CatText").Text);

		// Description is typed key by key. After the upper-case D, Caps brings up the lower-case
		// keys, so D, Caps, e, s, k gives "Desk". On Location, Add is what later puts Office into
		// the next form's LocCombo.
		Ui.Steps("Description", (Action<Form>)(f => { foreach (string strKey in new string[] { "D", "Caps", "e", "s", "k" }) Ui.Click(f, strKey); Ui.Click(f, "Next"); }),
			"Location", Type("Office", "Add"), "MessageBoxForm", Ui.Answer(DialogResult.OK));
		// The steps are set before the tap because tapping is what brings up the first keyboard.
		Tap(form, "DescText");
		Ui.Done();
		Assert.Equal("Desk", Ui.Field<TextBox>(form, "DescText").Text);
		Assert.Equal("Office", Ui.Field<TextBox>(form, "LocText").Text);

		// Next on each keyboard moves on through Department, Manufacturer, Model, Year, Serial#
		// and TagId, and OK on TagId ends the chain.
		Ui.Steps("Department", Type("Sales", "Next"), "Manufacturer", Type("Acme", "Next"), "Model", Type("D1", "Next"),
			"Year", Type("2001", "Next"), "Serial#", Type("S-9", "Next"), "TagId", Type("T7", "OK"));
		Tap(form, "DeptText");
		Ui.Done();
		Ui.Steps("Model", Type("Changed", "Cancel"));
		Tap(form, "ModelText");
		Ui.Done();
		// Cancel leaves the field as it was, so Model keeps D1 although Changed was entered.
		Assert.Equal("D1", Ui.Field<TextBox>(form, "ModelText").Text);

		// Tools is not a known category, so a second Category dialog asks to confirm it, and OK
		// there takes it.
		Ui.Steps("Category", Type("Tools", "OK"), "Category", Ui.Answer(DialogResult.OK));
		Tap(form, "CatText");
		Ui.Done();
		Ui.Steps("Enter Notes", (Action<Form>)(f => { Ui.Field<TextBox>(f, "NoteText").Text = "under the stairs"; Ui.Click(f, "Done"); }));
		Ui.Click(form, "Note");
		Ui.Done();
		Ui.Field<CheckBox>(form, "FoundCheckBox").Checked = true;
		Ui.Click(form, "Create");
		// Create stores the asset and hides the form.
		Assert.False(form.Visible);

		Assert.Equal(1, Global.NumAssets);
		// The database holds only this one asset, so the SELECT needs no WHERE to find its id.
		AssetRecord record = new AssetRecord(Global.DataAccess.GetGuid("SELECT colId FROM tblAssets"));
		Assert.Equal(new string[] { "Tools", "Desk", "Office", "Sales", "Acme", "D1", "2001", "S-9", "T7", "under the stairs" },
			new string[] { record.Category, record.Description, record.Location, record.Department, record.Manufacturer,
				record.Model, record.Year, record.Serial, record.TagId, record.Note });
		Assert.True(record.Found);
		Assert.Contains("Tools", Global.Categories.DisplayList.ToArray());

		// Clearing LocText and moving the selection from -1 to 0 raises a real selection change,
		// which copies the chosen value back into LocText.
		AssetForm next = ShowNew();
		ComboBox combo = Ui.Field<ComboBox>(next, "LocCombo");
		Assert.Equal(new object[] { "Office" }, ((ArrayList)combo.DataSource).ToArray());
		Ui.Field<TextBox>(next, "LocText").Text = "";
		combo.SelectedIndex = -1;
		combo.SelectedIndex = 0;
		Assert.Equal("Office", Ui.Field<TextBox>(next, "LocText").Text);
		Ui.Click(next, "Cancel");
		// Cancel on the second form stores nothing, so there is still one asset.
		Assert.Equal(1, Global.DataAccess.GetId("SELECT COUNT(*) FROM tblAssets"));
	}

	[Fact]
	public void WithAutoNextTheEnterKeyPressesNext()
	{
		Ui.FreshDatabase();
		Global.Values.AutoNext = true;
		AssetForm form = ShowNew();
		Form keyboard = null;
		// With AutoNext on, an Enter key press ('\r') in the keyboard's text box acts as Next.
		// Year keeps 1999, the keyboard is disposed, and the Serial# keyboard comes up, where
		// Cancel ends the chain.
		Ui.Steps("Year", (Action<Form>)(f => { keyboard = f; ((PelnoTor.KeyboardDialog)f).EnteredText = "1999"; Ui.Call(f, "textBox_KeyPress", f, new KeyPressEventArgs('\r')); }),
			"Serial#", Type("", "Cancel"));
		Tap(form, "YearText");
		Ui.Done();
		Assert.Equal("1999", Ui.Field<TextBox>(form, "YearText").Text);
		Assert.True(keyboard.IsDisposed);
		form.Close();
	}

	[Fact]
	public void ANewCategoryIsOnlyTakenOnConfirmingIt()
	{
		Ui.FreshDatabase();
		AssetForm form = ShowNew();
		// Cancelling the confirmation of a new category leaves Unfiled, and OK on the confirmation
		// takes Garden.
		Ui.Steps("Category", Type("Garden", "OK"), "Category", Ui.Answer(DialogResult.Cancel));
		Tap(form, "CatText");
		Ui.Done();
		Assert.Equal("Unfiled", Ui.Field<TextBox>(form, "CatText").Text);
		Ui.Steps("Category", Type("Garden", "OK"), "Category", Ui.Answer(DialogResult.OK));
		Tap(form, "CatText");
		Ui.Done();
		Form keyboard = null;
		// Typing the known Unfiled needs only one step, with no confirmation.
		Ui.Steps("Category", (Action<Form>)(f => { keyboard = f; Type("Unfiled", "OK")(f); }));
		Tap(form, "CatText");
		Ui.Done();
		Assert.Equal("Unfiled", Ui.Field<TextBox>(form, "CatText").Text);
		Assert.True(keyboard.IsDisposed);
		form.Close();

		// The form was closed without Create, so the Garden taken there is not in the list. A
		// record made with lower-case unfiled adds no category, while setting Category to Garden
		// adds a row, giving two rows with Garden listed before Unfiled.
		AssetRecord record = new AssetRecord("unfiled", "", "", "", "", "", "", "", "", "", false);
		Assert.Equal(new object[] { "Unfiled" }, Global.Categories.DisplayList.ToArray());
		record.Category = "Garden";
		Assert.Equal(new object[] { "Garden", "Unfiled" }, Global.Categories.DisplayList.ToArray());
		Assert.Equal(2, Global.DataAccess.GetId("SELECT COUNT(*) FROM tblCategories"));
	}

	[Fact]
	public void ASavedValueIsAddedOnce()
	{
		Ui.FreshDatabase();
		// Add returns 0 for a new value and 1 for one already there. The empty value also returns
		// 0 but is not stored, so Office, Hall and O'Brien's make three rows.
		Assert.Equal(0, Global.Values.Add(Values.Type.Loc, "Office"));
		Assert.Equal(0, Global.Values.Add(Values.Type.Loc, "Hall"));
		Assert.Equal(1, Global.Values.Add(Values.Type.Loc, "Office"));
		Assert.Equal(0, Global.Values.Add(Values.Type.Loc, ""));
		Assert.Equal(0, Global.Values.Add(Values.Type.Dept, "O'Brien's"));
		Assert.Equal(3, Global.DataAccess.GetId("SELECT COUNT(*) FROM tblValues"));
		// A new Values reads the list back from the database, with Hall before Office.
		Global.Values = new Values();
		Assert.Equal(new object[] { "Hall", "Office" }, Global.Values.GetDisplayList(Values.Type.Loc).ToArray());
	}

	[Fact]
	public void TheNoteIsKeptOnDoneAndClearedOnlyAfterConfirming()
	{
		Ui.Fresh();
		NoteForm note = new NoteForm();
		Assert.NotNull(note.Menu);
		note.Note = "first";
		// Answering No to Delete keeps the note, and Done then takes the text typed in the box,
		// "second".
		Ui.Steps("Enter Notes", (Action<Form>)(f => { Ui.Field<TextBox>(f, "NoteText").Text = "second"; Ui.Click(f, "Delete"); Ui.Click(f, "Done"); }),
			"Delete Note", Ui.Answer(DialogResult.No));
		note.ShowDialog();
		Ui.Done();
		Assert.Equal("second", note.Note);

		note = new NoteForm();
		note.Note = "first";
		// Answering Yes to Delete empties the note.
		Ui.Steps("Enter Notes", Ui.Press("Delete"), "Delete Note", Ui.Answer(DialogResult.Yes));
		note.Show();
		Ui.Done();
		Assert.Equal("", note.Note);
		note.Close();
	}

	[Fact]
	public void AboutOpensFromEveryMenuAndExitEndsTheProgram()
	{
		Ui.FreshDatabase();
		foreach (Form form in new Form[] { new MainForm(), ShowNew(), new FindForm() })
		{
			form.Show();
			Ui.Steps("About", Ui.Press("OK"));
			// menuItem4 opens About on each of the three forms.
			Ui.Field<MenuItem>(form, "menuItem4").PerformClick();
			Ui.Done();
		}
		// The program is started through the Subscribe and Terms screens and MainForm's New. On
		// the New Asset form, menuItem6 ends the program, so no form is left open.
		Ui.Steps("Subscribe", Ui.Press("Continue"), "Terms", Ui.Press("Agree"), "MainForm", Ui.Press("New"),
			"New Asset", (Action<Form>)(f => Ui.Field<MenuItem>(f, "menuItem6").PerformClick()));
		Ui.Start();
		Ui.Done();
		Assert.Empty(Application.OpenForms);
	}
}
