using System.Collections.Generic;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// The installed programs a scan found and their total size in bytes.
    /// </summary>
    public class ExplorerScanResult : IInstalledProgramsExplorerResult
    {
        public ExplorerScanResult()
        {
            InstalledProgramModels = new List<IInstalledProgramModel>();
        }

        public List<IInstalledProgramModel> InstalledProgramModels { get; }

        public double Size { get; set; }

        public ExplorerState ExplorerState { get; set; }
    }
}
