/*
 * Find, through FindForm and FindData.
 */
using System;
using System.Windows.Forms;
using AssetTrack;
using Xunit;

/// <summary>
/// Drives FindForm and checks what a search leads to. Several matches open a ViewForm list, an
/// exact single match opens AssetForm, and no match offers a new asset that carries the search
/// text. FindData is also checked on its own for partial, exact, case-insensitive and quoted
/// searches. The tests share Search and the ViewTests helpers, and they hide the open forms so that
/// the next one shown can be picked out.
/// </summary>
public class FindTests
{
	/// <summary>
	/// The combo index is set from the Values.Type number, so the combo's order must follow the
	/// enum's.
	/// </summary>
	static FindForm Search(string strText, Values.Type nType, bool bExact)
	{
		FindForm find = new FindForm();
		find.Show();
		Ui.Field<TextBox>(find, "SearchText").Text = strText;
		Ui.Field<ComboBox>(find, "InCombo").SelectedIndex = (int)nType;
		Ui.Field<CheckBox>(find, "ExactCheck").Checked = bExact;
		return find;
	}

	[Fact]
	public void FindListsOpensOrOffersANewAsset()
	{
		Ui.FreshDatabase();
		MainForm home = new MainForm();
		// Find on an empty database shows a message, answered with OK.
		Ui.Steps("Find", Ui.Answer(DialogResult.OK));
		Ui.Click(home, "Find");
		Ui.Done();
		ViewTests.AddAssets("Office", "Sales", "Desk", "Hall", "Admin", "Desk lamp", "Hall", "Sales", "Chair");

		Ui.Click(Search("desk", Values.Type.Desc, false), "Find");
		// A partial search for desk matches Desk and Desk lamp, and Hall/Admin comes before
		// Office/Sales in the list.
		Assert.Equal(new string[] { "Hall/Admin | Desk lamp", "Office/Sales | Desk" }, ViewTests.Rows(ViewTests.Shown<ViewForm>()));

		// Every open form is hidden, so only forms shown from here on are visible.
		foreach (Form f in Application.OpenForms)
			f.Hide();
		FindForm find = Search("desk", Values.Type.Desc, true);
		Ui.Click(find, "Find");
		// The exact search for desk matches one asset, so the form closes and that asset opens for
		// editing.
		Assert.False(find.Visible);
		AssetForm edit = ViewTests.Shown<AssetForm>();
		Assert.Equal("Desk", Ui.Field<TextBox>(edit, "DescText").Text);
		Ui.Click(edit, "Update");
		foreach (Form f in Application.OpenForms)
			Assert.False(f.Visible);

		// No asset has Lobby, so Yes to the offer opens New Asset with Lobby already in Location.
		Ui.Steps("Find Assets", Ui.Answer(DialogResult.Yes));
		Ui.Click(Search("Lobby", Values.Type.Loc, false), "Find");
		Ui.Done();
		AssetForm created = ViewTests.Shown<AssetForm>();
		Assert.Equal("New Asset", created.Text);
		Assert.Equal("Lobby", Ui.Field<TextBox>(created, "LocText").Text);
		created.Hide();

		Ui.Steps("Find Assets", Ui.Answer(DialogResult.Yes));
		Ui.Click(Search("", Values.Type.Desc, false), "Find");
		Ui.Done();
		// An empty search matches every asset, three in all.
		Assert.Equal(3, ViewTests.Rows(ViewTests.Shown<ViewForm>()).Count);

		find = Search("Stool", Values.Type.Desc, false);
		Ui.Click(find, "Create");
		Assert.Equal("Stool", Ui.Field<TextBox>(ViewTests.Shown<AssetForm>(), "DescText").Text);
		find = Search("", Values.Type.Desc, false);
		Ui.Click(find, "Back");
		Assert.False(find.Visible);
	}

	[Fact]
	public void DeletingTheLastMatchOfAFoundListReturnsToTheFullList()
	{
		Ui.FreshDatabase();
		ViewTests.AddAssets("Office", "Sales", "Desk", "Hall", "Admin", "Chair", "Hall", "Admin", "Armchair");
		Ui.Click(Search("chair", Values.Type.Desc, false), "Find");
		for (int nLeft = 1; nLeft >= 0; nLeft--)
		{
			AssetForm edit = ViewTests.Open(ViewTests.Shown<ViewForm>(), 0);
			Ui.Steps("Delete Asset", Ui.Answer(DialogResult.Yes));
			Ui.Click(edit, "Delete");
			Ui.Done();
			// The search for chair lists Armchair first, and deleting it leaves Chair. Deleting
			// Chair leaves no match, so the list goes back to every asset, where only Desk is
			// left.
			Assert.Equal(nLeft == 1 ? "Hall/Admin | Chair" : "Office/Sales | Desk", string.Join(", ", ViewTests.Rows(ViewTests.Shown<ViewForm>())));
		}
	}

	[Fact]
	public void FindDataMatchesPartlyOrExactlyAndTakesQuotes()
	{
		Ui.FreshDatabase();
		ViewTests.AddAssets("O'Brien's", "Sales", "Desk", "Hall", "Admin", "Desk lamp");
		// The partial search is case-insensitive, so DESK finds both Desk and Desk lamp.
		Assert.Equal(2, new FindData("DESK", Values.Type.Desc).GetCount());
		FindData exact = new FindData("desk", Values.Type.Desc);
		exact.Exact = true;
		Assert.Equal(1, exact.GetCount());
		Assert.Equal("Desk", new AssetRecord(exact.GetGuid()).Description);
		exact.Text = "Des";
		// An exact search for Des matches nothing, and GetGuid then gives Guid.Empty.
		Assert.Equal(0, exact.GetCount());
		Assert.Equal(Guid.Empty, exact.GetGuid());

		// The apostrophes in o'brien and O'Brien's are taken as text in both partial and exact
		// searches.
		FindData quoted = new FindData("o'brien", Values.Type.Loc);
		Assert.Equal(1, quoted.GetCount());
		Assert.Equal("Desk", new AssetRecord(quoted.GetGuid()).Description);
		quoted.Text = "O'Brien's";
		quoted.Exact = true;
		Assert.Equal(1, quoted.GetCount());
	}
}
