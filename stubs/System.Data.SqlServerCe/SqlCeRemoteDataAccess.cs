/*
 * Stand-in for SQL Server CE's remote data access: only its shape for now, so that FenriRio's
 * DatabaseManager compiles; Pull and Push report that no remote server is there.
 */
using System;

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

		public void Pull(string strTable, string strQuery, string strRemoteConnection, RdaTrackOption nTrack, string strErrorTable)
		{
			throw new SqlCeException("No remote server is there.", null);
		}

		public void Push(string strTable, string strRemoteConnection, RdaBatchOption nBatch)
		{
			throw new SqlCeException("No remote server is there.", null);
		}

		public void Dispose()
		{
		}
	}
}
