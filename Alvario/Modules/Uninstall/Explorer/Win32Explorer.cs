/*
 * Collects Win32 programs from the registry Uninstall branch of HKLM and of each hive under
 * HKEY_USERS, and also reads the WOW6432Node branches when a 64-bit process runs on a 64-bit OS. A
 * subkey becomes an AppObject only when it has an UninstallString and no SystemComponent value of
 * 1, and the AppObject holds all of that subkey's values as AppPropertyInfo entries.
 * ScanInReistryApps then turns each AppObject into a program model through the inherited
 * SetProperty, and logs and skips any entry that fails, so one bad record does not end the scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Alvario.Infrastructure.Uninstall;
using Alvario.Modules.Logging;
using Alvario.Modules.Uninstall.InstalledProgram;
using Environment = System.Environment;

namespace Alvario.Modules.Uninstall.Explorer
{
    public class Win32Explorer : ExplorerBase
    {
        public Win32Explorer()
        {
        }


        /// <summary>
        /// Получить коллекцию установленных программ с реестра LocalMachine
        /// </summary>
        public virtual List<AppObject> GetAppFromRegistry(int sesionId, bool ignoreFramework = true)
        {
            var filtredCollection = new List<AppObject>();

            // OpenSubKey gives null when the branch is missing, and SearchUninstallersInRegistry
            // then returns an empty list. A failure in this HKLM read is not caught here, unlike
            // the per-user reads below.
            filtredCollection.AddRange(SearchUninstallersInRegistry(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"), ignoreFramework: ignoreFramework));

            // дополнительно вычитывает для всех пользователей из сжстемных веток
            foreach (var userId in this.GetUsersSubKeyNamesManaged(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
                try { filtredCollection.AddRange(SearchUninstallersInRegistry(Registry.Users.OpenSubKey(userId), ignoreFramework: ignoreFramework)); }
                catch (Exception exc) { LoggersUM.Current.LogError(string.Format("SesID: {0}; {1};", sesionId, "Найти uninstaller для установленных программ пользователя"), exc); }

            // A 32-bit process, or any process on 32-bit Windows, skips this whole block.
            if (Environment.Is64BitOperatingSystem)
                if (Environment.Is64BitProcess)
                {
                    filtredCollection.AddRange(SearchUninstallersInRegistry(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"), ignoreFramework: ignoreFramework));
                    // Each hive name arrives as '{hive}\SOFTWARE\WOW6432Node\...\Uninstall'. A
                    // hive that lacks this path gives a null key and adds nothing, and an
                    // exception for one hive is logged with the session id before the loop moves
                    // on.
                    foreach (var userId in this.GetUsersSubKeyNamesManaged(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"))
                        try { filtredCollection.AddRange(SearchUninstallersInRegistry(Registry.Users.OpenSubKey(userId), ignoreFramework: ignoreFramework)); }
                        catch (Exception exc) { LoggersUM.Current.LogError(string.Format("SesID: {0}; {1};", sesionId, "Найти uninstaller для установленных программ пользователя"), exc); }
                }

            // Entries are not deduplicated, so a program registered in several branches appears
            // once for each branch.
            return filtredCollection;
        }

        /// <summary>
        /// Получить коллекцию установленных программ
        /// </summary>
        public ExplorerScanResult ScanInReistryApps(CancellationToken cancellationToken, int sesionId)
        {
            var scanResult = new ExplorerScanResult();
            try
            {
                LoggersUM.Current.LogInfo($"SesID: {sesionId}; Началось сканирование установленных программ");

                // The default ignoreFramework value of true is used here.
                var appsCollection = GetAppFromRegistry(sesionId);

                foreach (var appObj in appsCollection)
                {
                    // An exception while building one model is logged with the session id, and
                    // only that entry is dropped.
                    try
                    {
                        var program = SetProperty(appObj, UninstallTypes.Win32, null);
                        scanResult.InstalledProgramModels.Add(program);
                    }
                    catch (Exception exc) { LoggersUM.Current.LogError(String.Format("SesID: {0}; {1};", sesionId, "Получить деинсталлятор для приложения"), exc); }
                }

                LoggersUM.Current.LogInfo(String.Format("SesID: {0}; Конец сканирования приложений, ненайдено установленных программ в реестре", sesionId));
            }
            catch (Exception exc) { LoggersUM.Current.LogError(String.Format("SesID: {0}; {1};", sesionId, "Сканирование установленных программ"), exc); }

            // If the outer try fails, the result keeps whatever models were added before the
            // exception.
            return scanResult;
        }

        /// <summary>
        /// Получить SubKeys для конкретного пути для пользователей с реестра HKEY_USERS чреез управляемый код
        /// Возвращаемые ключи имеют стандартный формат записи '{SID}\passBehindUsers'
        /// См. RegistryKey.GetSubKeyNames()
        /// </summary>
        /// <param name="pathAfterUserSID">путь к конечному, например, "SOFTWARE/Wow6432Node"</param>
        private string[] GetUsersSubKeyNamesManaged(string pathAfterUserSID = null)
        {
            string[] subKeyShortNames;
            try
            {
                subKeyShortNames = Microsoft.Win32.Registry.Users.GetSubKeyNames();

                // subKeyParts is reused as a join buffer: slot 0 is overwritten for each hive and
                // slot 1 holds the fixed path. For example, hive 'S-1-5-18' with path 'SOFTWARE\X'
                // joins to 'S-1-5-18\SOFTWARE\X', and with a null or empty path each hive name
                // comes back unchanged.
                string[] subKeyParts = string.IsNullOrEmpty(pathAfterUserSID) ? new string[] { string.Empty } : new string[] { string.Empty, pathAfterUserSID };

                for (int i = 0; i < subKeyShortNames.Length; i++)
                {
                    subKeyParts[0] = subKeyShortNames[i];
                    // The array from GetSubKeyNames is rewritten in place and returned as the
                    // result.
                    subKeyShortNames[i] = string.Join(@"\", subKeyParts);
                }
            }
            catch (Exception ex)
            {
                LoggersUM.Current.LogError("GetUsersSubKeyNamesManaged", ex);
                // Any registry failure gives an empty array, so callers loop over zero hives.
                subKeyShortNames = new string[0];
            }

            return subKeyShortNames;
        }

        /// <summary>
        /// Получить InstallAppInfo'шники, соответствующие запрашиваемой архитектуре
        /// </summary>
        /// <param name="registryKey">RegistryKey, в котором выполняется поиск</param>
        private List<AppObject> SearchUninstallersInRegistry(RegistryKey registryKey, bool ignoreFramework = true)
        {
            var resultCollection = new List<AppObject>();

            if (registryKey != null)
            {
                string[] subKeyNames = registryKey.GetSubKeyNames();

                foreach (string subKeyName in subKeyNames)
                {
                    // Each subkey is disposed after it is read. OpenSubKey returns null for a name
                    // that no longer exists, and that case is skipped.
                    using (var key = registryKey.OpenSubKey(subKeyName))
                    {
                        if (key != null)
                        {
                            // Subkeys without an UninstallString value are left out of the result.
                            if (key.GetValue("UninstallString") == null)
                                continue;

                            var iSystemObj = key.GetValue("SystemComponent");
                            // SystemComponent is compared through its string form, so a DWORD 1
                            // and a string "1" both hide the entry, and any other value keeps it.
                            if (iSystemObj != null)
                                if (iSystemObj.ToString() == "1")
                                    continue;

                            var fullProdInfo = new List<AppPropertyInfo>();
                            // The first three properties are synthetic: the subkey name as
                            // EntryKey, the full key path as Key, and an entry named after the key
                            // path whose value is the number of values.
                            fullProdInfo.Add(new AppPropertyInfo("EntryKey", subKeyName, "System"));
                            fullProdInfo.Add(new AppPropertyInfo("Key", key.Name, "System"));
                            fullProdInfo.Add(new AppPropertyInfo(key.Name, key.ValueCount.ToString(), "System"));

                            foreach (var regisyKeyValue in key.GetValueNames())
                            {
                                // Every registry value is stored as its ToString text under its
                                // own value name, and each one is tagged "System".
                                var regValue = new AppPropertyInfo(regisyKeyValue, key.GetValue(regisyKeyValue).ToString(), "System");
                                fullProdInfo.Add(regValue);
                            }

                            var appObject = new AppObject(fullProdInfo);
                            resultCollection.Add(appObject);
                        }
                    }
                }
            }

            return resultCollection;
        }
    }
}
