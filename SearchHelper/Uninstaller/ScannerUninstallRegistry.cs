using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.Explorer;

namespace SearchHelper.Uninstaller
{
    /// <summary>
    /// Finds a program in the uninstall registry keys (through the installed programs explorer)
    /// and checks its uninstaller.
    /// </summary>
    public static class ScannerUninstallRegistry
    {
        /// <summary>
        /// The processes an uninstall waits for; they are released when the window closes.
        /// </summary>
        public class ProcessForWaiting
        {
            public ProcessForWaiting()
            {
                ProcessesForWaiting = new List<Process>();
            }

            public List<Process> ProcessesForWaiting { get; }
        }

        /// <summary>
        /// The program whose folder holds the file the link names; null when none does.
        /// </summary>
        public static ProgramInfo GetUninstallObject(string uninstallLink)
        {
            IInstalledProgramModel program = new InstalledProgramsExplorer().GetInstalledProgramModelFromPath(uninstallLink);
            return program == null ? null : ProgramInfo.FromProgram(program);
        }

        /// <summary>
        /// True when the program's uninstaller file is there.
        /// </summary>
        public static bool IsValidUninstallString(ProgramInfo programInfo)
        {
            return programInfo.Program != null && File.Exists(programInfo.Program.UninstallFileString);
        }
    }
}
