/*
 * Locates the CMPC folder under machine-wide application data and collects its top-level
 * java_service*.log files, newest first, capped near 25 MB by the base class.
 */
using System;

namespace Alvario.Modules.Logging
{
    public class CmpcProgrammLogs : ProgrammLogBase, ILogManager
    {
        public string GetLogPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CMPC\";
        }

        public LogsResult GetLogFiles(string strPathToLog)
        {
            return GetLogFiles(strPathToLog, new [] { "java_service" }, new [] { "*.log" }, System.IO.SearchOption.TopDirectoryOnly, 1024 * 1024 * 25);
        }
    }
}
