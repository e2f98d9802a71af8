/*
 * FenriRio's remote data access (DatabaseManager's pull and push, identity seed) against the
 * remote-server stand-in, and DataAccess's ExecuteInsert.
 */
using System;
using System.Data;
using System.IO;
using FenriRio;
using Xunit;

public class RemoteTests
{
	/// <summary>
	/// Each test gets its own instance, so fresh GUIDs give every test new, separate database
	/// files.
	/// </summary>
	string m_strRemote = Path.Combine(Path.GetTempPath(), "remote-" + Guid.NewGuid().ToString("N") + ".sdf");
	string m_strLocal = Path.Combine(Path.GetTempPath(), "local-" + Guid.NewGuid().ToString("N") + ".sdf");
	DataAccess m_Remote;
	DataAccess m_Local;
	DatabaseManager m_Manager;

	/// <summary>
	/// Builds a remote database whose tblItems gets ids 1 to 3 from IDENTITY (1,1). A manager then
	/// recreates an empty local database that pulls from and pushes to it.
	/// </summary>
	public RemoteTests()
	{
		Assert.True(new DatabaseManager(m_strRemote, "", "", "", "").Recreate());
		m_Remote = new DataAccess("Data Source = " + m_strRemote);
		Assert.True(m_Remote.ExecuteProcess("CREATE TABLE tblItems (colId int IDENTITY (1,1) PRIMARY KEY, colName nvarchar (32), colCount int)"));
		foreach (string strName in new string[] { "Desk", "Chair", "Lamp" })
			Assert.True(m_Remote.ExecuteInsert("INSERT INTO tblItems (colName, colCount) VALUES ('" + strName + "', 1)") > 0);
		m_Manager = new DatabaseManager(m_strLocal, "http://rda.invalid/sqlcesa30.dll", "Data Source = " + m_strRemote, "user", "secret");
		Assert.True(m_Manager.Recreate());
		m_Local = new DataAccess("Data Source = " + m_strLocal);
	}

	[Fact]
	public void APulledTableIsChangedAndPushedBack()
	{
		Assert.True(m_Manager.PullTable("tblItems", false));
		// GetId returns the query's single value. The lowercase 'desk' finding id 1 shows these
		// comparisons ignore case.
		Assert.Equal(3, m_Local.GetId("SELECT COUNT(*) FROM tblItems"));
		Assert.Equal(1, m_Local.GetId("SELECT colId FROM tblItems WHERE colName = 'desk'"));
		Assert.True(m_Local.ExecuteProcess("UPDATE tblItems SET colCount = 5 WHERE colName = 'Chair'"));
		// ExecuteInsert returns the new identity, which follows the pulled ids 1 to 3, so it is 4.
		Assert.Equal(4, m_Local.ExecuteInsert("INSERT INTO tblItems (colName, colCount) VALUES ('Shelf', 2)"));
		// One push sends both the update of Chair and the new Shelf row back to the remote table.
		Assert.True(m_Manager.PushTable("tblItems"));

		DataTable remote = m_Remote.GetDataSet("SELECT colId, colName, colCount FROM tblItems ORDER BY colId").Tables[0];
		// Values may come back as long and are converted to int so they compare equal to the int
		// literals.
		Assert.Equal(new object[] { 2, "Chair", 5 }, Array.ConvertAll(remote.Rows[1].ItemArray, v => v is long ? (object)Convert.ToInt32(v) : v));
		Assert.Equal("Shelf", remote.Rows[3]["colName"]);
		Assert.Equal(4, remote.Rows.Count);

		// A table pulled from a query can be pulled but not pushed, and the error message mentions
		// tracking.
		Assert.True(m_Manager.PullTable("tblCopy", "SELECT colName FROM tblItems", true));
		Assert.False(m_Manager.PushTable("tblCopy"));
		Assert.Contains("tracking", m_Manager.ErrorMessage);
		m_Manager.DropTable("tblCopy");
		// After the drop, querying the missing table makes GetId return -1.
		Assert.Equal(-1, m_Local.GetId("SELECT COUNT(*) FROM tblCopy"));
	}

	[Fact]
	public void TheIdentitySeedFollowsTheLargestIdAfterAPull()
	{
		Assert.True(m_Manager.PullTable("tblItems"));
		// Deleting id 3 does not reuse it: the next insert still gets 4.
		Assert.True(m_Local.ExecuteProcess("DELETE FROM tblItems WHERE colId = 3"));
		Assert.Equal(4, m_Local.ExecuteInsert("INSERT INTO tblItems (colName) VALUES ('Shelf')"));
		Assert.True(m_Local.ExecuteProcess("DELETE FROM tblItems WHERE colId > 2"));
		// After deleting every id above 2, resetting the seed makes the next insert get 3, one
		// past the largest id left.
		Assert.True(m_Manager.UpdateIdentitySeed("tblItems", "colId"));
		Assert.Equal(3, m_Local.ExecuteInsert("INSERT INTO tblItems (colName) VALUES ('Shelf')"));

		m_Manager.DropTable("tblItems");
		// PullTableEmpty recreates the table with its structure but no rows.
		Assert.True(m_Manager.PullTableEmpty("tblItems", true));
		Assert.Equal(0, m_Local.GetId("SELECT COUNT(*) FROM tblItems"));
	}

	[Fact]
	public void PullingIntoAnExistingTableOrFromNowhereIsReported()
	{
		Assert.True(m_Manager.PullTable("tblItems", true));
		// Pulling into a table that already exists fails, and the message says so.
		Assert.False(m_Manager.PullTable("tblItems", true));
		Assert.Contains("already exists", m_Manager.ErrorMessage);
		// Reseeding fails for a table that does not exist and for a database file that does not
		// exist.
		Assert.False(m_Manager.UpdateIdentitySeed("tblNone", "colId"));
		Assert.False(new DatabaseManager(m_strLocal + ".missing", "", "", "", "").UpdateIdentitySeed("tblItems", "colId"));
		// A failed insert returns -1, and the error message names the table.
		Assert.Equal(-1, m_Local.ExecuteInsert("INSERT INTO tblNone VALUES (1)"));
		Assert.Contains("tblNone", m_Local.ErrorMessage);

		// A manager whose remote connection names a missing file fails to pull and leaves a
		// non-empty message.
		DatabaseManager nowhere = new DatabaseManager(m_strLocal, "", "Data Source = " + m_strRemote + ".missing", "", "");
		Assert.False(nowhere.PullTable("tblOther", true));
		Assert.NotEqual("", nowhere.ErrorMessage);
	}
}
