/*
 * Gathers log files from four log sources into per-source subfolders of a fresh temporary folder,
 * then hands the copied files to a file saver that writes one archive and returns its path.
 * GetZipLogs drives the flow: it calls GetLogFilesAndSaveToTempFolder, which calls SaveLogFiles
 * once per source and merges the copies. The sources and the saver are settable properties, so
 * they can be replaced after construction and before GetZipLogs runs. The constructor fills each
 * one with a default implementation.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Alvario.Modules.Logging.Helper
{
    public class PrepareLogsToSend : IPrepareLogsToSend
    {
        /// <summary>
        /// <see cref="IPrepareLogsToSend"/>
        /// </summary>
        public PrepareLogsToSend()
        {
            Filesaver = new Filesaver();
            CrashProgrammLogs = new CrashProgrammLogs();
            OldProgrammLogs = new OldProgrammLogs();
            CmpcProgrammLogs = new CmpcProgrammLogs();
            ScffmProgrammLogs = new ScffmProgrammLogs();
        }

        #region IPrepareLogsToSend Members

        public ILogManager CrashProgrammLogs { get; set; }

        public ILogManager OldProgrammLogs { get; set; }

        public ILogManager CmpcProgrammLogs { get; set; }

        public ILogManager ScffmProgrammLogs { get; set; }

        public IFilesaver Filesaver { get; set; }

        public string GetZipLogs()
        {
            var result = string.Empty;
            // A new GUID-named folder under the system temp path keeps each run's copies apart
            // from earlier runs.
            var tempPathForSaveLogs = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString());
            var logsResult = GetLogFilesAndSaveToTempFolder(tempPathForSaveLogs);
            // An empty string is returned when no source succeeded or the archive save fails, so
            // callers must check for it. The temp copies are removed only in this branch.
            if (logsResult.Result)
            {
                var resultSaveToGz = Filesaver.SaveToGz(Path.GetTempPath(), System.Guid.NewGuid().ToString(), logsResult.OutLogs);
                if (resultSaveToGz.Result)
                {
                    result = resultSaveToGz.Path;
                }

                try
                {
                    // Deletion runs whether or not the archive was written. A failure here is
                    // ignored, which leaves the copies in temp.
                    Directory.Delete(tempPathForSaveLogs, true);
                }
                catch (System.Exception)
                {
                    //swallow
                }
            }

            return result;

        }

        public LogsResult GetLogFilesAndSaveToTempFolder(string strTempFolderPath)
        {
            var logsResult = new LogsResult(false, new List<FileInfo>());

            // Each source is asked for the files under its own log path, and those files are
            // copied to a named subfolder. All four sources run in this order before any merging.
            var logsCollector = new List<LogsResult>
                                    {
                                        SaveLogFiles(strTempFolderPath, "CrashProgramDLL", this.CrashProgrammLogs.GetLogFiles(this.CrashProgrammLogs.GetLogPath())), 
                                        SaveLogFiles(strTempFolderPath, "OldProgramDLL", this.OldProgrammLogs.GetLogFiles(this.OldProgrammLogs.GetLogPath())), 
                                        SaveLogFiles(strTempFolderPath, "CMPC", this.CmpcProgrammLogs.GetLogFiles(this.CmpcProgrammLogs.GetLogPath())),
                                        SaveLogFiles(strTempFolderPath,"Scffm", this.ScffmProgrammLogs.GetLogFiles(this.ScffmProgrammLogs.GetLogPath())),
                                        
                                    };

            logsCollector.ForEach(result => 
                { 
                    if(result.Result)
                    {
                        // Only successful sources contribute files. Union keeps the earlier
                        // sources' order and drops duplicates under FileInfo's default equality.
                        logsResult.OutLogs = MergeList(logsResult.OutLogs, result.OutLogs);
                    }
                });

            // The result is true if any source succeeded, including one that succeeded with no
            // files. For example, crash logs with two copies and three failed sources give true
            // with two files.
            logsResult.Result = logsCollector.Any(item => item.Result);

            return logsResult;
        }
        private List<FileInfo> MergeList(List<FileInfo> firstList, List<FileInfo> secondList)
        {
            return firstList.Union(secondList).ToList();
        }

        public LogsResult SaveLogFiles(string strPathForSave, string strFolderName, LogsResult inputLogsResult)
        {
            // Copies go into a subfolder named after the source, such as the temp folder plus
            // "CMPC".
            strPathForSave = Path.Combine(strPathForSave, strFolderName);

            var logsResult = new LogsResult(false, new List<FileInfo>());
            // A successful source with no files counts as success without creating a subfolder. A
            // failed source yields false with an empty list.
            if (inputLogsResult.Result)
            {
                if (inputLogsResult.OutLogs.Count == 0)
                {
                    logsResult.Result = true;
                    return logsResult;
                }
            }

            if (inputLogsResult.Result)
            {
                if(!Directory.Exists(strPathForSave))
                {
                    var dir = Directory.CreateDirectory(strPathForSave);
                }

                // Files missing on disk are skipped. A copy that throws is tried once more and
                // left out if it fails again, so one bad file does not stop the rest.
                inputLogsResult.OutLogs.ForEach(fileInfo =>
                                                    {
                                                        try
                                                        {
                                                            if(fileInfo.Exists)
                                                            {
                                                                logsResult.OutLogs.Add(
                                                                    fileInfo.CopyTo(Path.Combine(strPathForSave, fileInfo.Name))
                                                                    );
                                                            }
                                                        }
                                                        catch(System.Exception)
                                                        {
                                                            try
                                                            {
                                                                if(fileInfo.Exists)
                                                                {
                                                                    logsResult.OutLogs.Add(
                                                                        fileInfo.CopyTo(Path.Combine(strPathForSave, fileInfo.Name))
                                                                        );
                                                                }
                                                            }
                                                            catch(System.Exception)
                                                            {
                                                                
                                                            }
                                                        }
                                                      
                                                    });
            
                // Success requires at least one copied file. With three listed files and one
                // missing, two copies give true, while zero copies give false.
                if (logsResult.OutLogs.Count > 0)
                {
                    logsResult.Result = true;
                }
            }

            return logsResult;
        }

        #endregion
    }
}
