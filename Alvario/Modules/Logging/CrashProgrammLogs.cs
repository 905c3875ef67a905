/*
 * Collects crash dumps: every top-level .dmp file in the process's current working directory,
 * since the empty prefix matches all names, newest first up to 25 MB.
 */
using System.IO;

namespace Alvario.Modules.Logging
{
    public class CrashProgrammLogs : ProgrammLogBase, ILogManager
    {
        public string GetLogPath()
        {
            return Directory.GetCurrentDirectory();
        }

        public LogsResult GetLogFiles(string strPathToLog)
        {
            return GetLogFiles(strPathToLog, new[] { "" }, new[] { "*.dmp" }, System.IO.SearchOption.TopDirectoryOnly, 1024*1024*25);
        }
    }
}
