/*
 * Wraps three log4net loggers as process-wide ILogger singletons, each bound to one file appender
 * that LoggerSetup attaches. Each constructor runs LoggerSetup.Setup before fetching its logger,
 * so the appenders exist before the first message is written. The Current getters create the
 * instance on first use. LoggersSCFFM and LoggersUM can also move their appender to a new
 * timestamped file through WriteToNewFile, then prune old files of that prefix in the shared CMPC
 * folder.
 */
using System;
using log4net;
using log4net.Appender;
using Alvario.Infrastructure.Interfaces;

namespace Alvario.Modules.Logging
{
    /// <summary>
    /// Logger for the java_service file: its name equals the appender name, and Setup gives that
    /// logger only this appender with additivity off.
    /// </summary>
    public class LoggerCmpc : ILogger
    {
        private readonly ILog _log4Net;
        private static ILogger _current;

        LoggerCmpc()
        {
            // Setup must run before GetLogger hands back a configured logger; it returns at once
            // after the first call, so the three constructors share one configuration.
            LoggerSetup.Setup();
            _log4Net = LogManager.GetLogger("DebugLevelRollingFileAppenderCmpc");
        }

        public static ILogger Current
        {
            get
            {
                if (_current == null)
                    _current = new LoggerCmpc();

                return _current;
            }
        }

        public void WriteToNewFile()
        {
        }

        public void LogDebug(string message)
        {
            _log4Net.Debug(message);
        }

        public void LogDebug(string message, Exception exception)
        {
            _log4Net.Debug(message, exception);
        }

        public void LogError(string message)
        {
            _log4Net.Error(message);
        }

        public void LogError(string message, Exception exception)
        {
            _log4Net.Error(message, exception);
        }

        public void LogFatal(string message)
        {
            _log4Net.Fatal(message);
        }

        public void LogFatal(string message, Exception exception)
        {
            _log4Net.Fatal(message, exception);
        }

        public void LogInfo(string message)
        {
            _log4Net.Info(message);
        }

        public void LogInfo(string message, Exception exception)
        {
            _log4Net.Info(message, exception);
        }

        public void LogWarning(string message)
        {
            _log4Net.Warn(message);
        }

        public void LogWarning(string message, Exception exception)
        {
            _log4Net.Warn(message, exception);
        }
    }

    /// <summary>
    /// Logger for the ddcDebugInfoLevelRollingFileAppenderSCFFM file, fed through the logger named
    /// DebugInfoLevelRollingFileAppenderCmpc.
    /// </summary>
    public class LoggersSCFFM : ILogger
    {
        private readonly ILog _log4Net;
        private static ILogger _current;

        /// <summary>
        /// True until the first ChangeLogFileName call; that call only clears it, so the file Setup
        /// opened at startup is kept once instead of being replaced straight away.
        /// </summary>
        bool dontchange = true;

        LoggersSCFFM()
        {
            LoggerSetup.Setup();
            _log4Net = LogManager.GetLogger("DebugInfoLevelRollingFileAppenderCmpc");
        }

        public static ILogger Current
        {
            get
            {
                if (_current == null)
                    _current = new LoggersSCFFM();

                return _current;
            }
        }

        /// <summary>
        /// Finds the file appender whose name equals AppenderName exactly and repoints it to the
        /// CMPC folder under a name stamped with the current UTC minute as dd_MM_yyyy_HH_mm;
        /// ActivateOptions closes the old file and opens the new one. Returns false when no such
        /// file appender exists. Two calls in the same minute yield the same name, and with
        /// AppendToFile on the appender keeps writing to that file.
        /// </summary>
        bool ChangeLogFileName(string AppenderName)
        {
            if (dontchange)
            {
                dontchange = false;
                return true;
            }

            foreach (var appender in _log4Net.Logger.Repository.GetAppenders())
            {
                var name = appender.Name;
                if (appender.Name != null && (appender.Name.CompareTo(AppenderName) == 0 && appender is FileAppender))
                {
                    FileAppender appenderToRename = appender as FileAppender;
                    var commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    string dateString = DateTime.UtcNow.ToString("dd_MM_yyyy_HH_mm");
                    string nameFile = @"ddcDebugInfoLevelRollingFileAppenderSCFFM" + dateString + @".log";

                    // The prefix must match the one Setup, ScffmProgrammLogs and CleanupLogsScffm
                    // use, or collection and cleanup would miss the new file.
                    appenderToRename.File = commonAppDataPath + @"\CMPC\" +  nameFile;
                    appenderToRename.ActivateOptions();
                    return true;
                }
            }

            return false;
        }

        public void WriteToNewFile()
        {
            // Switches files first so the previous file is released and cleanup can delete it if
            // the prefix now exceeds 50 MB.
            ChangeLogFileName("DebugInfoLevelRollingFileAppenderCmpc");

            LoggerSetup.CleanupLogsScffm();
        }

        public void LogDebug(string message)
        {
            _log4Net.Debug(message);
        }

        public void LogDebug(string message, Exception exception)
        {
            _log4Net.Debug(message, exception);
        }

        public void LogError(string message)
        {
            _log4Net.Error(message);
        }

        public void LogError(string message, Exception exception)
        {
            _log4Net.Error(message, exception);
        }

        public void LogFatal(string message)
        {
            _log4Net.Fatal(message);
        }

        public void LogFatal(string message, Exception exception)
        {
            _log4Net.Fatal(message, exception);
        }

        public void LogInfo(string message)
        {
            _log4Net.Info(message);
        }

        public void LogInfo(string message, Exception exception)
        {
            _log4Net.Info(message, exception);
        }

        public void LogWarning(string message)
        {
            _log4Net.Warn(message);
        }

        public void LogWarning(string message, Exception exception)
        {
            _log4Net.Warn(message, exception);
        }
    }

    /// <summary>
    /// Same scheme as LoggersSCFFM for the UM file, fed through the logger named
    /// DebugWarnLevelRollingFileAppenderCmpc.
    /// </summary>
    public class LoggersUM : ILogger
    {
        private readonly ILog _log4Net;
        private static ILogger _current;

        /// <summary>
        /// Same one-time skip as in LoggersSCFFM.
        /// </summary>
        bool dontchange = true;

        LoggersUM()
        {
            LoggerSetup.Setup();
            _log4Net = LogManager.GetLogger("DebugWarnLevelRollingFileAppenderCmpc");
        }

        public static ILogger Current
        {
            get
            {
                if (_current == null)
                    _current = new LoggersUM();

                return _current;
            }
        }

        /// <summary>
        /// Repoints the named file appender to a ddcDebugInfoLevelRollingFileAppenderUM file
        /// stamped with the current UTC minute, as the SCFFM version does; the first call only
        /// clears dontchange.
        /// </summary>
        bool ChangeLogFileName(string AppenderName)
        {
            if (dontchange)
            {
                dontchange = false;
                return true;
            }

            foreach (var appender in _log4Net.Logger.Repository.GetAppenders())
            {
                var name = appender.Name;
                if (appender.Name != null && (appender.Name.CompareTo(AppenderName) == 0 && appender is FileAppender))
                {
                    FileAppender appenderToRename = appender as FileAppender;
                    var commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    string dateString = DateTime.UtcNow.ToString("dd_MM_yyyy_HH_mm");
                    string nameFile = @"ddcDebugInfoLevelRollingFileAppenderUM" + dateString + @".log";

                    appenderToRename.File = commonAppDataPath + @"\CMPC\" + nameFile;
                    appenderToRename.ActivateOptions();
                    return true;
                }
            }

            return false;
        }

        public void WriteToNewFile()
        {
            // Renames before cleaning so the released previous file counts toward the 50 MB limit
            // and can be deleted.
            bool res = ChangeLogFileName("DebugWarnLevelRollingFileAppenderCmpc");

            LoggerSetup.CleanupLogsUm();
        }

        public void LogDebug(string message)
        {
            _log4Net.Debug(message);
        }

        public void LogDebug(string message, Exception exception)
        {
            _log4Net.Debug(message, exception);
        }

        public void LogError(string message)
        {
            _log4Net.Error(message);
        }

        public void LogError(string message, Exception exception)
        {
            _log4Net.Error(message, exception);
        }

        public void LogFatal(string message)
        {
            _log4Net.Fatal(message);
        }

        public void LogFatal(string message, Exception exception)
        {
            _log4Net.Fatal(message, exception);
        }

        public void LogInfo(string message)
        {
            _log4Net.Info(message);
        }

        public void LogInfo(string message, Exception exception)
        {
            _log4Net.Info(message, exception);
        }

        public void LogWarning(string message)
        {
            _log4Net.Warn(message);
        }

        public void LogWarning(string message, Exception exception)
        {
            _log4Net.Warn(message, exception);
        }
    }
}
