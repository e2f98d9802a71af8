/*
 * Stand-in for OpenNETCF's RegistryKey (OpenNETCF is not served for this platform): the constructor
 * that OpenNETCF.Win32.Registry calls for its roots and the members the program calls, kept in
 * Mono's own registry (Microsoft.Win32), so a value set is there on the next start.
 */
namespace OpenNETCF.Win32
{
	/// <summary>
	/// A registry key, wrapping the Microsoft.Win32 key it stands for.
	/// </summary>
	public class RegistryKey
	{
		private Microsoft.Win32.RegistryKey m_Key;

		/// <summary>
		/// A root key: the handle is the hive's (0x80000000 to 0x80000003).
		/// </summary>
		public RegistryKey(uint hKey, string strName, bool bWritable, bool bRoot)
		{
			m_Key = Microsoft.Win32.RegistryKey.OpenBaseKey((Microsoft.Win32.RegistryHive)unchecked((int)hKey), Microsoft.Win32.RegistryView.Default);
		}

		private RegistryKey(Microsoft.Win32.RegistryKey key)
		{
			m_Key = key;
		}

		public RegistryKey CreateSubKey(string strSubKey)
		{
			return new RegistryKey(m_Key.CreateSubKey(strSubKey));
		}

		public object GetValue(string strName)
		{
			return m_Key.GetValue(strName);
		}

		public void SetValue(string strName, object value)
		{
			m_Key.SetValue(strName, value);
		}

		public void Close()
		{
			m_Key.Close();
		}
	}
}
