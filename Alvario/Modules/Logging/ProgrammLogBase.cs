/*
 * Shared file picker for the log managers: lists matching files in one folder and returns them
 * newest first within a size budget.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Alvario.Modules.Logging
{
    public class ProgrammLogBase
    {
        protected LogsResult GetLogFiles(string strPathToLog, string[] strArrayPattern, string[] strArrayExtension,
            SearchOption searchOption, int maxSize)
        {
            var logsResult = new LogsResult(false, new List<FileInfo>());
            var dirInfo = new DirectoryInfo(strPathToLog);
            
            // A missing folder returns Result false with an empty list.
            if (dirInfo.Exists)
            {
                var tempLogsResult = strArrayExtension.SelectMany(filter => dirInfo.GetFiles(filter, searchOption)).ToList();

                tempLogsResult = strArrayPattern
                    .SelectMany(pattern => tempLogsResult.Where(name => name.Name.StartsWith(pattern, StringComparison.OrdinalIgnoreCase)).OrderByDescending(file => file.CreationTime)).ToList();

                long tempSize = 0;
                // Adds files while the running total stays within maxSize; after the first
                // overflow the total only grows, so later files are skipped, but the first file is
                // always kept even if larger. With 25 MB and three 10 MB files, two are taken.
                tempLogsResult.ForEach(fileInfo =>
                {
                    tempSize += fileInfo.Length;
                    if (tempSize > maxSize)
                    {
                        if (logsResult.OutLogs.Count > 0)
                            return;
                    }
                    logsResult.OutLogs.Add(fileInfo);
                });

                logsResult.Result = true;
            }

            return logsResult;
        }
    }
}
