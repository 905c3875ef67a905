/*
 * Collects callem*.log files from the OldLogs folder under the process's current working
 * directory, top level only, newest first, up to about 25 MB.
 */
namespace Alvario.Modules.Logging
{
    public class OldProgrammLogs : ProgrammLogBase, ILogManager
    {
        public string GetLogPath()
        {
            var path = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "OldLogs");
            return path;
        }

        public LogsResult GetLogFiles(string strPathToLog)
        {
            return GetLogFiles(strPathToLog, new[] { "callem" }, new[] { "*.log" }, System.IO.SearchOption.TopDirectoryOnly, 1024 * 1024 * 25);
        }
    }
}
