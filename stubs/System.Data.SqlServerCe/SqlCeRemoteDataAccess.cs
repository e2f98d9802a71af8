/*
 * Stand-in for SQL Server CE's remote data access. On a device it reaches SQL Server through a web
 * agent at the URL; here the remote connection string's Data Source names the remote database, an
 * SQLite file standing in for the server (the URL, login and password are kept and not used).
 * Pull runs the query there and creates the local table with its columns and rows; a table pulled
 * with tracking on can be pushed back, its rows updating the remote rows whose first column matches
 * and inserted otherwise.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public enum RdaTrackOption
	{
		TrackingOff = 0,
		TrackingOn = 1,
		TrackingOffWithIndexes = 2,
		TrackingOnWithIndexes = 3
	}

	public enum RdaBatchOption
	{
		BatchingOff = 0,
		BatchingOn = 1
	}

	public class SqlCeRemoteDataAccess : IDisposable
	{
		// The local table that lists the tables pulled with tracking on.
		private const string TrackedTable = "__RdaTracked";

		private string m_strURL;
		private string m_strLocalConnection;
		private string m_strLogin;
		private string m_strPassword;

		public SqlCeRemoteDataAccess(string strURL, string strLocalConnection)
		{
			m_strURL = strURL;
			m_strLocalConnection = strLocalConnection;
		}

		public string InternetLogin
		{
			get { return m_strLogin; }
			set { m_strLogin = value; }
		}

		public string InternetPassword
		{
			get { return m_strPassword; }
			set { m_strPassword = value; }
		}

		private static SqliteConnection Open(string strConnection)
		{
			SqlCeConnection connection = new SqlCeConnection(strConnection);
			connection.Open();
			return connection.m_Connection;
		}

		private static SqliteCommand Command(SqliteConnection connection, string strSql, params object[] values)
		{
			SqliteCommand command = new SqliteCommand(SqlCeCommand.Translate(strSql), connection);
			foreach (object value in values)
				command.Parameters.Add(new SqliteParameter(DbType.Object, value));
			return command;
		}

		private static int Execute(SqliteConnection connection, string strSql, params object[] values)
		{
			return Command(connection, strSql, values).ExecuteNonQuery();
		}

		private delegate void Transfer(SqliteConnection remote, SqliteConnection local);

		/// <summary>
		/// Connect opens the remote and the local database for the work, reports an engine error as
		/// SqlCeException, and closes both.
		/// </summary>
		private void Connect(string strRemoteConnection, Transfer work)
		{
			SqliteConnection remote = Open(strRemoteConnection);
			SqliteConnection local = null;
			try
			{
				local = Open(m_strLocalConnection);
				work(remote, local);
			}
			catch (SqliteException ex)
			{
				throw new SqlCeException(ex);
			}
			finally
			{
				remote.Close();
				if (local != null)
					local.Close();
			}
		}

		/// <summary>
		/// Pull creates the local table from the remote query: its columns, an identity column kept
		/// as such, and its rows. A local table of that name already there is an error.
		/// </summary>
		public void Pull(string strTable, string strQuery, string strRemoteConnection, RdaTrackOption nTrack, string strErrorTable)
		{
			Connect(strRemoteConnection, delegate(SqliteConnection remote, SqliteConnection local)
			{
				SqliteDataReader dr = Command(remote, strQuery).ExecuteReader(CommandBehavior.KeyInfo);
				string strColumns = "";
				string strMarkers = "";
				int nColumns = 0;
				foreach (DataRow column in dr.GetSchemaTable().Rows)
				{
					if (column["IsHidden"] is bool && (bool)column["IsHidden"])
						continue;
					strColumns += ", " + column["ColumnName"] + " ";
					strColumns += (bool)column["IsAutoIncrement"] ? "INTEGER PRIMARY KEY AUTOINCREMENT" : column["DataTypeName"].ToString().Trim();
					strMarkers += nColumns++ == 0 ? "?" : ", ?";
				}
				Execute(local, "CREATE TABLE " + strTable + " (" + strColumns.Substring(2) + ")");
				while (dr.Read())
				{
					object[] values = new object[nColumns];
					for (int i = 0; i < nColumns; i++)
						values[i] = dr.GetValue(i);
					Execute(local, "INSERT INTO " + strTable + " VALUES (" + strMarkers + ")", values);
				}
				dr.Close();
				if (nTrack == RdaTrackOption.TrackingOn || nTrack == RdaTrackOption.TrackingOnWithIndexes)
				{
					Execute(local, "CREATE TABLE IF NOT EXISTS " + TrackedTable + " (TableName nvarchar (128))");
					Execute(local, "INSERT INTO " + TrackedTable + " VALUES (?)", strTable);
				}
			});
		}

		/// <summary>
		/// Push writes the rows of a table pulled with tracking on to the remote table of that name.
		/// </summary>
		public void Push(string strTable, string strRemoteConnection, RdaBatchOption nBatch)
		{
			Connect(strRemoteConnection, delegate(SqliteConnection remote, SqliteConnection local)
			{
				string strTracked = "SELECT COUNT(*) FROM sqlite_master AS m, " + TrackedTable + " AS t WHERE m.name = t.TableName AND t.TableName = ?";
				if (Convert.ToInt32(Command(local, strTracked, strTable).ExecuteScalar()) == 0)
					throw new SqlCeException("The table " + strTable + " was not pulled with tracking on.", null);

				SqliteDataReader dr = Command(local, "SELECT * FROM " + strTable).ExecuteReader();
				string strSet = "";
				string strMarkers = "?";
				for (int i = 1; i < dr.FieldCount; i++)
				{
					strSet += (i == 1 ? "" : ", ") + dr.GetName(i) + " = ?";
					strMarkers += ", ?";
				}
				while (dr.Read())
				{
					object[] values = new object[dr.FieldCount];
					dr.GetValues(values);
					object[] update = new object[values.Length];
					Array.Copy(values, 1, update, 0, values.Length - 1);
					update[values.Length - 1] = values[0];
					if (values.Length == 1 || Execute(remote, "UPDATE " + strTable + " SET " + strSet + " WHERE " + dr.GetName(0) + " = ?", update) == 0)
						Execute(remote, "INSERT INTO " + strTable + " VALUES (" + strMarkers + ")", values);
				}
				dr.Close();
			});
		}

		public void Dispose()
		{
		}
	}
}
