using System.Collections.Generic;
using System.IO;

namespace Alvario.Modules.Logging
{
    /// <summary>
    /// Interface to save logs to Folder
    /// </summary>
    public interface IFilesaver
    {
        /// <summary>
        /// Callers read Path only when Result is true.
        /// </summary>
        ZipWithLogsResult SaveToGz(string strPathToSave, string strFileName, List<FileInfo> logList);
    }
}
