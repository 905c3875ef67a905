namespace Alvario.Modules.Logging
{
    /// <summary>
    /// Base API for LogManagers
    /// </summary>
    public interface ILogManager
    {
        /// <summary>
        /// Return LogFilePath
        /// </summary>
        /// <returns>path as <see cref="string"/></returns>
        string GetLogPath();

        /// <summary>
        /// Return <see cref="LogsResult"/>
        /// </summary>
        /// <param name="strPathToLog"></param>
        /// <returns>Result as <see cref="LogsResult"/></returns>
        LogsResult GetLogFiles(string strPathToLog);
    }
}
