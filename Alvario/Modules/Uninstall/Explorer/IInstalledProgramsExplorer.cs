using System.Threading.Tasks;

namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// Scans the machine for installed programs.
    /// </summary>
    public interface IInstalledProgramsExplorer
    {
        /// <summary>
        /// The result's ExplorerState is Complite once the scan has run.
        /// </summary>
        Task<ExplorerScanResult> GetInstalledPrograms(int sesionId);
    }
}
