/*
 * Holds one asset in memory and moves it to and from tblAssets. The Guid constructor loads an
 * existing row together with its category name. The other constructor builds a new record with a
 * fresh id and resolves the category name to an id through the Category setter. InsertRecord,
 * UpdateRecord and DeleteRecord queue their id and date parameters on the shared Global.DataAccess
 * right before running one statement. Insert and delete keep Global.NumAssets in step when that
 * statement succeeds.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlServerCe;

namespace AssetTrack
{
	public class AssetRecord
	{
		private string m_Desc = "";
		private string m_Loc = "";
		private string m_Dept = "";
		private string m_Manuf = "";
		private string m_Model = "";
		private string m_Year = "";
		private string m_Serial = "";
		private string m_TagId = "";
		private string m_Note = "";
		private bool m_Found = false;
		private string m_Cat = "";
		/// <summary>
		/// Id of the category row named by m_Cat; this is the value that tblAssets.colCat stores.
		/// </summary>
		private Guid m_CatId = Guid.Empty;

		private Guid m_Id = Guid.Empty;
		private DateTime m_CreatedTime = DateTime.Now;
		private DateTime m_ModifiedTime = DateTime.Now;

		public AssetRecord(Guid oldId)
		{
			m_Id = oldId;

			// Column 0 is the asset's category id and column 11 is the category name from the
			// joined table, and the ordinal reads below depend on this column order.
			string strSql = "SELECT a.colCat, a.colDesc, a.colLoc, a.colDept, a.colManuf, a.colModel, a.colYear, a.coLSerial, a.colTagId, a.colNote, a.colFound, b.colCat, a.colCreated, a.colModified";
			strSql += " FROM tblAssets AS a, tblCategories AS b";
			strSql += " WHERE a.colId=?";
			strSql += " AND a.colCat = b.colGuid";

			Global.DataAccess.AddParameter("id", SqlDbType.UniqueIdentifier, m_Id);
			SqlCeDataReader dr = Global.DataAccess.GetDataReader(strSql);

			// When no row matches, or no reader could be opened, every field but m_Id keeps its
			// default: empty strings, Guid.Empty, false and the construction time.
			if ((dr != null) && (!dr.IsClosed))
				if (dr.Read())
				{
					m_CatId = dr.GetGuid(0);
					m_Desc = dr.GetString(1);
					m_Loc = dr.GetString(2);
					m_Dept = dr.GetString(3);
					m_Manuf = dr.GetString(4);
					m_Model = dr.GetString(5);
					m_Year = dr.GetString(6);
					m_Serial = dr.GetString(7);
					m_TagId = dr.GetString(8);
					m_Note = dr.GetString(9);
					m_Found = dr.GetBoolean(10);
					// The name is set straight into the field rather than through Category, so
					// loading never runs the category lookup or inserts a category.
					m_Cat = dr.GetString(11);
					m_CreatedTime = dr.GetDateTime(12);
					m_ModifiedTime = dr.GetDateTime(13);
				}

			// This runs whether or not a row was read, so the reader is released on every path.
			Global.DataAccess.CloseDataReader();
		}

		public AssetRecord(string newCat, string newDesc, string newLoc, string newDept, string newManuf, string newModel, string newYear, string newSerial, string newTagId, string newNote, bool newFound)
		{
			// Going through the Category setter runs a query against tblCategories and can insert
			// a new category row before any other field is set.
			Category = newCat;

			m_Id = FenriRio.PocketGuid.NewGuid();
			m_Desc = newDesc;		
			m_Loc = newLoc;
			m_Dept = newDept;
			m_Manuf = newManuf;
			m_Model = newModel;
			m_Year = newYear;
			m_Serial = newSerial;
			m_TagId = newTagId;
			m_Note = newNote;
			m_Found = newFound;

			m_CreatedTime = DateTime.Now;
			m_ModifiedTime = DateTime.Now;
		}

		#region Public Properties

		public string Description
		{
			get { return m_Desc;}
			set { m_Desc = value;}
		}

		public string Location
		{
			get { return m_Loc;}
			set { m_Loc = value;}
		}

		public string Department
		{
			get { return m_Dept;}
			set { m_Dept = value;}
		}

		public string Manufacturer
		{
			get { return m_Manuf;}
			set { m_Manuf = value;}
		}

		public string Model
		{
			get { return m_Model;}
			set { m_Model = value;}
		}

		public string Year
		{
			get { return m_Year;}
			set { m_Year = value;}
		}

		public string Serial
		{
			get { return m_Serial;}
			set { m_Serial = value;}
		}

		public string TagId
		{
			get { return m_TagId;}
			set { m_TagId = value;}
		}

		public string Note
		{
			get { return m_Note;}
			set { m_Note = value;}
		}
		public bool Found
		{
			get { return m_Found;}
			set { m_Found = value;}
		}

		public Guid Id
		{
			get { return m_Id;	}
		}

		public DateTime CreatedTime
		{
			get { return m_CreatedTime;}
			set { m_CreatedTime = value;}
		}

		public DateTime ModifiedTime
		{
			get { return m_ModifiedTime;}
			set { m_ModifiedTime = value;}
		}

		/// <summary>
		/// Setting a name looks it up in tblCategories by exact name and takes its colGuid as
		/// m_CatId. An unknown name is passed to Categories.Add instead.
		/// </summary>
		public string Category
		{
			get { return m_Cat; }
			set 
			{ 
				m_Cat = value;
				string strSql = "SELECT colGuid FROM tblCategories ";
				strSql += "WHERE colCat = '" + Global.EscapeSql(m_Cat) + "'";

				SqlCeDataReader dr = Global.DataAccess.GetDataReader(strSql);

				if ((dr != null) && (!dr.IsClosed))
					if (dr.Read())
					{
						m_CatId = dr.GetGuid(0);
						// The reader is closed here as well, because this early return skips the
						// closing call below.
						Global.DataAccess.CloseDataReader();
						return;
					}

				Global.DataAccess.CloseDataReader();

				// Add returns Guid.Empty when its insert fails, and m_CatId then takes that value.
				m_CatId = Global.Categories.Add(m_Cat);
			}
		}

		#endregion Public Properties

		#region Public Methods

		public bool InsertRecord()
		{
			m_CreatedTime = DateTime.Now;
			m_ModifiedTime = DateTime.Now;

			// Parameters are added in the same order as the ? markers they fill: id, category,
			// created, modified here, and category, modified, id in UpdateRecord.
			Global.DataAccess.AddParameter("@id", SqlDbType.UniqueIdentifier, m_Id);
			Global.DataAccess.AddParameter("@catid", SqlDbType.UniqueIdentifier, m_CatId);
			Global.DataAccess.AddParameter("@created", SqlDbType.DateTime, m_CreatedTime);
			Global.DataAccess.AddParameter("@modified", SqlDbType.DateTime, m_ModifiedTime);
		
			string strSql = "INSERT INTO tblAssets ";
			strSql += "(colId, colCat, colCreated, colModified, colDesc, colLoc, colDept, colManuf, colModel, colYear, colSerial, colTagId, colNote, colFound) VALUES ";
			// Text fields go in as quoted literals with each single quote doubled, so 5' cable is
			// written as '5'' cable'. A null field becomes an empty literal, because concatenating
			// null yields an empty string.
			strSql += "(?, ?, ?, ?, '" + Global.EscapeSql(m_Desc) + "', '" + Global.EscapeSql(m_Loc) + "', '" + Global.EscapeSql(m_Dept) + "', '" + Global.EscapeSql(m_Manuf) + "', '" + Global.EscapeSql(m_Model) + "', '" + Global.EscapeSql(m_Year) + "', '" + Global.EscapeSql(m_Serial) + "', '" + Global.EscapeSql(m_TagId) + "', '" + Global.EscapeSql(m_Note) + "', ";

			// colFound is a bit column, so it is written as the literal 1 or 0.
			if (m_Found == true)
				strSql += "1)";
			else
				strSql += "0)";

			if (Global.DataAccess.ExecuteProcess(strSql))
			{
				Global.NumAssets++;
				return true;
			}
			else
				return false;
		}

		public bool UpdateRecord()
		{
			m_ModifiedTime = DateTime.Now;

			Global.DataAccess.AddParameter("@catid", SqlDbType.UniqueIdentifier, m_CatId);
			Global.DataAccess.AddParameter("@modified", SqlDbType.DateTime, m_ModifiedTime);
			Global.DataAccess.AddParameter("@id", SqlDbType.UniqueIdentifier, m_Id);
		
			string strSql = "UPDATE tblAssets SET ";
			strSql += "colCat = ?, ";
			strSql += "colModified = ?, ";
			strSql += "colDesc = '" + Global.EscapeSql(m_Desc) + "', ";
			strSql += "colLoc = '" + Global.EscapeSql(m_Loc) + "', ";
			strSql += "colDept = '" + Global.EscapeSql(m_Dept) + "', ";
			strSql += "colManuf = '" + Global.EscapeSql(m_Manuf) + "', ";
			strSql += "colModel = '" + Global.EscapeSql(m_Model) + "', ";
			strSql += "colYear = '" + Global.EscapeSql(m_Year) + "', ";
			strSql += "colSerial = '" + Global.EscapeSql(m_Serial) + "', ";
			strSql += "colTagId = '" + Global.EscapeSql(m_TagId) + "', ";
			strSql += "colNote = '" + Global.EscapeSql(m_Note) + "', ";
			strSql += "colFound = ";
			if (m_Found)
				strSql += "1 ";
			else
				strSql += "0 ";
			strSql += "WHERE colId = ?"; 

			if (!Global.DataAccess.ExecuteProcess(strSql))
				return false;

			return true;
		}

		/// <summary>
		/// The method is static, so a row can be removed by id without loading it first.
		/// Global.NumAssets is decremented whenever the statement reports success.
		/// </summary>
		public static bool DeleteRecord(Guid assetId)
		{
			Global.DataAccess.AddParameter("@id", SqlDbType.UniqueIdentifier, assetId);
		
			string strSql = "DELETE FROM tblAssets"; 
			strSql += " WHERE colId = ?"; 

			if (!Global.DataAccess.ExecuteProcess(strSql))
				return false;

			Global.NumAssets--;

			return true;
		}
		#endregion
	}
}
