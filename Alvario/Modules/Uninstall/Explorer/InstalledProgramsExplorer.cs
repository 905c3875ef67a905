using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.InstalledProgram;

namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// Finds the installed programs: the Win32 programs of the uninstall registry keys and the
    /// Store packages.
    /// </summary>
    public class InstalledProgramsExplorer : IInstalledProgramsExplorer, ICommonInstalledProgramsExplorer
    {
        public Task<ExplorerScanResult> GetInstalledPrograms(int sesionId)
        {
            return Task<ExplorerScanResult>.Factory.StartNew(() =>
            {
                var result = new Win32Explorer().ScanInReistryApps(CancellationToken.None, sesionId);
                result.InstalledProgramModels.AddRange(
                    new WinStoreExplorer().ScanWindowsStoreApps(CancellationToken.None, sesionId).InstalledProgramModels);

                // A short name shared by several programs must not be searched for as one
                // program's leftovers.
                foreach (var group in result.InstalledProgramModels.OfType<InstalledProgramModel>()
                             .GroupBy(model => model.ShortName, StringComparer.OrdinalIgnoreCase))
                {
                    if (group.Count() > 1)
                    {
                        foreach (var model in group)
                        {
                            model.IsSameShortNameExistInInstalledPrograms = true;
                        }
                    }
                }

                result.ExplorerState = ExplorerState.Complite;
                return result;
            });
        }

        /// <summary>
        /// The program whose install folder holds the file (the deepest such folder), or null.
        /// </summary>
        public IInstalledProgramModel GetInstalledProgramModelFromPath(string filePath)
        {
            var fullPath = Path.GetFullPath(filePath);
            return GetInstalledPrograms(0).Result.InstalledProgramModels
                .Where(model => !string.IsNullOrWhiteSpace(model.InstallLocation)
                                && fullPath.StartsWith(
                                    Path.GetFullPath(model.InstallLocation).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar,
                                    StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(model => model.InstallLocation.Length)
                .FirstOrDefault();
        }
    }
}
