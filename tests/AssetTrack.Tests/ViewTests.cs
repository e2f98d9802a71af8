/*
 * The list of assets (ViewForm), editing from it, and the preferences.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AssetTrack;
using Xunit;

public class ViewTests
{
	/// <summary>
	/// Adds assets of a location, department and description each, as the program stores them.
	/// </summary>
	internal static void AddAssets(params string[] values)
	{
		// Takes values three at a time as location, department and description. The description
		// goes in as the record's second argument, ahead of location and department.
		for (int i = 0; i < values.Length; i += 3)
			Assert.True(new AssetRecord("Unfiled", values[i + 2], values[i], values[i + 1], "", "", "", "", "", "", false).InsertRecord());
	}

	/// <summary>
	/// Pumps pending messages so newly shown forms are listed, then returns the last visible form
	/// of type T. Fails if there is none.
	/// </summary>
	internal static T Shown<T>() where T : Form
	{
		Application.DoEvents();
		T found = null;
		foreach (Form f in Application.OpenForms)
			if (f is T && f.Visible)
				found = (T)f;
		Assert.NotNull(found);
		return found;
	}

	/// <summary>
	/// Rows gives the list's rows as its columns show them, joined by " | ".
	/// </summary>
	internal static List<string> Rows(ViewForm view)
	{
		// The row count comes from the binding context of the grid's data source, so it counts the
		// rows the grid is bound to. The column count comes from its first table style, and each
		// cell's text comes from the grid's indexer.
		DataGridNoResize grid = Ui.Field<DataGridNoResize>(view, "AssetGrid");
		List<string> rows = new List<string>();
		int nColumns = grid.TableStyles[0].GridColumnStyles.Count;
		for (int r = 0; r < grid.BindingContext[grid.DataSource].Count; r++)
		{
			string[] cells = new string[nColumns];
			for (int c = 0; c < nColumns; c++)
				cells[c] = grid[r, c].ToString();
			rows.Add(string.Join(" | ", cells));
		}
		return rows;
	}

	internal static AssetForm Open(ViewForm view, int nRow)
	{
		// Selecting a row and tapping Open hides the list while the asset form is shown.
		Ui.Field<DataGridNoResize>(view, "AssetGrid").CurrentRowIndex = nRow;
		Ui.Click(view, "Open");
		Assert.False(view.Visible);
		return Shown<AssetForm>();
	}

	[Fact]
	public void ViewAllListsEveryAssetInTheChosenFormatAndOrder()
	{
		Ui.FreshDatabase();
		MainForm home = new MainForm();
		// With no assets, View All shows a dialog with that title instead of the list.
		Ui.Steps("View All", Ui.Answer(DialogResult.OK));
		Ui.Click(home, "View All");
		Ui.Done();

		AddAssets("Office", "Sales", "Desk", "Hall", "Admin", "Chair", "office", "Admin", "Lamp");
		Ui.Click(home, "View All");
		ViewForm view = Shown<ViewForm>();
		// By default each row shows location/department, then the description.
		Assert.Equal(new string[] { "Hall/Admin | Chair", "Office/Sales | Desk", "office/Admin | Lamp" }, Rows(view));

		Ui.Steps("Show Options", (Action<Form>)(f =>
		{
			// Sorting by department and then description, with Sort2Check set, gives Admin before
			// Sales, and within Admin, Lamp before Chair. So the check makes the second key
			// descending.
			Ui.Field<ComboBox>(f, "DisplayCombo").SelectedIndex = (int)Values.DisplayType.DisplayDescLocDept;
			Ui.Field<ComboBox>(f, "Sort1Combo").SelectedIndex = (int)Values.SortType.SortDept;
			Ui.Field<ComboBox>(f, "Sort2Combo").SelectedIndex = (int)Values.SortType.SortDesc;
			Ui.Field<CheckBox>(f, "Sort2Check").Checked = true;
			Ui.Click(f, "OK");
		}));
		Ui.Field<MenuItem>(view, "menuItem2").PerformClick();
		Ui.Done();
		Assert.Equal(new string[] { "Lamp | office/Admin", "Chair | Hall/Admin", "Desk | Office/Sales" }, Rows(view));

		Ui.Steps("Show Options", (Action<Form>)(f =>
		{
			Ui.Field<ComboBox>(f, "DisplayCombo").SelectedIndex = (int)Values.DisplayType.DisplayDesc;
			// Choosing no first sort disables the second combo, and Sort2 is stored as SortNone as
			// well.
			Ui.Field<ComboBox>(f, "Sort1Combo").SelectedIndex = (int)Values.SortType.SortNone;
			Assert.False(Ui.Field<ComboBox>(f, "Sort2Combo").Enabled);
			Ui.Click(f, "OK");
		}));
		Ui.Field<MenuItem>(view, "menuItem2").PerformClick();
		Ui.Done();
		Assert.Equal(Values.SortType.SortNone, Global.Values.Sort2);
		Assert.Equal(3, Rows(view).Count);
		Assert.DoesNotContain("/", string.Join("", Rows(view)));

		// A new Values reads back the saved choices: description only, and no sort, which gives an
		// empty ORDER BY string.
		Global.Values = new Values();
		Global.Values.Initialize();
		Assert.Equal(Values.DisplayType.DisplayDesc, Global.Values.Show);
		Assert.Equal("", Global.Values.SortQueryString);
		Global.Values.Sort1 = Values.SortType.SortCat;
		Global.Values.Sort1Desc = true;
		// Each sort key maps to a column (category to c.colCat, creation to a.colCreated) with
		// DESC or ASC from its flag. The keys are joined by a comma after one ORDER BY.
		Assert.Equal(" ORDER BY c.colCat DESC", Global.Values.SortQueryString);
		Global.Values.Sort2 = Values.SortType.SortCreated;
		Global.Values.Sort2Desc = false;
		Assert.Equal(" ORDER BY c.colCat DESC, a.colCreated ASC", Global.Values.SortQueryString);

		Form options = null;
		// Cancelling the options opened from home disposes the options form.
		Ui.Steps("Show Options", (Action<Form>)(f => { options = f; Ui.Click(f, "Cancel"); }));
		Ui.Field<MenuItem>(home, "menuItem2").PerformClick();
		Ui.Done();
		Assert.True(options.IsDisposed);
		home.Close();
	}

	[Fact]
	public void AnAssetOpenedFromTheListIsUpdatedOrDeletedAndTheListComesBack()
	{
		Ui.FreshDatabase();
		AddAssets("Office", "Sales", "Desk", "Hall", "Admin", "Chair");
		ViewForm view = new ViewForm();
		view.Show();

		// Row 1 is Desk because Hall sorts before Office.
		AssetForm edit = Open(view, 1);
		Assert.Equal("Desk", Ui.Field<TextBox>(edit, "DescText").Text);
		Ui.Field<TextBox>(edit, "DescText").Text = "Big desk";
		// Update returns to a refreshed list showing the new description, with the order
		// unchanged.
		Ui.Click(edit, "Update");
		view = Shown<ViewForm>();
		Assert.Equal(new string[] { "Hall/Admin | Chair", "Office/Sales | Big desk" }, Rows(view));

		edit = Open(view, 0);
		Ui.Field<TextBox>(edit, "DescText").Text = "Stool";
		// Cancel drops the change, so the list still shows Chair.
		Ui.Click(edit, "Cancel");
		view = Shown<ViewForm>();
		Assert.Equal("Hall/Admin | Chair", Rows(view)[0]);

		edit = Open(view, 0);
		// Answering No to the delete question keeps the asset form open. Yes deletes the asset,
		// returns to the list and leaves Global.NumAssets at 1.
		Ui.Steps("Delete Asset", Ui.Answer(DialogResult.No));
		Ui.Click(edit, "Delete");
		Ui.Done();
		Assert.True(edit.Visible);
		Ui.Steps("Delete Asset", Ui.Answer(DialogResult.Yes));
		Ui.Click(edit, "Delete");
		Ui.Done();
		Assert.Equal(new string[] { "Office/Sales | Big desk" }, Rows(Shown<ViewForm>()));
		Assert.Equal(1, Global.NumAssets);
	}
}
