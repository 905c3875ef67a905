using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Alvario.Modules.Logging;
using Alvario.Modules.Uninstall.ApplicationUninstaller;

namespace SearchHelper.Uninstaller
{
    /// <summary>
    /// Runs a program's uninstaller (the uninstall engine's UninstallerWin32) and holds the
    /// leftovers found after it (Trashes).
    /// </summary>
    public class UninstallInfo
    {
        public UninstallInfo()
        {
            Trashes = new ObservableCollection<ProgramInfo>();
        }

        /// <summary>
        /// A process the uninstall waits for started or ended.
        /// </summary>
        public event Action<Process> StartedWaitingForProcess;

        public event Action<Process> EndedWaitingForProcess;

        /// <summary>
        /// The uninstaller ended with the program still installed, or could not run.
        /// </summary>
        public event Action UninstallAborted;

        public ObservableCollection<ProgramInfo> Trashes { get; }

        /// <summary>
        /// Starts the uninstall on its own thread; uninstallEnded runs when the program is gone.
        /// processForWaiting receives the list of processes waited for.
        /// </summary>
        public Thread RemoveProgram(ProgramInfo programInfo, Action uninstallEnded, Action<ScannerUninstallRegistry.ProcessForWaiting> processForWaiting)
        {
            var waiting = new ScannerUninstallRegistry.ProcessForWaiting();
            processForWaiting?.Invoke(waiting);
            var thread = new Thread(delegate()
            {
                bool isRemoved = false;
                try
                {
                    isRemoved = new UninstallerWin32(name => WaitFor(name, waiting)).Uninstall(programInfo.Program);
                }
                catch (Exception exception)
                {
                    LoggersUM.Current.LogError("[UninstallInfo.RemoveProgram]:", exception);
                }
                WaitFor(null, waiting);
                if (isRemoved)
                {
                    uninstallEnded?.Invoke();
                }
                else
                {
                    UninstallAborted?.Invoke();
                }
            })
            {
                IsBackground = true
            };
            thread.Start();
            return thread;
        }

        /// <summary>
        /// The engine names the process (or uninstaller) it waits for now: the processes of the
        /// name before end, those of the new name start.
        /// </summary>
        private void WaitFor(string name, ScannerUninstallRegistry.ProcessForWaiting waiting)
        {
            foreach (Process process in waiting.ProcessesForWaiting.ToList())
            {
                EndedWaitingForProcess?.Invoke(process);
            }
            waiting.ProcessesForWaiting.Clear();
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            try
            {
                foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(name)))
                {
                    waiting.ProcessesForWaiting.Add(process);
                    StartedWaitingForProcess?.Invoke(process);
                }
            }
            catch
            {
                // An uninstaller description names no process.
            }
        }
    }
}
