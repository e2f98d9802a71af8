/*
 * Test helpers: a fresh working folder, database and registry for the program in each test, and a
 * driver that answers the program's windows in order, from a timer on the test's own thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AssetTrack;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Ui
{
	static Queue<KeyValuePair<string, Action<Form>>> s_Steps;
	static List<Form> s_Answered;
	static Timer s_Timer;
	static DateTime s_Deadline;
	static string s_strFailure;

	/// <summary>
	/// Fresh gives the program an empty working folder and registry, with SQL CE's install mark.
	/// </summary>
	public static void Fresh()
	{
		string strDir = Path.Combine(Path.GetTempPath(), "at-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(strDir);
		Environment.CurrentDirectory = strDir;
		foreach (string strKey in new string[] { "Asset Track", "Ident", "Software\\AssetTrack" })
			Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(strKey, false);
		Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Apps\\Microsoft SQLCE 2.0").SetValue("Instl", 1);
		Global.Categories = new Categories();
		Global.Values = new Values();
		Global.NumAssets = 0;
	}

	/// <summary>
	/// FreshDatabase is Fresh with the program's new database and its preferences read.
	/// </summary>
	public static void FreshDatabase()
	{
		Fresh();
		Directory.CreateDirectory("AssetTrack");
		Assert.True(Global.CreateNewDatabase());
		Global.Values.Initialize();
	}

	public static T Field<T>(object obj, string strName)
	{
		return (T)obj.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	public static object Call(object obj, string strName, params object[] args)
	{
		return obj.GetType().GetMethod(strName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, args);
	}

	/// <summary>
	/// Click presses the form's visible button of that label, as a tap does.
	/// </summary>
	public static void Click(Control parent, string strLabel)
	{
		foreach (Control c in parent.Controls)
			if (c is Button && c.Visible && c.Text == strLabel)
			{
				((Button)c).PerformClick();
				return;
			}
		throw new InvalidOperationException("no button " + strLabel + " on " + parent.Text);
	}

	public static Action<Form> Press(string strLabel)
	{
		return f => Click(f, strLabel);
	}

	public static Action<Form> Answer(DialogResult result)
	{
		return f => f.DialogResult = result;
	}

	/// <summary>
	/// Steps takes pairs of a window (its title or class name) and what to do once it shows.
	/// </summary>
	public static void Steps(params object[] steps)
	{
		s_Steps = new Queue<KeyValuePair<string, Action<Form>>>();
		for (int i = 0; i < steps.Length; i += 2)
			s_Steps.Enqueue(new KeyValuePair<string, Action<Form>>((string)steps[i], (Action<Form>)steps[i + 1]));
		s_Answered = new List<Form>();
		s_strFailure = null;
		s_Deadline = DateTime.Now.AddSeconds(15);
		s_Timer = new Timer();
		s_Timer.Interval = 30;
		s_Timer.Tick += Tick;
		s_Timer.Start();
	}

	/// <summary>
	/// Keep stops the finalizers of the windows seen: under Mono a dialog finalized after the
	/// window that owned it fails on that window's finalized fonts and ends the test run.
	/// </summary>
	static void Keep()
	{
		foreach (Form f in Application.OpenForms)
			GC.SuppressFinalize(f);
	}

	static void Tick(object sender, EventArgs e)
	{
		Keep();
		if (s_strFailure != null)
			CloseAll();
		if (s_Steps.Count == 0)
		{
			Unexpected();
			return;
		}
		KeyValuePair<string, Action<Form>> step = s_Steps.Peek();
		foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
			if (f.Visible && (f.Text == step.Key || f.GetType().Name == step.Key) && !s_Answered.Contains(f))
			{
				s_Steps.Dequeue();
				s_Answered.Add(f);
				s_Deadline = DateTime.Now.AddSeconds(15);
				f.BeginInvoke(new MethodInvoker(delegate { Act(step, f); }));
				return;
			}
		if (DateTime.Now > s_Deadline)
			Fail("no window " + step.Key + " came");
	}

	/// <summary>
	/// Unexpected fails the test on any dialog that no step waits for.
	/// </summary>
	static void Unexpected()
	{
		foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
			if (f.Visible && f.Modal && !s_Answered.Contains(f))
				Fail("unexpected window " + f.Text + " (" + f.GetType().Name + ")");
	}

	static void Act(KeyValuePair<string, Action<Form>> step, Form f)
	{
		try
		{
			step.Value(f);
		}
		catch (Exception ex)
		{
			Fail(step.Key + ": " + (ex.InnerException ?? ex));
		}
	}

	static void Fail(string strFailure)
	{
		if (s_strFailure == null)
			s_strFailure = strFailure;
		s_Steps.Clear();
	}

	/// <summary>
	/// CloseAll closes every window after a failure, so that the program's loop ends.
	/// </summary>
	static void CloseAll()
	{
		foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
			if (f.Modal)
				f.DialogResult = DialogResult.Cancel;
			else
				f.Close();
	}

	/// <summary>
	/// Done waits until every step is taken, then checks that none failed.
	/// </summary>
	public static void Done()
	{
		while (s_Steps.Count > 0 && s_strFailure == null)
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep(10);
			if (DateTime.Now > s_Deadline)
				Fail("no window " + s_Steps.Peek().Key + " came");
		}
		Application.DoEvents();
		Keep();
		s_Timer.Stop();
		Assert.Null(s_strFailure);
	}

	/// <summary>
	/// Start runs the program's own entry point, MainForm.Main, until the program ends.
	/// </summary>
	public static void Start()
	{
		typeof(MainForm).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
	}
}
