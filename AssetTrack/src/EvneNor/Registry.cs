/*
 * The registry helper of the registration: one key per name, kept under LocalMachine in the
 * machine's registry. Each call returns 0 on success and non-zero where the key or value is
 * missing; the readers fill their ref argument only on success.
 */
using System;
using RegistryKey = Microsoft.Win32.RegistryKey;

namespace EvneNor
{
	/// <summary>
	/// Summary description for Registry.
	/// </summary>
	public class Registry
	{
		private static RegistryKey Root = Microsoft.Win32.Registry.LocalMachine;

		private static object ReadValue(string strKey, string strName)
		{
			RegistryKey key = Root.OpenSubKey(strKey);
			if (key == null)
				return null;
			object val = key.GetValue(strName);
			key.Close();
			return val;
		}

		private static int WriteValue(string strKey, string strName, object value)
		{
			RegistryKey key = Root.CreateSubKey(strKey);
			key.SetValue(strName, value);
			key.Close();
			return 0;
		}

		public static int CreateKey(string strKey)
		{
			Root.CreateSubKey(strKey).Close();
			return 0;
		}

		public static int GetDWORDValue(string strKey, string strName, ref uint nValue)
		{
			object val = ReadValue(strKey, strName);
			if (!(val is int))
				return 1;
			nValue = unchecked((uint)(int)val);
			return 0;
		}

		public static int CreateValueDWORD(string strKey, string strName, uint nValue)
		{
			return WriteValue(strKey, strName, unchecked((int)nValue));
		}

		public static int GetStringValue(string strKey, string strName, ref string strValue)
		{
			object val = ReadValue(strKey, strName);
			if (!(val is string))
				return 1;
			strValue = (string)val;
			return 0;
		}

		public static int CreateValueString(string strKey, string strName, string strValue)
		{
			return WriteValue(strKey, strName, strValue);
		}

		public static int DeleteValue(string strKey, string strName)
		{
			if (ReadValue(strKey, strName) == null)
				return 1;
			RegistryKey key = Root.OpenSubKey(strKey, true);
			key.DeleteValue(strName);
			key.Close();
			return 0;
		}

		public static int DeleteKey(string strKey)
		{
			RegistryKey key = Root.OpenSubKey(strKey);
			if (key == null)
				return 1;
			key.Close();
			Root.DeleteSubKeyTree(strKey);
			return 0;
		}
	}
}
