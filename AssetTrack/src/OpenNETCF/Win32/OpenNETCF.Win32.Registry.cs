/*
 * Exposes the four root registry hives as shared, read-only RegistryKey objects, built once on
 * first use of the class.
 */
using Microsoft.Win32;

namespace OpenNETCF.Win32
{
    /// <summary>
    /// Provides registry access and common operations
    /// </summary>
    public sealed class Registry
    {
        /// <summary>
        /// Each root key is built from a fixed handle value and the hive's path name, with the same
        /// flags for all four.
        /// </summary>
        static public readonly RegistryKey LocalMachine = new RegistryKey(0x80000002, "\\HKEY_LOCAL_MACHINE", true, true);
        static public readonly RegistryKey CurrentUser = new RegistryKey(0x80000001, "\\HKEY_CURRENT_USER", true, true);
        static public readonly RegistryKey ClassesRoot = new RegistryKey(0x80000000, "\\HKEY_CLASSES_ROOT", true, true);
        static public readonly RegistryKey Users = new RegistryKey(0x80000003, "\\HKEY_USERS", true, true);
    }
}
