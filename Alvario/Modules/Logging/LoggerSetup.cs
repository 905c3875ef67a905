/*
 * Builds the log4net configuration in code and prunes old log files. Setup attaches a trace
 * appender and three size-rolling file appenders in the CMPC folder under machine-wide application
 * data, each file stamped with the UTC minute of startup. It then gives three named loggers one
 * file each with additivity off, and trims each file prefix to 50 MB. The CleanupLogs methods
 * repeat that trim for one prefix and run after a logger switches files.
 */
using System;
using System.IO;
using log4net;
using log4net.Core;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using log4net.Layout;
using System.Linq;

namespace Alvario.Modules.Logging
{
    public class LoggerSetup
    {
        private static bool _isSetup;

        public static void Setup()
        {
            // Runs once: each logger's constructor calls it, and a second run would add every
            // appender again and write each line twice.
            if (_isSetup)
                return;
            _isSetup = true;

            var hierarchy = (Hierarchy)LogManager.GetRepository();
            // Trace appender on the root: messages from loggers other than the three named ones go
            // to trace output as well as to the files added to the root below.
            var appenderCmpc = new TraceAppender();

            var patternLayoutCmpc = new PatternLayout();
            patternLayoutCmpc.ConversionPattern = "%date [%thread] %-5level %logger - %message%newline";
            patternLayoutCmpc.ActivateOptions();

            appenderCmpc.Layout = patternLayoutCmpc;
            appenderCmpc.ActivateOptions();
            hierarchy.Root.AddAppender(appenderCmpc);

            var logFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CMPC\";

                // One UTC minute stamp shared by all three names, so each process start opens new
                // files.
                string dateString = DateTime.UtcNow.ToString("dd_MM_yyyy_HH_mm");

                //debug level logger cmpc
                var rollingFileAppenderCmpc = new RollingFileAppender();
                rollingFileAppenderCmpc.Name = "DebugLevelRollingFileAppenderCmpc";
                rollingFileAppenderCmpc.Layout = patternLayoutCmpc;
                rollingFileAppenderCmpc.AppendToFile = true;
                // Each file rolls at 10 MB keeping 4 backups; StaticLogFileName keeps the active
                // file under the same name while backups take a numbered suffix.
                rollingFileAppenderCmpc.RollingStyle = RollingFileAppender.RollingMode.Size;
                rollingFileAppenderCmpc.MaxSizeRollBackups = 4;
                rollingFileAppenderCmpc.MaximumFileSize = "10MB";
                rollingFileAppenderCmpc.StaticLogFileName = true;

                // The java_service prefix is what CmpcProgrammLogs and CleanupLogsCmpc search for.
                rollingFileAppenderCmpc.File = logFolderPath + @"java_service" +
                                               dateString + @".log";
                rollingFileAppenderCmpc.ActivateOptions();

                //Debug warn logger cmpc
                var warnfileAppenderCmpc = new RollingFileAppender();
                warnfileAppenderCmpc.Name = "DebugWarnLevelRollingFileAppenderCmpc";
                warnfileAppenderCmpc.Layout = patternLayoutCmpc;
                warnfileAppenderCmpc.AppendToFile = true;
                warnfileAppenderCmpc.RollingStyle = RollingFileAppender.RollingMode.Size;
                warnfileAppenderCmpc.MaxSizeRollBackups = 4;
                warnfileAppenderCmpc.MaximumFileSize = "10MB";
                warnfileAppenderCmpc.StaticLogFileName = true;

                warnfileAppenderCmpc.File = logFolderPath + @"ddcDebugInfoLevelRollingFileAppenderUM" +
                                               dateString + @".log";
                warnfileAppenderCmpc.ActivateOptions();
                hierarchy.Root.AddAppender(warnfileAppenderCmpc);

                //info warn logger cmpc
                var infofileAppenderCmpc = new RollingFileAppender();
                infofileAppenderCmpc.Name = "DebugInfoLevelRollingFileAppenderCmpc";
                infofileAppenderCmpc.Layout = patternLayoutCmpc;
                infofileAppenderCmpc.AppendToFile = true;
                infofileAppenderCmpc.RollingStyle = RollingFileAppender.RollingMode.Size;
                infofileAppenderCmpc.MaxSizeRollBackups = 4;
                infofileAppenderCmpc.MaximumFileSize = "10MB";
                infofileAppenderCmpc.StaticLogFileName = true;

                infofileAppenderCmpc.File = logFolderPath + @"ddcDebugInfoLevelRollingFileAppenderSCFFM" +
                                               dateString + @".log";
                infofileAppenderCmpc.ActivateOptions();
                // All three file appenders also sit on the root, so any other logger writes to
                // every file.
                hierarchy.Root.AddAppender(rollingFileAppenderCmpc);
                hierarchy.Root.AddAppender(infofileAppenderCmpc);

                // Root at All lets every level through to the appenders.
                hierarchy.Root.Level = Level.All;
                // Marks the repository configured, since no config file was loaded.
                hierarchy.Configured = true;

                Logger CriticalLoggerCmpc = (Logger)LogManager.GetLogger("DebugInfoLevelRollingFileAppenderCmpc").Logger;
                // Additivity off keeps this logger's messages out of the root appenders, so each
                // named logger writes only to its own file and not to trace or the other two.
                CriticalLoggerCmpc.Additivity = false;
                CriticalLoggerCmpc.AddAppender(infofileAppenderCmpc);

                Logger DebugLoggerCmpc = (Logger)LogManager.GetLogger("DebugLevelRollingFileAppenderCmpc").Logger;
                DebugLoggerCmpc.Additivity = false;
                DebugLoggerCmpc.AddAppender(rollingFileAppenderCmpc);

                Logger DebugWarnLoggerCmpc = (Logger)LogManager.GetLogger("DebugWarnLevelRollingFileAppenderCmpc").Logger;
                DebugWarnLoggerCmpc.Additivity = false;
                DebugWarnLoggerCmpc.AddAppender(warnfileAppenderCmpc);

            // Runs after the new files are open, so those are kept as in use.
            CleanupLogs(logFolderPath, "ddcDebugInfoLevelRollingFileAppenderUM", 1024 * 1024 * 50); // 50Mb
            CleanupLogs(logFolderPath, "java_service", 1024 * 1024 * 50); // 50Mb
            CleanupLogs(logFolderPath, "ddcDebugInfoLevelRollingFileAppenderSCFFM", 1024 * 1024 * 50); // 50Mb
        }

        public static void CleanupLogsScffm()
        {
            var logFolderPathScffm = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CMPC\";

            CleanupLogs(logFolderPathScffm, "ddcDebugInfoLevelRollingFileAppenderSCFFM", 1024 * 1024 * 50); // 50Mb
        }

        public static void CleanupLogsUm()
        {
            var logFolderPathUm = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CMPC\";

            CleanupLogs(logFolderPathUm, "ddcDebugInfoLevelRollingFileAppenderUM", 1024 * 1024 * 50); // 50Mb
        }

        public static void CleanupLogsCmpc()
        {
            var logFolderPathScffm = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CMPC\";

            CleanupLogs(logFolderPathScffm, "java_service", 1024 * 1024 * 50); // 50Mb
        }



        /// <summary>
        /// Sorts files with the prefix newest first by creation time and walks them: any file of
        /// 2000 bytes or less is deleted, and once the running total of lengths passes maxSize that
        /// file and every older one is deleted. With 50 MB, files of 30, 15 and 10 MB give totals
        /// 30, 45 and 55, so only the 10 MB file goes. Files still open are kept and all errors are
        /// ignored.
        /// </summary>
        private static void CleanupLogs(string logFolderPath, string patern, long maxSize)
        {
            DirectoryInfo dir = new DirectoryInfo(logFolderPath);
            var logs = dir.GetFiles().Where(name => name.Name.StartsWith(patern)).OrderByDescending(file => file.CreationTime).ToList();

            long size = 0;
            foreach (var log in logs)
            {
                try
                {
                    if (log.Length <= 2000) // Удаляем файлы размером до 2Kb
                        DeleteIfNotInUse(log);
                }
                catch
                {
                }

                size += log.Length;

                if (size > maxSize)
                {
                    try
                    {
                        DeleteIfNotInUse(log);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the file unless a writer still holds it open. Windows refuses that delete by
        /// itself; elsewhere (Mono) the open active log would be unlinked under its appender.
        /// </summary>
        private static void DeleteIfNotInUse(FileInfo log)
        {
            // The exclusive open throws while any writer holds the file, so Delete is never
            // reached for an active log; callers catch that exception.
            using (log.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
            }

            log.Delete();
        }
    }
}
