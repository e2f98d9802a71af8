/*
 * The start: SQL CE check, splash, registration, home screen, first-start database.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AssetTrack;
using FenriRio;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartCreatesTheDatabaseAndTheNextReusesIt()
	{
		Ui.Fresh();
		// The database object is taken before the start, so the step can read what the program
		// creates in the working folder.
		DataAccess data = Global.DataAccess;
		// The first start creates AssetTrack\ATData.sdf with the category Unfiled and an empty
		// tblValues. The step adds one asset and opens the list, and menuItem6 on the list lets
		// Main return.
		Ui.Steps("Subscribe", Ui.Press("Continue"), "Terms", Ui.Press("Agree"), "MainForm", (Action<Form>)(f =>
		{
			Assert.True(File.Exists("AssetTrack\\ATData.sdf"));
			Assert.Equal("Unfiled", data.ReadString("SELECT colCat FROM tblCategories"));
			Assert.Equal(0, data.GetId("SELECT COUNT(*) FROM tblValues"));
			Assert.True(new AssetRecord("Unfiled", "Desk", "", "", "", "", "", "", "", "", false).InsertRecord());
			Ui.Click(f, "View All");
		}), "ViewForm", (Action<Form>)(f => Ui.Field<MenuItem>(f, "menuItem6").PerformClick()));
		Ui.Start();
		Ui.Done();

		// The second start shows only Subscribe and home. One asset still being counted shows the
		// database was reused, not recreated.
		Ui.Steps("Subscribe", Ui.Press("Continue"), "MainForm", Ui.Press("Exit"));
		Ui.Start();
		Ui.Done();
		Assert.Equal(1, data.GetId("SELECT COUNT(*) FROM tblAssets"));
	}

	[Fact]
	public void WithoutTheSqlCeInstallMarkTheProgramRefusesToStart()
	{
		Ui.Fresh();
		// With Instl set to 0 the program shows SQLCE Not Found and creates no AssetTrack folder.
		Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Apps\\Microsoft SQLCE 2.0").SetValue("Instl", 0);
		Ui.Steps("SQLCE Not Found", Ui.Answer(DialogResult.OK));
		Ui.Start();
		Ui.Done();
		Assert.False(Directory.Exists("AssetTrack"));

		// Even with that CAB file present, the program still refuses in the same way.
		File.WriteAllText("\\Program Files\\AssetTrack\\sqlce.wce4.armv4.CAB", "");
		Ui.Steps("SQLCE Not Found", Ui.Answer(DialogResult.OK));
		Ui.Start();
		Ui.Done();
		Assert.False(Directory.Exists("AssetTrack"));
	}
}
