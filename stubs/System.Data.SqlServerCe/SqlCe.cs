/*
 * Stand-in for SQL Server CE 2.0's System.Data.SqlServerCe, which is not served for this platform.
 * It holds only the members this project calls and hands the work to SQLite through Mono.Data.Sqlite,
 * keeping the SQL CE behaviour the project relies on: "Data Source = path" names the file, opening a
 * missing file fails, integer scalars come back as Int32, text compares case-insensitively, and
 * every engine error reaches the caller as a SqlCeException holding one SqlCeError.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// A connection to one database file.
	/// </summary>
	public class SqlCeConnection
	{
		internal SqliteConnection m_Connection;

		public SqlCeConnection(string strConnection)
		{
			SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
			builder.DataSource = GetDataSource(strConnection);
			builder.FailIfMissing = true;
			m_Connection = new SqliteConnection(builder.ToString());
		}

		/// <summary>
		/// GetDataSource returns the path of "Data Source = path" in a connection string.
		/// </summary>
		internal static string GetDataSource(string strConnection)
		{
			foreach (string strPart in strConnection.Split(';'))
			{
				string[] pair = strPart.Split(new char[] {'='}, 2);
				if (pair.Length == 2 && pair[0].Trim().ToLower() == "data source")
					return pair[1].Trim();
			}
			return "";
		}

		public void Open()
		{
			try
			{
				m_Connection.Open();
			}
			catch (SqliteException ex)
			{
				throw new SqlCeException(ex);
			}
		}

		public void Close()
		{
			m_Connection.Close();
		}
	}

	/// <summary>
	/// A statement with its parameters, bound to the ? markers in the order they were added.
	/// </summary>
	public class SqlCeCommand
	{
		private SqlCeConnection m_Connection;
		private string m_strText;
		private ArrayList m_Parameters = new ArrayList();

		public SqlCeCommand()
		{
		}

		public SqlCeCommand(string strText, SqlCeConnection connection)
		{
			m_strText = strText;
			m_Connection = connection;
		}

		public SqlCeConnection Connection
		{
			get { return m_Connection; }
			set { m_Connection = value; }
		}

		public string CommandText
		{
			get { return m_strText; }
			set { m_strText = value; }
		}

		public ArrayList Parameters
		{
			get { return m_Parameters; }
		}

		/// <summary>
		/// Prepare has nothing to do: SQLite prepares the statement when it runs.
		/// </summary>
		public void Prepare()
		{
		}

		/// <summary>
		/// Translate turns the SQL CE forms this project uses into SQLite's: text columns of a new
		/// table take SQL CE's case-insensitive collation, an IDENTITY column is SQLite's
		/// autoincrement key, @@IDENTITY is the row last inserted on the connection, and
		/// "ALTER TABLE t ALTER COLUMN c IDENTITY (n, 1)" makes n the table's next identity.
		/// </summary>
		internal static string Translate(string strSql)
		{
			RegexOptions options = RegexOptions.IgnoreCase;
			if (Regex.IsMatch(strSql, @"^\s*CREATE\s+TABLE", options))
			{
				strSql = Regex.Replace(strSql, @"\b(n?(var)?char|ntext)\b(\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE", options);
				strSql = Regex.Replace(strSql, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", options);
			}
			strSql = Regex.Replace(strSql, "@@IDENTITY", "last_insert_rowid()", options);
			Match seed = Regex.Match(strSql, @"^\s*ALTER\s+TABLE\s+(\w+)\s+ALTER\s+COLUMN\s+\w+\s+IDENTITY\s*\(\s*(\d+)\s*,\s*\d+\s*\)\s*$", options);
			if (seed.Success)
				strSql = "DELETE FROM sqlite_sequence WHERE name = '" + seed.Groups[1].Value + "'; INSERT INTO sqlite_sequence (name, seq) VALUES ('"
					+ seed.Groups[1].Value + "', " + (long.Parse(seed.Groups[2].Value) - 1) + ")";
			return strSql;
		}

		internal SqliteCommand CreateCommand()
		{
			SqliteCommand command = new SqliteCommand(Translate(m_strText), m_Connection.m_Connection);
			foreach (SqlCeParameter p in m_Parameters)
			{
				SqliteParameter param = new SqliteParameter(p.ParameterName, p.DbType);
				param.Value = p.Value;
				command.Parameters.Add(param);
			}
			return command;
		}

		public int ExecuteNonQuery()
		{
			try
			{
				return CreateCommand().ExecuteNonQuery();
			}
			catch (SqliteException ex)
			{
				throw new SqlCeException(ex);
			}
		}

		/// <summary>
		/// ExecuteScalar returns integers as Int32, as SQL CE does for COUNT(*) and int columns.
		/// </summary>
		public object ExecuteScalar()
		{
			try
			{
				object obj = CreateCommand().ExecuteScalar();
				if (obj is long)
					return Convert.ToInt32(obj);
				return obj;
			}
			catch (SqliteException ex)
			{
				throw new SqlCeException(ex);
			}
		}

		public SqlCeDataReader ExecuteReader()
		{
			try
			{
				return new SqlCeDataReader(CreateCommand().ExecuteReader());
			}
			catch (SqliteException ex)
			{
				throw new SqlCeException(ex);
			}
		}

		/// <summary>
		/// Dispose has nothing to release: the stand-in keeps no statement open between calls.
		/// </summary>
		public void Dispose()
		{
		}
	}

	/// <summary>
	/// A forward-only reader over a query's rows.
	/// </summary>
	public class SqlCeDataReader
	{
		private SqliteDataReader m_Reader;

		internal SqlCeDataReader(SqliteDataReader reader)
		{
			m_Reader = reader;
		}

		public bool IsClosed
		{
			get { return m_Reader.IsClosed; }
		}

		public bool Read()
		{
			try
			{
				return m_Reader.Read();
			}
			catch (SqliteException ex)
			{
				throw new SqlCeException(ex);
			}
		}

		public void Close()
		{
			m_Reader.Close();
		}

		public Guid GetGuid(int nColumn)
		{
			return m_Reader.GetGuid(nColumn);
		}

		public string GetString(int nColumn)
		{
			return m_Reader.GetString(nColumn);
		}

		public bool GetBoolean(int nColumn)
		{
			return m_Reader.GetBoolean(nColumn);
		}

		public DateTime GetDateTime(int nColumn)
		{
			return m_Reader.GetDateTime(nColumn);
		}
	}

	/// <summary>
	/// Fills a DataSet from its select command.
	/// </summary>
	public class SqlCeDataAdapter
	{
		private SqlCeCommand m_SelectCommand;

		public SqlCeDataAdapter(string strQuery, SqlCeConnection connection)
		{
			m_SelectCommand = new SqlCeCommand(strQuery, connection);
		}

		public SqlCeCommand SelectCommand
		{
			get { return m_SelectCommand; }
		}

		public int Fill(DataSet ds)
		{
			try
			{
				return new SqliteDataAdapter(m_SelectCommand.CreateCommand()).Fill(ds);
			}
			catch (SqliteException ex)
			{
				throw new SqlCeException(ex);
			}
		}
	}

	/// <summary>
	/// A parameter, typed by SqlDbType; the matching DbType comes from SqlClient's own mapping.
	/// </summary>
	public class SqlCeParameter
	{
		private string m_strName;
		private DbType m_nDbType;
		private object m_Value;

		public SqlCeParameter(string strName, SqlDbType nType)
		{
			m_strName = strName;
			m_nDbType = new System.Data.SqlClient.SqlParameter(strName, nType).DbType;
		}

		public string ParameterName
		{
			get { return m_strName; }
		}

		public DbType DbType
		{
			get { return m_nDbType; }
		}

		public object Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}
	}

	/// <summary>
	/// Creates database files.
	/// </summary>
	public class SqlCeEngine : IDisposable
	{
		private string m_strDataSource;

		public SqlCeEngine(string strConnection)
		{
			m_strDataSource = SqlCeConnection.GetDataSource(strConnection);
		}

		/// <summary>
		/// CreateDatabase creates the empty database file; it fails if the file exists.
		/// </summary>
		public void CreateDatabase()
		{
			if (File.Exists(m_strDataSource))
				throw new SqlCeException("The database file already exists: " + m_strDataSource, null);
			SqliteConnection.CreateFile(m_strDataSource);
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// The one kind of error the engine reports, with its errors.
	/// </summary>
	public class SqlCeException : SystemException
	{
		private SqlCeErrorCollection m_Errors = new SqlCeErrorCollection();

		internal SqlCeException(SqliteException ex) : this(ex.Message, ex)
		{
		}

		internal SqlCeException(string strMessage, Exception inner) : base(strMessage, inner)
		{
			m_Errors.Add(new SqlCeError(strMessage, inner == null ? 0 : inner.HResult));
		}

		public SqlCeErrorCollection Errors
		{
			get { return m_Errors; }
		}
	}

	public class SqlCeErrorCollection : CollectionBase
	{
		internal void Add(SqlCeError err)
		{
			InnerList.Add(err);
		}
	}

	public class SqlCeError
	{
		private string m_strMessage;
		private int m_nHResult;

		internal SqlCeError(string strMessage, int nHResult)
		{
			m_strMessage = strMessage;
			m_nHResult = nHResult;
		}

		public string Message
		{
			get { return m_strMessage; }
		}

		public int HResult
		{
			get { return m_nHResult; }
		}

		public int NativeError
		{
			get { return 0; }
		}

		public string Source
		{
			get { return "SQLite"; }
		}

		public int[] NumericErrorParameters
		{
			get { return new int[0]; }
		}

		public string[] ErrorParameters
		{
			get { return new string[0]; }
		}
	}
}
