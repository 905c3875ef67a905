/*
 * Collects the SCFFM logger's files: top-level .log files starting with
 * ddcDebugInfoLevelRollingFileAppenderSCFFM in the CMPC folder under machine-wide application
 * data, newest first, up to 25 MB.
 */
using System;

namespace Alvario.Modules.Logging
{
    public class ScffmProgrammLogs : ProgrammLogBase, ILogManager
    {
        public string GetLogPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CMPC\";
        }

        public LogsResult GetLogFiles(string strPathToLog)
        {
            return GetLogFiles(strPathToLog, new[] { "ddcDebugInfoLevelRollingFileAppenderSCFFM" }, new[] { "*.log" }, System.IO.SearchOption.TopDirectoryOnly, 1024 * 1024 * 25);
        }
    }
}
