/*
 * The trial and the unlock code, through registration's own start() and the registry
 * it keeps, the forms answered as a user would.
 */
using System;
using System.Windows.Forms;
using AssetTrack;
using Xunit;

public class RegistrationTests
{
	/// <summary>
	/// Reads a value from the program's "Asset Track" key under LocalMachine. The registry returns
	/// a stored DWORD as an int, and the unchecked cast keeps its bits as a uint, so -1 reads as
	/// 4294967295.
	/// </summary>
	static uint Read(string strName)
	{
		return unchecked((uint)(int)Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Asset Track").GetValue(strName));
	}

	/// <summary>
	/// Queues the window steps before start() so the driver's timer is already running while
	/// start() shows its modal dialogs. Done then fails the test if any step was never taken or an
	/// unqueued dialog appeared.
	/// </summary>
	static bool StartWith(params object[] steps)
	{
		Global.Initialize();
		Ui.Steps(steps);
		bool bStarted = Global.Registration.start();
		Ui.Done();
		return bStarted;
	}

	/// <summary>
	/// Continues past the Subscribe window and agrees to the terms, so a test begins from a running
	/// trial.
	/// </summary>
	static bool TakeTheTrial()
	{
		return StartWith("Subscribe", Ui.Press("Continue"), "Terms", Ui.Press("Agree"));
	}

	[Fact]
	public void TheTrialStartsOnAgreeingAndTheNextStartOnlyNags()
	{
		Ui.Fresh();
		string strRegId = null;
		// Disagreeing makes start() return false, and no License value is written.
		Assert.False(StartWith("Subscribe", Ui.Press("Continue"), "Terms", Ui.Press("Disagree")));
		Assert.Null(Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Asset Track").GetValue("License"));

		Assert.True(StartWith("Subscribe", (Action<Form>)(f => { strRegId = Ui.Field<Label>(f, "RegIdLabel").Text; Ui.Click(f, "Continue"); }),
			"Terms", Ui.Press("Agree")));
		Assert.Equal(1u, Read("License"));
		// D1 and D2 hold the high and low 32 bits of the trial's UTC file time. Because Read
		// returns uint, D2 adds without sign extension: D1 = 1 and D2 = 5 give 4294967301.
		long lStart = ((long)Read("D1") << 32) + Read("D2");
		Assert.True((DateTime.UtcNow - DateTime.FromFileTimeUtc(lStart)).TotalMinutes < 1);
		// The label must show nine two-character groups separated by " : ".
		Assert.Matches("^RegId: ([0-9A-HCDEF]{2} : ){8}[0-9A-HCDEF]{2}$", strRegId);

		// Once the trial is running, only Subscribe appears, with the same RegId. A Terms dialog
		// here would fail the test as an unexpected window.
		Assert.True(StartWith("Subscribe", (Action<Form>)(f => { Assert.Equal(strRegId, Ui.Field<Label>(f, "RegIdLabel").Text); Ui.Click(f, "Continue"); })));
	}

	[Fact]
	public void QuittingAtTheNagEndsTheProgram()
	{
		Ui.Fresh();
		Assert.True(TakeTheTrial());
		Assert.False(StartWith("Subscribe", Ui.Press("Quit")));
	}

	[Fact]
	public void AfterFourteenDaysTheTrialIsOver()
	{
		Ui.Fresh();
		Assert.True(TakeTheTrial());
		// Backdates the trial start by 15 days, split into high and low halves the same way D1 and
		// D2 are read back.
		long lStart = DateTime.UtcNow.AddDays(-15).ToFileTimeUtc();
		Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Asset Track");
		key.SetValue("D1", unchecked((int)(lStart >> 32)));
		key.SetValue("D2", unchecked((int)(lStart & 0xFFFFFFFF)));
		key.Close();

		// An expired trial shows an "Asset Track" dialog after Continue and then refuses to start.
		// It sets DE, and the second start is refused the same way.
		Assert.False(StartWith("Subscribe", Ui.Press("Continue"), "Asset Track", Ui.Answer(DialogResult.OK)));
		Assert.Equal(1u, Read("DE"));
		Assert.False(StartWith("Subscribe", Ui.Press("Continue"), "Asset Track", Ui.Answer(DialogResult.OK)));
	}

	[Fact]
	public void AWrongUnlockCodeIsRefusedAndLocksTheProgram()
	{
		Ui.Fresh();
		Assert.True(TakeTheTrial());
		Action<Form> typeCode = f => { Ui.Field<TextBox>(f, "CodeText").Text = "12345"; Ui.Click(f, "OK"); };
		// After a wrong code, a message box appears and the unlock form returns; Cancel goes back
		// to Subscribe. Even after Continue, start() returns false and P becomes 1.
		Assert.False(StartWith("Subscribe", Ui.Press("Unlock"), "Unlock Code", typeCode, "MessageBoxForm", Ui.Answer(DialogResult.OK),
			"Unlock Code", Ui.Press("Cancel"), "Subscribe", Ui.Press("Continue")));
		Assert.Equal(1u, Read("P"));
		// With P set, start() fails without showing any window, since no step is queued.
		Assert.False(StartWith());
	}

	[Fact]
	public void SubscribeShowsTheCodeEntryAndCancelReturnsHome()
	{
		Ui.FreshDatabase();
		Assert.True(TakeTheTrial());
		// The home form is built but not shown. Its menuItem7 opens the unlock form, and Cancel
		// leaves home visible.
		MainForm home = new MainForm();
		string strRegId = null;
		Ui.Steps("Unlock Code", (Action<Form>)(f => { strRegId = Ui.Field<Label>(f, "RegIdLabel").Text; Ui.Click(f, "Cancel"); }));
		Ui.Field<MenuItem>(home, "menuItem7").PerformClick();
		Ui.Done();
		Assert.StartsWith("RegId: ", strRegId);
		Assert.True(home.Visible);
		home.Close();
	}
}
