namespace Alvario.Modules.Logging.Helper
{
    /// <summary>
    /// Collects logs from several application parts into one archive. SaveLogFiles reports success
    /// with no files when the source succeeded but was empty.
    /// </summary>
    public interface IPrepareLogsToSend
    {
        /// <summary>
        /// Prepare zip for logs to send
        /// </summary>
        /// <returns>Return path to file as <see cref="string"/></returns>
        string GetZipLogs();

        /// <summary>
        /// Get logs and save to temp folder
        /// </summary>
        /// <param name="strTempFolderPath">Pass temp path to prease logs as <see cref="string"/></param>
        /// <returns>Return result as <see cref="LogsResult"/></returns>
        LogsResult GetLogFilesAndSaveToTempFolder(string strTempFolderPath);
        
        /// <summary>
        /// Save Log template for passed Logs
        /// </summary>
        /// <param name="strPathForSave"></param>
        /// <param name="strFolderName"></param>
        /// <param name="inputLogsResult"></param>
        /// <returns></returns>
        LogsResult SaveLogFiles(string strPathForSave, string strFolderName, LogsResult inputLogsResult);
    }
}
