/*
 * Holds the application's shared state as static fields: the database file location, the database
 * manager and data access objects used by the record and search classes, the category and value
 * caches, the asset count and screen facts. CreateNewDatabase builds an empty schema, and
 * Initialize fills in the count, values and screen data at startup. EscapeSql doubles quotes for
 * values placed inside SQL literals.
 */
using System;
using FenriRio;
using System.Windows.Forms;

namespace AssetTrack
{
	public class Global
	{

		#region Private Declarations

        internal static string DataPathName = "AssetTrack";
        /// <summary>
        /// Static initializers run in text order, so each path must be declared after the fields it
        /// is built from. The data file resolves to AssetTrack\ATData.sdf.
        /// </summary>
        internal static string DataPath = DataPathName + "\\";
        internal static string DataFileName = "ATData.sdf";
        internal static string DataFilePathName = DataPath + DataFileName;
        internal static FenriRio.DatabaseManager DatabaseManager = new FenriRio.DatabaseManager(DataFilePathName, "", "", "", "");
        internal static FenriRio.DataAccess DataAccess = new FenriRio.DataAccess("Data Source = " + DataFilePathName);

		internal static Categories Categories = new Categories();
		internal static Values Values = new Values();

		internal static int NumAssets = 0;
		internal static int ScreenWidth = 240;
		internal static int ScreenHeight = 320;
		internal static bool SquareScreen = false;
		internal static EvneNor.registration Registration;
		#endregion

		#region Public Static Functions

		public static bool CreateNewDatabase()
		{
			// Each step returns false at the first failure, leaving in place any tables already
			// created.
			if (!DatabaseManager.Recreate())
				return false;
			
			if (!DataAccess.ExecuteProcess("CREATE TABLE tblCategories (colGuid uniqueidentifier, colCat nvarchar (64))"))
				return false;

			Guid idCat = FenriRio.PocketGuid.NewGuid();
			// Fills the ? marker of the next statement, which seeds the Unfiled category.
			DataAccess.AddParameter("@id", System.Data.SqlDbType.UniqueIdentifier, idCat);

			if (!DataAccess.ExecuteProcess("INSERT INTO tblCategories (colGuid, colCat) VALUES (?, 'Unfiled')"))
				return false;

			if (!DataAccess.ExecuteProcess("CREATE TABLE tblValues (colType nvarchar (8), colValue nvarchar (128))"))
				return false;

			if (!DataAccess.ExecuteProcess("CREATE TABLE tblAssets (colId uniqueidentifier, colCat uniqueidentifier, "
				+ "colDesc nvarchar (128), colLoc nvarchar (128), colDept nvarchar (128), colManuf nvarchar (128), colModel nvarchar (128), "
				+ "colYear nvarchar (128), colSerial nvarchar (128), colTagId nvarchar (128), colNote nvarchar (255), colCreated datetime, colModified datetime, colFound bit)"))
				return false; 
			// A new database has no assets, so the cached count starts at zero.
			NumAssets = 0;
			return true;
		}

		public static void Initialize()
		{
			NumAssets = DataAccess.GetId("SELECT COUNT(*) from tblAssets");
			Values.Initialize();

			// A screen such as 240 by 240 sets SquareScreen, which FindForm uses to move its
			// buttons up.
			Screen myScreen = Screen.PrimaryScreen;
			ScreenWidth = myScreen.Bounds.Width;
			ScreenHeight = myScreen.Bounds.Height;
			// check to see if its a square screen
			if (ScreenWidth == ScreenHeight)
				SquareScreen = true;

            Registration = new EvneNor.registration("Asset Track", 1445998643, 14, "Subscriptions are available.  Visit www.examplesoft.example to purchase your UnlockCode or call 555-0100.", 
                "Examplesoft Asset Track is provided without warranty and the user accepts full responsibility for any damages, consequential or otherwise, resulting from its use.", 
                "Examplesoft hopes you enjoy Asset Track.", 
                "expired", 
                true, false);

			Registration.TrialDoneMessage = "The trial period has ended.  Visit www.examplesoft.example to purchase your UnlockCode or call 555-0100.";
			Registration.InvalidCodeMessage = "The unlock code entered is invalid.  Please contact sales@examplesoft.example for help with subscribing.";
		}

		public static void Alert ( string strMessage, string strTitle )
		{
			MessageBox.Show(strMessage, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		internal static string EscapeSql(string strValue)
		{
			// A null value is returned as null, and every single quote is doubled, so 5' cable
			// becomes 5'' cable.
			if (strValue == null)
				return strValue;

			return strValue.Replace("'", "''");
		}

		#endregion
	}
}
