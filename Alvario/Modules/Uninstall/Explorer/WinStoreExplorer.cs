/*
 * Lists Microsoft Store (Appx) packages by running Get-AppxPackage in a separate PowerShell
 * runspace, and wraps each returned PSObject in an AppObject. ScanWindowsStoreApps turns these
 * into program models through the inherited SetProperty. It keeps only models whose install
 * location contains C:\Program Files\WindowsApps, and it logs and skips any entry that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Threading;
using Alvario.Infrastructure.Uninstall;
using Alvario.Modules.Logging;
using Alvario.Modules.Uninstall.InstalledProgram;

namespace Alvario.Modules.Uninstall.Explorer
{
    public class WinStoreExplorer : ExplorerBase
    {
        public WinStoreExplorer()
        {
        }

        /// <summary>
        /// Получить AppxPackage
        /// </summary>
        public virtual List<AppObject> GetAppxPackage(bool ignoreFramework = true)
        {
            var packageApps = new List<AppObject>();

            Runspace runSpace = null;
            try
            {
                runSpace = RunspaceFactory.CreateRunspace();
                runSpace.Open();

                using (var powerShell = PowerShell.Create())
                {
                    powerShell.Runspace = runSpace;

                    // When ignoreFramework is true, PowerShell filters out framework packages
                    // itself, so they never reach AppObject.
                    powerShell.AddScript(ignoreFramework ? "Get-AppxPackage | Where-Object { -not $_.IsFramework }" : "Get-AppxPackage");
                    var psObjectsCollection = powerShell.Invoke().ToList<PSObject>();

                    packageApps = psObjectsCollection.Select(it => new AppObject(it)).ToList();
                }
            }
            catch (Exception exc)
            {
                // packageApps is replaced only after Invoke succeeds, so a failure is logged and
                // an empty list is returned.
                LoggersUM.Current.LogError("GetAppxPackage", exc);
            }
            finally
            {
                // The runspace is closed whether or not the script succeeded.
                if (runSpace != null)
                    runSpace.Close();
            }

            return packageApps;
        }

        /// <summary>
        /// Получить список установленных программ
        /// </summary>
        public ExplorerScanResult ScanWindowsStoreApps(CancellationToken cancellationToken, int sesionId)
        {
            var scanResult = new ExplorerScanResult();
            try
            {
                LoggersUM.Current.LogInfo(string.Format("SesID: {0}; Началось сканирование UWP установленных программ", sesionId));

                var appsCollection = GetAppxPackage();

                foreach (var appObj in appsCollection)
                {
                    try
                    {
                        var program = SetProperty(appObj, UninstallTypes.WinStore, null);
                        // This is an ordinal, case-sensitive substring test on a fixed C: path, so
                        // packages installed on other drives are skipped. A null InstallLocation
                        // throws, and the catch below logs it.
                        if(!program.InstallLocation.Contains(@"C:\Program Files\WindowsApps"))
                            continue;
                        scanResult.InstalledProgramModels.Add(program);
                    }
                    catch (Exception exc) { LoggersUM.Current.LogError(String.Format("SesID: {0}; {1};", sesionId, "Получить деинсталлятор для приложения"), exc); }
                }

                // Reached even when no package passed the filter, in which case the result stays
                // empty.
                LoggersUM.Current.LogInfo(String.Format("SesID: {0}; End scanning UWP applications", sesionId));
            }
            catch (Exception exc) { LoggersUM.Current.LogError(String.Format("SesID: {0}; {1};", sesionId, "Сканирование установленных программ"), exc); }

            return scanResult;
        }

    }
}
