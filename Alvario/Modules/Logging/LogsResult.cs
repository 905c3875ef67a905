/*
 * Plain result carriers: LogsResult pairs a success flag with the files found, and
 * ZipWithLogsResult pairs a success flag with the archive path written.
 */
using System.Collections.Generic;
using System.IO;

namespace Alvario.Modules.Logging
{
    public struct LogsResult
    {
        public bool Result;
        public List<FileInfo> OutLogs;

        public LogsResult(bool result, List<FileInfo> outLogs)
        {
            Result = result;
            OutLogs = outLogs;
        }
    }

    public struct ZipWithLogsResult
    {
        public bool Result;
        public string Path;

        public ZipWithLogsResult(bool result, string path)
        {
            Result = result;
            Path = path;
        }
    }
}
