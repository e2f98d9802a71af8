/*
 * Keeps a sorted in-memory list of category names, read from tblCategories on first use. New names
 * are inserted both into the table and into that list. Add relies on the list staying sorted for
 * its binary search.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlServerCe;

namespace AssetTrack
{
	public class Categories
	{
		private ArrayList m_DisplayList;
		/// <summary>
		/// This is set once Load has filled the list, and the list is not read from the table again
		/// afterwards.
		/// </summary>
		bool m_bLoaded = false;

		public Categories()
		{
			m_bLoaded = false;
		}

		#region Private member functions

		private void Load()
		{
			if (!m_bLoaded)
			{				
				m_DisplayList = new ArrayList();

				string strSql = "SELECT colCat FROM tblCategories ORDER BY colCat";
				SqlCeDataReader dr = Global.DataAccess.GetDataReader(strSql);

				if ((dr != null) && (!dr.IsClosed))
					while (dr.Read())
						m_DisplayList.Add(dr.GetString(0));

				Global.DataAccess.CloseDataReader();
				m_bLoaded = true;
			}
		}

		#endregion Private member functions

		#region Public member functions

		public ArrayList DisplayList
		{
			get 
			{ 
				Load();
				return m_DisplayList; 
			}
		}

		public Guid Add(string strCat)
		{
			Load();

			// BinarySearch needs the list in sorted order. A negative result means the name is
			// absent; for example, searching Desks in Chairs, Unfiled gives -2.
			int nIndex = m_DisplayList.BinarySearch(0, m_DisplayList.Count, strCat, null);

			Guid idCat = Guid.Empty;

			if (nIndex < 0)
			{
				string strSql = "INSERT INTO tblCategories (colGuid, colCat) ";
				strSql += "VALUES (?, '" + Global.EscapeSql(strCat) + "')";

				idCat = FenriRio.PocketGuid.NewGuid();

				Global.DataAccess.AddParameter("@id", SqlDbType.UniqueIdentifier, idCat);

				if (!Global.DataAccess.ExecuteProcess(strSql))
				{
					idCat = Guid.Empty;
					return idCat;
				}

				m_DisplayList.Add(strCat);
				// Re-sorting after the append keeps later binary searches correct.
				m_DisplayList.Sort();
			}

			return idCat;
		}
		#endregion Public member functions
	}
}
