/*
 * Declares a result contract that carries a settable ExplorerState.
 */
using Alvario.Infrastructure.Uninstall.Leftovers;

namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    public interface IInstalledProgramsExplorerResult
    {
        ExplorerState ExplorerState { get; set; }
    }
}
