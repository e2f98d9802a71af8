/*
 * Example of the PelnoTor library: a ListDialog that filters a whole list, a ListDialog that gets a
 * partial list, and a numeric KeyboardDialog checked by a regular expression; each result is printed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelnoTor;

namespace PelnoTorExample
{
	class Program
	{
		static string[] Names = new string[] { "Alice", "Albert", "Bob", "bert", "Carol", "Charles", "Dave", "Diane", "Eve", "Frank", "Grace", "Heidi" };

		static void ShowList(ListDialog.Mode nMode, string strTitle)
		{
			ListDialog list = new ListDialog(nMode);
			list.Menu = null;
			list.Text = strTitle;
			list.DataSource = Names;
			list.ButtonOne = "Pick";
			list.ButtonTwo = "Cancel";
			list.ShowDialog();
			Console.WriteLine(strTitle + ": LastButton " + list.LastButton + ", SelectedIndex " + list.SelectedIndex + ", SelectedString \"" + list.SelectedString + "\"");
		}

		static void Main()
		{
			ShowList(ListDialog.Mode.WholeFilterList, "Filter");
			ShowList(ListDialog.Mode.PartialList, "Get");

			KeyboardDialog keyboard = new KeyboardDialog(KeyboardDialog.Mode.Numeric, new Size(240, 268));
			keyboard.Menu = null;
			keyboard.Text = "PIN";
			keyboard.SetRegularExpression("^[0-9]{4}$", "Enter four digits.");
			keyboard.ShowDialog();
			Console.WriteLine("PIN: EnteredText \"" + keyboard.EnteredText + "\", LastButton " + keyboard.LastButton);
		}
	}
}
