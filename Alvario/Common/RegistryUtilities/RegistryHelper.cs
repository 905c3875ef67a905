using System;
using System.Linq;
using Microsoft.Win32;

namespace Alvario.Common.RegistryUtilities
{
    /// <summary>
    /// Registry access by full key path, e.g. "HKEY_CURRENT_USER\Software\App".
    /// </summary>
    public partial class RegistryHelper
    {
        /// <summary>
        /// Returns the root key the path starts with and leaves in keyName the path below it
        /// ("" for the root itself). An unknown root throws ArgumentException.
        /// </summary>
        public static RegistryKey GetKeyAndSubkey(ref string keyName)
        {
            var separator = keyName.IndexOf('\\');
            var rootName = separator < 0 ? keyName : keyName.Substring(0, separator);
            keyName = separator < 0 ? string.Empty : keyName.Substring(separator + 1);

            switch (rootName.ToUpperInvariant())
            {
                case "HKEY_CURRENT_USER":
                case "HKCU":
                    return Registry.CurrentUser;
                case "HKEY_LOCAL_MACHINE":
                case "HKLM":
                    return Registry.LocalMachine;
                case "HKEY_CLASSES_ROOT":
                case "HKCR":
                    return Registry.ClassesRoot;
                case "HKEY_USERS":
                case "HKU":
                    return Registry.Users;
                case "HKEY_CURRENT_CONFIG":
                case "HKCC":
                    return Registry.CurrentConfig;
                default:
                    throw new ArgumentException("Unknown registry root: " + rootName);
            }
        }

        public static bool RegistryKeyExists(string keyPath)
        {
            return CheckKey(keyPath, key => true);
        }

        /// <summary>
        /// True when the key holds neither subkeys nor values; false also when it does not exist.
        /// </summary>
        public static bool RegistryKeyIsEmpty(string keyPath)
        {
            return CheckKey(keyPath, key => key.SubKeyCount == 0 && key.ValueCount == 0);
        }

        /// <summary>
        /// "Default" stands for the key's unnamed default value, as in the leftovers removal.
        /// </summary>
        public static bool RegistryValueExists(string keyPath, string valueName)
        {
            if (string.Equals(valueName, "Default", StringComparison.OrdinalIgnoreCase))
            {
                valueName = string.Empty;
            }

            return CheckKey(keyPath, key => key.GetValueNames().Contains(valueName, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Opens the key read-only and applies check; false when the key does not exist. A root
        /// key is used as it is and not closed.
        /// </summary>
        private static bool CheckKey(string keyPath, Func<RegistryKey, bool> check)
        {
            if (string.IsNullOrEmpty(keyPath))
            {
                return false;
            }

            var subKey = keyPath;
            var root = GetKeyAndSubkey(ref subKey);
            if (subKey.Length == 0)
            {
                return check(root);
            }

            using (var key = root.OpenSubKey(subKey))
            {
                return key != null && check(key);
            }
        }
    }
}
