/*
 * Wraps a local SQL Server CE database file for a mobile client. DataAccess runs single queries
 * over one shared connection and returns scalars, readers, data sets or row counts. Parameters
 * queued with AddParameter are used by the next query only and then cleared. SQL CE errors are
 * caught and turned into ErrorMessage text instead of being thrown. DatabaseManager rebuilds the
 * local file and uses remote data access to pull tables from a remote server and push tracked
 * changes back. It uses DataAccess to empty tables and their error tables.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
namespace FenriRio
{
	
	/// <summary>
	/// 
	/// 
	/// This class handles the data access for the mobile client
	/// See more in http://msdn2.microsoft.com/en-us/library/ms171870.aspx 
	/// and http://msdn2.microsoft.com/en-US/library/ms360311.aspx 
	/// 
	/// 
	/// 
	/// </summary>
	public class DataAccess
	{
		//all class objects here
		private string m_strConnection;
		private string m_strMessage; 
		/// <summary>
		/// Reader returned by GetDataReader; it keeps m_Connection open until CloseDataReader runs.
		/// </summary>
		private SqlCeDataReader m_DataReader;
		private SqlCeCommand m_Command;
		private SqlCeConnection m_Connection;
		private SqlCeDataAdapter m_DataAdapter;
		/// <summary>
		/// Queued SqlCeParameter objects that the next query copies onto its command; every query
		/// method clears this list afterwards.
		/// </summary>
		private ArrayList m_Parameters;
		
		/// <summary>
		/// Leaves m_Connection null, so ConnectionString must be set before any query or
		/// TestConnection call.
		/// </summary>
		public DataAccess()
		{ 
			m_Parameters = new ArrayList();
		}
		public DataAccess(string strConnection)
		{
			m_Parameters = new ArrayList();
			ConnectionString = strConnection;
		} 
		public string ErrorMessage
		{
			get { return m_strMessage;}
		}
		public string ConnectionString
		{
			get {return m_strConnection;} 
			// Each assignment replaces the connection object, so set it while no reader is open.
			set
			{
				m_strConnection = value;
				m_Connection = new SqlCeConnection(m_strConnection);
			}
		}
		private void CreateCommand(string strQuery)
		{
			m_Command = new SqlCeCommand(strQuery, m_Connection);
		} 
		private void CreateAdapter(string strQuery)
		{
			m_DataAdapter = new SqlCeDataAdapter(strQuery, m_Connection);
		}
		/// <summary>
		/// Opens and closes once to probe the connection; any exception, not only a SQL CE one,
		/// gives false.
		/// </summary>
		public bool TestConnection()
		{
			try
			{
				m_Connection.Open();
				m_Connection.Close();
			}
			catch (Exception){return false;}
			return true;
		}

		/// <summary>
		/// Returns the first column of the first row as text, or "" when the query gives no row or
		/// fails. On failure ErrorMessage holds the details.
		/// </summary>
		public string ReadString(string strQuery)
		{
			// Each query method starts here, so a reader from GetDataReader is closed before the
			// shared connection is reused.
			CloseDataReader(); 
			m_strMessage = "";
			string strResult = "";
			try
			{
				m_Connection.Open();  
				CreateCommand(strQuery);
				m_Command.Parameters.Clear();
				for (int i=0; i<m_Parameters.Count; i++) 
					m_Command.Parameters.Add((SqlCeParameter)m_Parameters[i]);
				// Parameters are copied on every call because the queued list is cleared once the
				// query has run.
				m_Command.Prepare();
				object obj = m_Command.ExecuteScalar(); 
				if (obj != null)
					strResult = obj.ToString();
			} 
			catch (SqlCeException sqlex)
			{
				HandleSQLException(sqlex);
			}
			finally
			{
				m_Connection.Close();
			} 
			this.ClearParameters();
			return strResult;
		}
		/// <summary>
		/// Returns -1 when no row comes back, the value is DBNull, or a SQL CE error occurs;
		/// otherwise the scalar is unboxed directly as int.
		/// </summary>
		public int GetId(string strQuery)
		{
			CloseDataReader(); 
			m_strMessage = "";
			int id = -1;
			try
			{
				m_Connection.Open();
				CreateCommand(strQuery);
				m_Command.Parameters.Clear();
				for (int i=0; i<m_Parameters.Count; i++) 
					m_Command.Parameters.Add((SqlCeParameter)m_Parameters[i]);
				m_Command.Prepare();
				object obj = m_Command.ExecuteScalar();
				if (obj != null && obj != DBNull.Value)
					id = (int)(obj);
			}
			catch (SqlCeException sqlex)
			{
				this.HandleSQLException(sqlex);
			}
			finally
			{
				m_Connection.Close();
			}
			this.ClearParameters();
			return id;
		} 
		/// <summary>
		/// Returns Guid.Empty on a missing or DBNull value and on a SQL CE error. Only the
		/// missing-value case sets the fixed "Unable to read device id." message.
		/// </summary>
		public Guid GetGuid(string strQuery)
		{
			CloseDataReader(); 
			m_strMessage = "";
			Guid guidResult;
			try
			{
				m_Connection.Open();
				CreateCommand(strQuery);
				m_Command.Parameters.Clear();
				for (int i=0; i<m_Parameters.Count; i++) 
					m_Command.Parameters.Add((SqlCeParameter)m_Parameters[i]);
				m_Command.Prepare();
				object obj = m_Command.ExecuteScalar();
				if (obj != null && obj != DBNull.Value)
					guidResult = (Guid)obj;
				else
				{
					guidResult = Guid.Empty;
					m_strMessage = "Unable to read device id.";
				}
			}
			catch (SqlCeException sqlex)
			{
				this.HandleSQLException(sqlex);
				guidResult = Guid.Empty;
			}
			finally
			{
				m_Connection.Close();
			}
			this.ClearParameters();
			return guidResult;
		} 
		/// <summary>
		/// Returns an open reader with m_Connection still open; the caller must call
		/// CloseDataReader or another query method when done. On a SQL CE error it returns null and
		/// closes the connection.
		/// </summary>
		public SqlCeDataReader GetDataReader(string strQuery)
		{
			this.CloseDataReader();
			try
			{
				m_Connection.Open();
				CreateCommand(strQuery);
				m_Command.Parameters.Clear();
				for (int i=0; i<m_Parameters.Count; i++) 
					m_Command.Parameters.Add((SqlCeParameter)m_Parameters[i]);
				m_Command.Prepare();
				m_DataReader = m_Command.ExecuteReader();
			}
			catch (SqlCeException sqlex)
			{
				this.HandleSQLException(sqlex);
				m_Connection.Close();
				m_DataReader = null;
			}
			this.ClearParameters();
			return m_DataReader;
		} 
		/// <summary>
		/// Closes the connection whether or not a reader exists; the adapter reference is dropped
		/// only when a reader was present.
		/// </summary>
		public void CloseDataReader()
		{
			if (m_DataReader == null)
			{
				m_Connection.Close();
				return;
			} 
			if (!m_DataReader.IsClosed)
				m_DataReader.Close();
			m_Connection.Close();
			m_DataAdapter = null;
			return;
		}
		/// <summary>
		/// Returns false only for a SQL CE error, which is recorded in ErrorMessage; the affected
		/// row count is discarded.
		/// </summary>
		public bool ExecuteProcess(string strQuery)
		{
			bool bResult = true;
			this.CloseDataReader();
			try
			{
				m_Connection.Open();
				this.CreateCommand(strQuery);
				m_Command.Parameters.Clear();
				for (int i=0; i<m_Parameters.Count; i++) 
					m_Command.Parameters.Add((SqlCeParameter)m_Parameters[i]);
				m_Command.Prepare();
				m_Command.ExecuteNonQuery();
			}
			catch (SqlCeException sqlex)
			{
				this.HandleSQLException(sqlex);
				bResult = false;
			}
			finally
			{
				m_Connection.Close();
			}
			this.ClearParameters();
			return bResult;
		}
		public int ExecuteInsert(string strQuery)
		{
			int nNew = -1;
			this.CloseDataReader();
			try
			{
				m_Connection.Open();
				this.CreateCommand(strQuery);
				m_Command.Parameters.Clear();
				for (int i=0; i<m_Parameters.Count; i++) 
					m_Command.Parameters.Add((SqlCeParameter)m_Parameters[i]);
				m_Command.Prepare();
				m_Command.ExecuteNonQuery();
				// get the ID of the new event	
				this.CreateCommand("SELECT @@IDENTITY as NewId");
				object objID = m_Command.ExecuteScalar();
				nNew = int.Parse(objID.ToString());
			}
			catch (SqlCeException sqlex)
			{
				this.HandleSQLException(sqlex);
			}  
			finally
			{
				m_Connection.Close();
			} 
			this.ClearParameters();
			return nNew;
		}

		/// <summary>
		/// The adapter opens and closes the connection itself during Fill. A SQL CE error yields an
		/// empty DataSet, not null.
		/// </summary>
		public DataSet GetDataSet(string strQuery)
		{
			this.CloseDataReader();
			DataSet ds = new DataSet();
			try
			{ 
				CreateAdapter(strQuery);
				m_DataAdapter.SelectCommand.Parameters.Clear();
				for (int i=0; i<m_Parameters.Count; i++) 
					m_DataAdapter.SelectCommand.Parameters.Add((SqlCeParameter)m_Parameters[i]);
				m_DataAdapter.Fill(ds);
				//no need to close any adapter 
			}
			catch (SqlCeException sqlex)
			{
				HandleSQLException(sqlex);
			}
			this.ClearParameters();
			return ds;
		}
		/// <summary>
		/// The type is given as SqlDbType, so the value is queued for the next call only and is
		/// dropped after that call runs.
		/// </summary>
		public void AddParameter(string name, SqlDbType dbType, object obj)
		{
			SqlCeParameter p = new SqlCeParameter(name, dbType);
			p.Value = obj;
			m_Parameters.Add(p);
		}
		public void ClearParameters()
		{
			m_Parameters.Clear();
		} 
		/// <summary>
		/// Lists each SQL CE error with its hex HResult, message, native error and source. Numeric
		/// parameters equal to zero and empty string parameters are left out.
		/// </summary>
		private void HandleSQLException (SqlCeException exSQL)
		{
			m_strMessage = "";
			StringBuilder sb = new StringBuilder();
			foreach (SqlCeError err in exSQL.Errors)
			{
				sb.Append("\nError Code: " + err.HResult.ToString("X"));
				sb.Append("\nMessage   : " + err.Message);
				sb.Append("\nMinor Err.: " + err.NativeError); 
				sb.Append("\nSource    : " + err.Source); 
				foreach (int nErrNumParm in err.NumericErrorParameters)
					if (nErrNumParm != 0)
						sb.Append("\nNum. Par. : " + nErrNumParm);
				foreach (string strErrParm in err.ErrorParameters)
					if (string.Empty != strErrParm)
						sb.Append("\nErr. Par. : " + strErrParm);
			}
			m_strMessage = sb.ToString();
			sb.Remove(0, sb.Length);
		} 
	}

	/// <summary>
	/// 
	/// This class manages the local database 
	/// 
	/// </summary>
	public class DatabaseManager
	{
		/// <summary>
		/// Path of the local database file, used both to delete it and, through m_strConnection, to
		/// open it.
		/// </summary>
		private string m_strDBFile;
		private string m_strConnection;
		private string m_strRemoteConnection;
		private string m_strURL;
		private string m_strInternetLogin;
		private string m_strInternetPassword;
		private string m_strMessage;
                


		/// <summary>
		/// Initialize a manager for local database 
		/// </summary>
		public DatabaseManager (string strDBFile, string strURL, 
			string strRemoteConnection, string strInternetLogin, 
			string strInternetPassword)
		{
			this.m_strDBFile = strDBFile;
			// The local connection string is only the data source, for example "Data Source =
			// a.sdf".
			m_strConnection = "Data Source = " + strDBFile;
			this.m_strURL = strURL;
			this.m_strRemoteConnection = strRemoteConnection;
			this.m_strInternetLogin = strInternetLogin;
			this.m_strInternetPassword = strInternetPassword;
		}
		/// <summary>
		/// The last error message of this manager
		/// </summary>
		public string ErrorMessage
		{
			get {return m_strMessage;}
		}
		/// <summary>
		/// Recreate a database, and delete the old database.
		/// </summary>
		public bool Recreate()
		{ 
			if (File.Exists(m_strDBFile))
				try
				{
					File.Delete(m_strDBFile);
				}
				catch (Exception ex)
				{
					//unable to delete file
					m_strMessage = "Unable to recreate the database." + ex.Message;
					return false;
				}
			SqlCeEngine en = new SqlCeEngine(m_strConnection);
			try
			{
				en.CreateDatabase();
			}
			finally
			{
				en.Dispose();
			}
			return true;
		}


		 
		/// <summary>
		/// Update the schema for only one table
		/// </summary>
		public bool PullTable(string strTable)
		{
			return PullTable(strTable, true);
		}
		/// <summary>
		/// Updata schema for only one table, and delete all the data in the table
		/// </summary>
		public bool PullTableEmpty(string strTable, bool bReadOnly)
		{
			if (this.PullTable(strTable, bReadOnly))
			{
				this.ClearTable(strTable);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Updata schema for only one table, with Options.
		/// </summary>
		public bool PullTable(string strTable, bool bReadOnly)
		{
			// Pulls every row and column of the remote table into a local table of the same name.
			return PullTable(strTable, "SELECT * FROM " + strTable, bReadOnly);
		} 
		/// <summary>
		/// The ADO.NET fill method always returns a read-only, forward-only cursor containing the records returned by the query. 
		/// Map table data to existing database objects to preserve unique data in your local database tables or columns. 
		/// you can use the SqlCeRemoteDataAccess object to run an SQL query against the SQL Server 2000 or SQL Server 2005 database. 
		/// 1. Create the SqlCeRemoteDataAccess object.  2.Set the InternetLogin and InternetPassword properties.
		/// 3. Call the Pull method, specifying strTable SELECT as Query
		/// 
		/// Update Schema for only certain query
		/// </summary>
		public bool PullTable(string strTable, string strQuery, bool bReadOnly)
		{
			bool bResult = true;
			RdaTrackOption trackOption;
			if (bReadOnly) trackOption = RdaTrackOption.TrackingOff;
			else trackOption = RdaTrackOption.TrackingOnWithIndexes;
			// Empties any earlier error table first. If it does not exist, the DataAccess call
			// just returns false and nothing is reported.
			ClearErrorTable(strTable);
			SqlCeRemoteDataAccess rda = new 
				SqlCeRemoteDataAccess(this.m_strURL, this.m_strConnection);
			try
			{
				rda.InternetLogin = this.m_strInternetLogin;
				rda.InternetPassword = this.m_strInternetPassword;
				rda.Pull(strTable, strQuery, this.m_strRemoteConnection, trackOption, strTable + "ErrorTable");
			}
			catch (SqlCeException SQLex)
			{
				this.HandleSQLException(SQLex);
				bResult = false;
			}
			finally
			{
				rda.Dispose();
			}
			
			return bResult;
		} 
		/// <summary>
		/// After you pull the db from sql server, the identity seed on pocket pc will reset to 1, 
		/// because we delete the old DB.
		/// Use this funtion to reset the identity seed on pocket pc
		/// </summary>
		public bool UpdateIdentitySeed(string strTable, string strColumn)
		{ 

			bool bResult = true;
			SqlCeConnection cn = new SqlCeConnection(m_strConnection);
			SqlCeCommand cm = new SqlCeCommand();
			
			try
			{
				cn.Open();
				cm.Connection = cn;
				cm.CommandText = "SELECT max(" + strColumn + ") FROM " + strTable;
				int nEvent;
				// For an empty table MAX returns DBNull, whose ToString is "", so the seed becomes
				// 1.
				string str = cm.ExecuteScalar().ToString();
				if (str == "")
					nEvent = 0;
				else
					nEvent = int.Parse(str);
				
				cm.CommandText = "ALTER TABLE " + strTable + " ALTER COLUMN " + strColumn +
					" IDENTITY (" + (nEvent+1).ToString() + ",1)";
				cm.ExecuteNonQuery();
			}
			catch (SqlCeException SQLex)
			{
				HandleSQLException(SQLex);
				bResult = false;
			}
			finally
			{
				cm.Dispose();
				cn.Close();
			}
			
			return bResult;
		} 
		/// <summary>
		/// Unlike the DataAccess version, this one starts with the exception message, uses
		/// lowercase hex, leaves a blank line after each error and appends any inner exception
		/// message.
		/// </summary>
		private void HandleSQLException (SqlCeException Ex)
		{
			m_strMessage = "";
			System.Data.SqlServerCe.SqlCeErrorCollection ec = Ex.Errors;
			StringBuilder bldrErrors = new StringBuilder();
			bldrErrors.Append("SQL Exception: " + Ex.Message + "\r\n"); 
			foreach (System.Data.SqlServerCe.SqlCeError err in ec)
			{
				bldrErrors.Append("SqlCeError: " + err.Message + "\r\n"); 
				bldrErrors.Append("Source: " + err.Source + "\r\n"); 
				bldrErrors.Append("Native Error: " + err.NativeError + "\r\n"); 
				bldrErrors.Append("HResult: " + err.HResult.ToString("x") + "\r\n");
				foreach (int nErrNumParm in err.NumericErrorParameters)
					if (nErrNumParm != 0)
						bldrErrors.Append("Parameter=" + nErrNumParm.ToString() + "\r\n");
				bldrErrors.Append("\r\n"); 
			}
			if (Ex.InnerException != null)
				bldrErrors.Append("InnerException: " + Ex.InnerException.Message + "\r\n");
			m_strMessage = bldrErrors.ToString();
			bldrErrors = null;
		} 
		/// <summary>
		/// Push changes form local Database to remote database (SQL Server)
		/// </summary>
		public bool PushTable(string strTable)
		{
			bool bResult = true;
			ClearErrorTable(strTable);
			SqlCeRemoteDataAccess rda = new 
				SqlCeRemoteDataAccess(this.m_strURL, this.m_strConnection);
			try
			{ 
				rda.InternetLogin = this.m_strInternetLogin;
				rda.InternetPassword = this.m_strInternetPassword;

				rda.Push(strTable, this.m_strRemoteConnection, RdaBatchOption.BatchingOff);
			}
			catch (SqlCeException SQLex)
			{
				this.HandleSQLException(SQLex);
				bResult = false;
			}
			finally
			{
				rda.Dispose();
			}
			
			return bResult;
		}
		/// <summary>
		/// Runs through its own DataAccess and ignores the result, so a failed drop is not
		/// reported.
		/// </summary>
		public void DropTable(string strTable)
		{
			DataAccess ac = new DataAccess(this.m_strConnection);
			ac.ExecuteProcess("DROP TABLE " + strTable);
		} 
		/// <summary>
		/// Deletes all rows but keeps the table; any SQL CE error is absorbed by DataAccess.
		/// </summary>
		private void ClearTable(string strTable)
		{
			DataAccess ac = new DataAccess(this.m_strConnection);
			ac.ExecuteProcess("Delete FROM " + strTable);
		}
		/// <summary>
		/// Uses the same name suffix that PullTable passes as the error table, so it empties the
		/// rows from the last pull or push.
		/// </summary>
		private void ClearErrorTable(string strTable)
		{
			this.ClearTable(strTable + "ErrorTable");
		}	 
		  
	}
}
