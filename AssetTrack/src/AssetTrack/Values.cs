/*
 * Keeps the user's display and sort preferences in the registry key Software\AssetTrack under
 * LocalMachine, and keeps a cached, sorted list of lookup strings for each value type from
 * tblValues. Initialize reads every preference and writes a default for any value that is missing.
 * Each property setter writes back only when its value changes. SortQueryString turns the two sort
 * settings into an ORDER BY clause through SortColumns. GetDisplayList loads a type's list from
 * the database on first use, and Add inserts a new string into both the table and that cached
 * list.
 */
using System;
using System.Collections;
using System.Data.SqlServerCe;
using FenriRio;
using OpenNETCF.Win32;

namespace AssetTrack
{
	/// <summary>
	/// Summary description for Values.
	/// </summary>
	public class Values
	{
		#region Value Static Vars
		/// <summary>
		/// Indexed by the Type enum; the entry is the literal stored in tblValues.colType. Columns
		/// follows the same index order.
		/// </summary>
		static internal string[] Types = new string[] {"Desc", "Loc", "Dept", "Manuf", "Model", "Year", "Serial", "TagId"};
		static internal string[] Columns = new string[] {"colDesc", "colLoc", "colDept", "colManuf", "colModel", "colYear", "colSerial", "colTagId"};
		#endregion

		#region Sort Static Vars
		public string[] ShowDisplay = new string[] {"Loc/Dept, Desc", "Desc, Loc/Dept", "Desc Only"};
		/// <summary>
		/// Indexed by SortType, so its order must match that enum and ShowSort1/ShowSort2. The
		/// empty entry at index 9 is SortNone, which SortQueryString never emits.
		/// </summary>
		private string[] SortColumns = new string[] {"c.colCat", "a.colCreated", "a.colDept", "a.colDesc", "a.colFound", "a.colLoc", "a.colManuf", "a.colModel", "a.colModified", "", "a.colSerial", "a.colTagId", "a.colYear"};
		public string[] ShowSort1 = new string[] {"Category", "CreatedDate", "Department", "Description", "Found", "Location", "Manufacturer", "Model", "ModifiedDate", "NONE", "Serial#", "TagId", "Year"};
		public string[] ShowSort2 = new string[] {"Category", "CreatedDate", "Department", "Description", "Found", "Location", "Manufacturer", "Model", "ModifiedDate", "NONE", "Serial#", "TagId", "Year"};

		#endregion

		#region Value Enums
		public enum Type
		{
			Desc = 0,
			Loc = 1,
			Dept = 2,
			Manuf = 3,
			Model = 4,
			Year = 5,
			Serial = 6,
			TagId = 7,
			NumTypes = 8
		};
		#endregion

		#region Sort Enums
		public enum DisplayType
		{
			DisplayLocDeptDesc = 0,
			DisplayDescLocDept = 1,
			DisplayDesc = 2
		}

		public enum SortType
		{
			SortCat = 0,
			SortCreated = 1,
			SortDept = 2,
			SortDesc = 3,
			SortFound = 4,
			SortLoc = 5,
			SortManuf = 6,
			SortModel = 7,
			SortModified = 8,
			SortNone = 9,
			SortSerial = 10,
			SortTagId = 11,
			SortYear = 12
		}

		#endregion

		#region Sort Vars
		private DisplayType	m_nShowType = DisplayType.DisplayLocDeptDesc;
		private SortType	m_nSort1 = SortType.SortNone;
		private SortType	m_nSort2 = SortType.SortNone;
		private bool		m_bSort1Desc = false;
		private bool		m_bSort2Desc = false;
		private bool		m_bAutoNext = false;

		#endregion

		#region Value Vars
		/// <summary>
		/// One slot per Type. A true flag means the matching m_DisplayLists entry has been filled
		/// and will not be queried again.
		/// </summary>
		private bool[]		m_bLoaded = new bool[(int) Type.NumTypes];
		private ArrayList[]	m_DisplayLists = new ArrayList[(int) Type.NumTypes];
		#endregion

		#region Initialization
		public Values()
		{
			for (int i = 0; i < (int) Type.NumTypes; i++)
			{
				m_bLoaded[i] = false;
			}
		}

		public void Initialize()
		{
			object	val;
			int		value;

			// CreateSubKey opens the key or creates it, so the first run works. Each missing value
			// is written with its default so that later runs read it back.
			RegistryKey hkLastEntries = Registry.LocalMachine.CreateSubKey("Software\\AssetTrack");

			val = hkLastEntries.GetValue("ShowType");

			if (val == null)
			{
				m_nShowType = DisplayType.DisplayLocDeptDesc;
				value = (int) m_nShowType;

				hkLastEntries.SetValue("ShowType", value);
			}
			else
			{
				// Stored values are parsed through ToString, so a non-numeric registry value makes
				// int.Parse throw a FormatException.
				m_nShowType = (DisplayType) int.Parse(val.ToString());
			}

			val = hkLastEntries.GetValue("SortType1");

			if (val == null)
			{
				// The first-run defaults sort by location first, then by description.
				m_nSort1 = SortType.SortLoc;
				value = (int) m_nSort1;

				hkLastEntries.SetValue("SortType1", value);
			}
			else
			{
				m_nSort1 = (SortType) int.Parse(val.ToString());
			}

			val = hkLastEntries.GetValue("SortType2");

			if (val == null)
			{
				m_nSort2 = SortType.SortDesc;
				value = (int) m_nSort2;

				hkLastEntries.SetValue("SortType2", value);
			}
			else
			{
				m_nSort2 = (SortType) int.Parse(val.ToString());
			}

			val = hkLastEntries.GetValue("SortDesc1");

			if (val == null)
			{
				m_bSort1Desc = false;
				value = 0;

				hkLastEntries.SetValue("SortDesc1", value);
			}
			else
			{
				// Any nonzero stored integer reads as true, and only 0 reads as false.
				m_bSort1Desc = (int.Parse(val.ToString()) == 0) ? false : true;
			}

			val = hkLastEntries.GetValue("SortDesc2");

			if (val == null)
			{
				m_bSort2Desc = false;
				value = 0;

				hkLastEntries.SetValue("SortDesc2", value);
			}
			else
			{
				m_bSort2Desc = (int.Parse(val.ToString()) == 0) ? false : true;
			}

			val = hkLastEntries.GetValue("AutoNext");

			if (val == null)
			{
				m_bAutoNext = false;
				value = 0;

				hkLastEntries.SetValue("AutoNext", value);
			}
			else
			{
				m_bAutoNext = (int.Parse(val.ToString()) == 0) ? false : true;
			}

			hkLastEntries.Close();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Show - the format for showing Loc and Desc.
		/// </summary>
		public DisplayType Show
		{
			get { return m_nShowType; }
			set
			{
				// The registry is written only on a real change, so assigning the same value again
				// does no registry access.
				if (m_nShowType != value)
				{
					m_nShowType = value;

					RegistryKey hkLastEntries = Registry.LocalMachine.CreateSubKey("Software\\AssetTrack");

					int val = (int) m_nShowType;

					hkLastEntries.SetValue("ShowType", val);
					hkLastEntries.Close();
				}
			}
		}

		/// <summary>
		/// Sort1 - the first grid sort column.
		/// </summary>
		public SortType Sort1
		{
			get { return m_nSort1; }
			set
			{
				if (m_nSort1 != value)
				{
					m_nSort1 = value;

					RegistryKey hkLastEntries = Registry.LocalMachine.CreateSubKey("Software\\AssetTrack");

					int val = (int) m_nSort1;

					hkLastEntries.SetValue("SortType1", val);
					hkLastEntries.Close();
				}
			}
		}

		/// <summary>
		/// Sort2 - the second grid sort column.
		/// </summary>
		public SortType Sort2
		{
			get { return m_nSort2; }
			set
			{
				if (m_nSort2 != value)
				{
					m_nSort2 = value;

					RegistryKey hkLastEntries = Registry.LocalMachine.CreateSubKey("Software\\AssetTrack");

					int val = (int) m_nSort2;

					hkLastEntries.SetValue("SortType2", val);
					hkLastEntries.Close();
				}
			}
		}

		/// <summary>
		/// Sort1Desc - first grid sort descending order.
		/// </summary>
		public bool Sort1Desc
		{
			get { return m_bSort1Desc; }
			set
			{
				if (m_bSort1Desc != value)
				{
					m_bSort1Desc = value;

					RegistryKey hkLastEntries = Registry.LocalMachine.CreateSubKey("Software\\AssetTrack");

					int val = m_bSort1Desc ? 1 : 0;

					hkLastEntries.SetValue("SortDesc1", val);
					hkLastEntries.Close();
				}
			}
		}

		/// <summary>
		/// Sort2Desc - second grid sort descending order.
		/// </summary>
		public bool Sort2Desc
		{
			get { return m_bSort2Desc; }
			set
			{
				if (m_bSort2Desc != value)
				{
					m_bSort2Desc = value;

					RegistryKey hkLastEntries = Registry.LocalMachine.CreateSubKey("Software\\AssetTrack");

					int val = m_bSort2Desc ? 1 : 0;

					hkLastEntries.SetValue("SortDesc2", val);
					hkLastEntries.Close();
				}
			}
		}

		/// <summary>
		/// AutoNext - automatically go to next record.
		/// </summary>
		public bool AutoNext
		{
			get { return m_bAutoNext; }
			set
			{
				if (m_bAutoNext != value)
				{
					m_bAutoNext = value;

					RegistryKey hkLastEntries = Registry.LocalMachine.CreateSubKey("Software\\AssetTrack");

					int val = m_bAutoNext ? 1 : 0;

					hkLastEntries.SetValue("AutoNext", val);
					hkLastEntries.Close();
				}
			}
		}

		/// <summary>
		/// SortQueryString - the SQL ORDER By string.
		/// </summary>
		public string SortQueryString
		{
			get
			{
				// Example: Sort1=SortLoc ascending and Sort2=SortDesc descending yield " ORDER BY
				// a.colLoc ASC, a.colDesc DESC". If Sort1 is SortNone the result is empty and
				// Sort2 is ignored. The leading space lets the text be appended directly to a
				// query.
				string strSort = "";

				if (m_nSort1 != SortType.SortNone)
				{
					strSort += " ORDER BY ";
					strSort += SortColumns[(int) m_nSort1];
					if (m_bSort1Desc)
					{
						strSort += " DESC";
					}
					else
					{
						strSort += " ASC";
					}

					if (m_nSort2 != SortType.SortNone)
					{
						strSort += ", ";
						strSort += SortColumns[(int) m_nSort2];
						if (m_bSort2Desc)
						{
							strSort += " DESC";
						}
						else
						{
							strSort += " ASC";
						}
					}
				}

				return strSort;
			}
		}
		#endregion

		#region Value Functions
		/// <summary>
		/// Load retrieves all the entries of the passed type (if currently
		/// not loaded) into its display list.
		/// </summary>
		/// <param name="nType"></param>
		private void Load(Type nType)
		{
			// An out-of-range Type value does nothing and leaves the arrays untouched.
			if (((int) nType >= 0) && ((int) nType < (int) Type.NumTypes))
			{
				if (!m_bLoaded[(int) nType])
				{
					// The list is created before the query, so a null or closed reader leaves an
					// empty list. The type is still marked loaded afterwards. The ORDER BY
					// colValue gives the sorted order that Add's BinarySearch relies on.
					m_DisplayLists[(int) nType] = new ArrayList();

					SqlCeDataReader dr = Global.DataAccess.GetDataReader("SELECT colValue FROM tblValues WHERE colType = '" + Types[(int) nType] + "' ORDER BY colValue");

					if (dr != null)
					{
						if (!dr.IsClosed)
						{
							while (dr.Read())
							{
								m_DisplayLists[(int) nType].Add(dr.GetString(0));
							}
						}
					}

					// CloseDataReader is called even when no reader was returned.
					Global.DataAccess.CloseDataReader();

					m_bLoaded[(int) nType] = true;
				}
			}
		}

		/// <summary>
		/// GetDisplayList retrieves all the entries of the passed type (if currently
		/// not loaded) and returns an ArrayList containing the strings.
		/// </summary>
		/// <param name="nType"></param>
		/// <returns>ArrayList</returns>
		public ArrayList GetDisplayList(Type nType)
		{
			// An out-of-range type returns null instead of a list.
			if (((int) nType < 0) || ((int) nType >= (int) Type.NumTypes))
			{
				return null;
			}

			Load(nType);

			return m_DisplayLists[(int) nType];
		}

		/// <summary>
		/// Add - adds the passed string to the passed type and returns the index of the added item.
		/// </summary>
		/// <param name="nType"></param>
		/// <param name="strValue"></param>
		/// <returns>int</returns>
		public int Add(Type nType, string strValue)
		{
			// A null or empty string, or an out-of-range type, returns 0 without touching the list
			// or the database.
			if (((int) nType < 0) || ((int) nType >= (int) Type.NumTypes) || (strValue == null) || (strValue.Length <= 0))
			{
				return 0;
			}

			ArrayList DisplayList = GetDisplayList(nType);

			// With a null comparer BinarySearch uses the default comparer, and a negative result
			// means the string is absent. This requires the list to be sorted.
			int ind = DisplayList.BinarySearch(0, DisplayList.Count, strValue, null);

			if (ind < 0)
			{
				// Single quotes are doubled so the value stays inside the SQL literal; for example
				// Tech's becomes Tech''s. A failed insert returns -1 and leaves the cached list
				// unchanged.
				if (!Global.DataAccess.ExecuteProcess("INSERT INTO tblValues (colType, colValue) VALUES ('" + Types[(int) nType] + "', '" + strValue.Replace("'", "''") + "')"))
				{
					return -1;
				}

				// The string is appended, the list is re-sorted to keep future BinarySearch calls
				// valid, and a new search finds its index. Example: with [Chair, Table], adding
				// Desk gives [Chair, Desk, Table] and returns 1.
				DisplayList.Add(strValue);
				DisplayList.Sort();

				ind = DisplayList.BinarySearch(0, DisplayList.Count, strValue, null);
			}
		
			return ind;
		}
		#endregion
	}
}
