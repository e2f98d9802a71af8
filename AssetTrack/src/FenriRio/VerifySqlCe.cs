using System;
using System.Runtime.InteropServices;

namespace FenriRio
{
	/// <summary>
	/// Summary description for VerifySqlCe.
	/// </summary>
	public class VerifySqlCe
	{
		// Create Process
		[StructLayout(LayoutKind.Sequential)]
		private class ProcessInfo
		{
			public IntPtr hProcess;
			public IntPtr hThread;
			public int ProcessId;
			public int ThreadId;
		}

		[DllImport("coredll.Dll")] private static extern int CreateProcess(
			string strImageName,
			string strCmdLine,
			IntPtr pProcessAttributes,
			IntPtr pThreadAttributes,
			int bInheritsHandle,
			int dwCreationFlags,
			IntPtr pEnvironment,
			IntPtr pCurrentDir,
			byte[] bArray,
			ProcessInfo oProc);

		[DllImport("coredll.Dll")] private static extern int WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);
		[DllImport("coredll.Dll")] private static extern int CloseHandle(IntPtr hObject);
		private const int INFINITE = -1;

		public VerifySqlCe()
		{
		}

		/// <summary>
		/// Verify verifies that SQLCE 2.0 is installed, else it displays a message and returns false.
		/// </summary>
		/// <returns>bool</returns>
		public static bool Verify()
		{
			return Verify(true);
		}

		/// <summary>
		/// Verify verifies that SQLCE 2.0 is installed, else it displays a message and returns false.
		/// </summary>
		/// <param name="bShowError">bool</param>
		/// <returns>bool</returns>
		public static bool Verify(bool bShowError)
		{
			bool bSQLInstalled = true;

			// Check if SQLCE 2.0 Installed

			OpenNETCF.Win32.RegistryKey hkSQLCE;

			hkSQLCE = OpenNETCF.Win32.Registry.LocalMachine.CreateSubKey("Software\\Apps\\Microsoft SQLCE 2.0");
			
			object val;

			val = hkSQLCE.GetValue("Instl");
                
			hkSQLCE.Close();

			if ((val == null) || (int.Parse(val.ToString()) == 0))
			{
				// SQLCE not installed

				// See if CAB file exists

				if (!System.IO.File.Exists("\\Program Files\\AssetTrack\\sqlce.wce4.armv4.CAB"))
				{
					bSQLInstalled = false;
				}
				else
				{
					// Run the SQLCE Installer

					ProcessInfo MyProc = new ProcessInfo();

					byte[] bArray = new byte[128];

					int ret = CreateProcess(
						"\\Windows\\wceload.exe",
						" /noui \"\\Program Files\\AssetTrack\\sqlce.wce4.armv4.CAB\"",
						IntPtr.Zero,
						IntPtr.Zero,
						0,
						0,
						IntPtr.Zero,
						IntPtr.Zero,
						bArray,
						MyProc);

					bSQLInstalled = false;

					// Need to wait until done, then see whether the installer wrote its mark

					if (ret != 0)
					{
						WaitForSingleObject(MyProc.hProcess, INFINITE);
						CloseHandle(MyProc.hThread);
						CloseHandle(MyProc.hProcess);

						hkSQLCE = OpenNETCF.Win32.Registry.LocalMachine.CreateSubKey("Software\\Apps\\Microsoft SQLCE 2.0");
						val = hkSQLCE.GetValue("Instl");
						hkSQLCE.Close();
						bSQLInstalled = (val != null) && (int.Parse(val.ToString()) != 0);
					}
				}
			}

            if (bShowError)
            {
                if (!bSQLInstalled)
                {
                    System.Windows.Forms.MessageBox.Show("The Microsoft SQLCE 2.0 package has not been installed."
										+ "  Please install the package before running this application.",
										"SQLCE Not Found",System.Windows.Forms.MessageBoxButtons.OK, 
										System.Windows.Forms.MessageBoxIcon.Warning, 
										System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }

			return bSQLInstalled;
		}
	}
}
