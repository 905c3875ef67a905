/*
 * Runs a simplified scan of installed programs on a background task. It resolves an
 * IInstalledProgramsExplorer from the given Unity container, waits for that explorer's scan, then
 * copies the found models into a new ExplorerScanResult while adding up their sizes. If the inner
 * scan does not end in the Complite state, the result is returned without models and with Size as
 * constructed.
 */
using System.Threading.Tasks;
using Microsoft.Win32;
using Alvario.Common.Uninstall.Helper;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Logging;
using Alvario.Modules.Uninstall.InstalledProgram;
using Microsoft.Practices.Unity;

namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// представляет класс исследователя установленных программ (не модель обертка визуального представления)
    /// </summary>
    public class LightProgramsExplorer
    {
        public LightProgramsExplorer()
        {
            
        }

        /// <summary>
        /// Получить все установленные программы упрощенно
        /// </summary>
        /// <returns></returns>
        public Task<ExplorerScanResult> GetAllInstalledPrograms(IUnityContainer container)
        {
            return Task<ExplorerScanResult>.Factory.StartNew(() =>
            {
                var result = new ExplorerScanResult();
                var explorer = container.Resolve<IInstalledProgramsExplorer>();

                // If the inner task faults, reading task.Result in the continuation throws, the
                // continuation faults too, and the Wait below rethrows that failure as an
                // AggregateException.
                var explorerTask = explorer.GetInstalledPrograms(0)
                    .ContinueWith
                    (task =>
                    {
                        if (task.Result.ExplorerState == ExplorerState.Complite)
                        {

                            InstallApplicationInitializer initializer = new InstallApplicationInitializer();
                            double scanSize = 0;

                            foreach (var model in task.Result.InstalledProgramModels)
                            {
                                // Sizes are summed as doubles, so for example three models sized
                                // 10, 20.5 and 0 give a Size of 30.5.
                                scanSize += initializer.GetSize(model);
                                result.InstalledProgramModels.Add(model);
                            }

                            result.Size = scanSize;
                        }

                    });

                // Blocks this background thread until the continuation has filled result; without
                // the wait, the outer task could return before any model has been copied.
                explorerTask.Wait();
                return result;
            });
        }
    }
}
