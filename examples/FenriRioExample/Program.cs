/*
 * Example of the FenriRio library: makes a small remote database (an SQLite file standing in for
 * SQL Server), pulls a table with tracking on, adds a row after UpdateIdentitySeed, changes a row,
 * pushes, prints the remote table, then PullTableEmpty and DropTable.
 * Run it with the folder for its two database files (default: the current one).
 */
using System;
using System.Data;
using System.IO;
using FenriRio;

namespace FenriRioExample
{
	class Program
	{
		static void Main(string[] args)
		{
			string strFolder = args.Length > 0 ? args[0] : ".";
			string strRemote = Path.Combine(strFolder, "Remote.sdf");
			string strLocal = Path.Combine(strFolder, "Local.sdf");

			new DatabaseManager(strRemote, "", "", "", "").Recreate();
			DataAccess remote = new DataAccess("Data Source = " + strRemote);
			remote.ExecuteProcess("CREATE TABLE tblItems (colId int IDENTITY (1,1) PRIMARY KEY, colName nvarchar (32), colCount int)");
			foreach (string strName in new string[] { "Desk", "Chair", "Lamp" })
			{
				remote.AddParameter("@name", SqlDbType.NVarChar, strName);
				remote.ExecuteProcess("INSERT INTO tblItems (colName, colCount) VALUES (?, 1)");
			}

			DatabaseManager manager = new DatabaseManager(strLocal, "http://localhost/sqlce/sqlcesa30.dll", "Data Source = " + strRemote, "", "");
			manager.Recreate();
			if (!manager.PullTable("tblItems", false))
				Console.WriteLine("Pull failed: " + manager.ErrorMessage);
			manager.UpdateIdentitySeed("tblItems", "colId");

			DataAccess local = new DataAccess("Data Source = " + strLocal);
			local.AddParameter("@name", SqlDbType.NVarChar, "Shelf");
			Console.WriteLine("New id: " + local.ExecuteInsert("INSERT INTO tblItems (colName, colCount) VALUES (?, 1)"));
			local.AddParameter("@count", SqlDbType.Int, 5);
			local.AddParameter("@name", SqlDbType.NVarChar, "Chair");
			local.ExecuteProcess("UPDATE tblItems SET colCount = ? WHERE colName = ?");
			if (!manager.PushTable("tblItems"))
				Console.WriteLine("Push failed: " + manager.ErrorMessage);

			Console.WriteLine("Remote tblItems:");
			foreach (DataRow row in remote.GetDataSet("SELECT colId, colName, colCount FROM tblItems ORDER BY colId").Tables[0].Rows)
				Console.WriteLine("  " + row[0] + "  " + row[1] + "  " + row[2]);

			if (!manager.PullTable("tblItems", false))
				Console.WriteLine("Pulling tblItems again: " + manager.ErrorMessage);

			manager.DropTable("tblItems");
			manager.PullTableEmpty("tblItems", true);
			Console.WriteLine("Rows after PullTableEmpty: " + local.GetId("SELECT COUNT(*) FROM tblItems"));
			manager.DropTable("tblItems");
			Console.WriteLine("After DropTable: " + (local.GetId("SELECT COUNT(*) FROM tblItems") < 0 ? "no table" : "table still there"));
		}
	}
}
