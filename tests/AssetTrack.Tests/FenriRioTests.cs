/*
 * FenriRio's local database access (DataAccess, DatabaseManager) over the SQL CE stand-in.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using FenriRio;
using Xunit;

/// <summary>
/// Checks FenriRio's DataAccess and DatabaseManager against real database files in the temp folder.
/// The tests cover values written with parameters and read back through each getter, failures
/// reported through return values and ErrorMessage instead of exceptions, and a missing file that
/// is neither opened nor created until Recreate makes it. Each test gets its own file from NewFile,
/// so no two tests share a database.
/// </summary>
public class FenriRioTests
{
	static string NewFile()
	{
		// A new Guid in the name gives each call a file that does not exist yet.
		return Path.Combine(Path.GetTempPath(), "fr-" + Guid.NewGuid().ToString("N") + ".sdf");
	}

	[Fact]
	public void WhatIsWrittenWithParametersReadsBackInEveryForm()
	{
		string strFile = NewFile();
		Assert.True(new DatabaseManager(strFile, "", "", "", "").Recreate());
		DataAccess data = new DataAccess("Data Source = " + strFile);
		Assert.True(data.ExecuteProcess("CREATE TABLE t (colId uniqueidentifier, colName nvarchar (32), colWhen datetime, colOn bit)"));
		Guid id = Guid.NewGuid();
		DateTime when = new DateTime(2026, 12, 18, 10, 30, 0);
		// Parameters fill the ? markers in the order they were added, so @id goes to colId and
		// @when to colWhen; the names do not choose the marker.
		data.AddParameter("@id", SqlDbType.UniqueIdentifier, id);
		data.AddParameter("@when", SqlDbType.DateTime, when);
		Assert.True(data.ExecuteProcess("INSERT INTO t (colId, colWhen, colName, colOn) VALUES (?, ?, 'desk', 1)"));
		Assert.True(data.ExecuteProcess("INSERT INTO t (colId, colWhen, colName, colOn) VALUES ('" + Guid.NewGuid() + "', NULL, 'Zebra', 0)"));

		Assert.Equal(2, data.GetId("SELECT COUNT(*) FROM t"));
		// 'DESK' finds the row stored as 'desk', because text compares case-insensitively.
		Assert.Equal(id, data.GetGuid("SELECT colId FROM t WHERE colName = 'DESK'"));
		// @id is added again for this query, as the test does not count on the parameters added
		// before it still being there.
		data.AddParameter("@id", SqlDbType.UniqueIdentifier, id);
		Assert.Equal("desk", data.ReadString("SELECT colName FROM t WHERE colId = ?"));

		// Ordering is case-insensitive as well, so desk comes before Zebra even though 'Z' sorts
		// before 'd' by character code.
		SqlCeDataReader dr = data.GetDataReader("SELECT colId, colName, colWhen, colOn FROM t ORDER BY colName");
		Assert.True(dr.Read());
		Assert.Equal(id, dr.GetGuid(0));
		Assert.Equal(when, dr.GetDateTime(2));
		Assert.True(dr.GetBoolean(3));
		Assert.True(dr.Read());
		Assert.Equal("Zebra", dr.GetString(1));
		Assert.False(dr.Read());
		data.CloseDataReader();

		DataSet ds = data.GetDataSet("SELECT colName FROM t ORDER BY colName DESC");
		Assert.Equal("Zebra", ds.Tables[0].Rows[0][0]);
		Assert.Equal(2, ds.Tables[0].Rows.Count);
	}

	[Fact]
	public void AFailingStatementIsReportedNotThrown()
	{
		string strFile = NewFile();
		Assert.True(new DatabaseManager(strFile, "", "", "", "").Recreate());
		DataAccess data = new DataAccess("Data Source = " + strFile);
		Assert.True(data.TestConnection());

		Assert.False(data.ExecuteProcess("INSERT INTO missing VALUES (1)"));
		Assert.Contains("missing", data.ErrorMessage);
		// A failure comes back as -1, Guid.Empty, a DataSet with no tables or a null reader, each
		// with ErrorMessage set.
		Assert.Equal(-1, data.GetId("SELECT COUNT(*) FROM missing"));
		Assert.Contains("missing", data.ErrorMessage);
		Assert.Equal(Guid.Empty, data.GetGuid("SELECT nothing FROM missing"));
		Assert.Empty(data.GetDataSet("SELEC x").Tables);
		Assert.NotEqual("", data.ErrorMessage);

		Assert.True(data.ExecuteProcess("CREATE TABLE t (colId uniqueidentifier, colCount int)"));
		data.AddParameter("@n", SqlDbType.Int, 0);
		// MAX over no rows is NULL, which GetId also gives back as -1.
		Assert.Equal(-1, data.GetId("SELECT MAX(colCount) FROM t WHERE colCount > ?"));
		Assert.True(data.ExecuteProcess("INSERT INTO t (colCount) VALUES (1)"));
		// colId was left NULL in the only row, so GetGuid gives Guid.Empty and sets an error.
		Assert.Equal(Guid.Empty, data.GetGuid("SELECT colId FROM t"));
		Assert.NotEqual("", data.ErrorMessage);
		Assert.True(data.GetDataReader("SELECT colCount FROM t").Read());
		Assert.Null(data.GetDataReader("SELECT nothing FROM missing"));
	}

	[Fact]
	public void AMissingDatabaseFileIsReportedAndNotCreated()
	{
		string strFile = NewFile();
		DataAccess data = new DataAccess("Data Source = " + strFile);
		// Opening a missing file fails and does not create it.
		Assert.False(data.TestConnection());
		Assert.False(data.ExecuteProcess("CREATE TABLE t (c int)"));
		Assert.NotEqual("", data.ErrorMessage);
		Assert.False(File.Exists(strFile));

		DatabaseManager manager = new DatabaseManager(strFile, "", "", "", "");
		Assert.True(manager.Recreate());
		Assert.True(data.ExecuteProcess("CREATE TABLE t (c int)"));
		// A second Recreate leaves the file empty, so table t is gone and the INSERT fails.
		Assert.True(manager.Recreate());
		Assert.False(data.ExecuteProcess("INSERT INTO t VALUES (1)"));
	}
}
