/*
 * Describes an asset search: the text, the field, and whether to match exactly. It turns that
 * search into a WHERE clause for tblAssets. GetCount and GetGuid append the clause and then queue
 * its parameter before running, so the clause and AddParameters agree on exact mode.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlServerCe;

namespace AssetTrack
{
	public class FindData
	{
		private string m_strText;
		private Values.Type m_nType;
		private bool m_bExact = false;

		public FindData()
		{
			m_strText = "";
			m_nType = Values.Type.Dept;
		}
		public FindData(string strText)
		{
			m_strText = strText;
			m_nType = Values.Type.Dept;
		}
		public FindData(Values.Type nType)
		{
			m_strText = "";
			m_nType = nType;
		}
		public FindData(string strText, Values.Type nType)
		{
			m_strText = strText;
			m_nType = nType;
		}

		public int GetCount()
		{
			string strSql = "SELECT COUNT(*) FROM tblAssets WHERE ";
			strSql += this.FindQueryString;

			AddParameters();
			return Global.DataAccess.GetId(strSql);
		}

		public Guid GetGuid()
		{
			string strSql = "SELECT colId FROM tblAssets WHERE ";
			strSql += this.FindQueryString;

			AddParameters();
			return Global.DataAccess.GetGuid(strSql);
		}

		public string Text
		{
			get {return m_strText;}
			set {m_strText = value;}
		}

		public Values.Type Type
		{
			get{return m_nType;}
			set{m_nType = value;}
		}

		public bool Exact
		{
			get {return m_bExact;}
			set {m_bExact = value;}
		}

		/// <summary>
		/// AddParameters - adds the text that an exact FindQueryString compares with, for its marker.
		/// </summary>
		public void AddParameters()
		{
			if (m_bExact)
				Global.DataAccess.AddParameter("@text", SqlDbType.NVarChar, m_strText);
		}

		public string TypeDisplay
		{
			// The enum value indexes both the display names and the column names, so the two lists
			// must share one order.
			get {return Values.Types[(int)m_nType];}
		}

		public string TypeColumn
		{
			get {return Values.Columns[(int)m_nType];}
		}

		public string FindQueryString
		{
			get 
			{
				if (m_bExact)
					return TypeColumn + " = ?";

				// For the text a'b this gives column LIKE '%a''b%', which matches anywhere in the
				// field. Any % or _ typed in the text keeps its LIKE meaning.
				string strSql = TypeColumn;
				strSql += " LIKE '%";
				strSql += Global.EscapeSql(Text);
				strSql += "%'";
				return strSql;
			}
		}
	}
}
