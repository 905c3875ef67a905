using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Alvario.Modules.Uninstall.Data
{
    /// <summary>
    /// Represents root directories and program files directories
    /// that are forbidden to uninstall
    /// </summary>
    internal class ForbiddenToUninstallDirectoriesProvider
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="ForbiddenToUninstallDirectoriesProvider"/> class
        /// </summary>
        public ForbiddenToUninstallDirectoriesProvider()
        {
            // Filled once at construction; drives attached later are not included.
            ForbiddenToUninstallPrograms = new List<string>();
            InitializeList();
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets list of forbidden to uninstall programs
        /// </summary>
        public List<string> ForbiddenToUninstallPrograms { get; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Determines whether folder name is forbidden to uninstall
        /// </summary>
        /// <param name="folderName">The folder name</param>
        /// <returns><c>True</c> if forbidden</returns>
        public bool IsFolderForbidden(string folderName)
        {
            // The whole path is compared, ignoring case, so only the listed folders themselves
            // match; a subfolder such as one inside Program Files does not.
            return ForbiddenToUninstallPrograms.Any(forbiddenFolder =>
                folderName.Equals(forbiddenFolder, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Determines whether folder is forbidden to uninstall
        /// </summary>
        /// <param name="directoryInfo">The folder for analyzing</param>
        /// <returns><c>True</c> if forbidden</returns>
        public bool IsFolderForbidden(DirectoryInfo directoryInfo)
        {
            // Uses the full path, so a relative DirectoryInfo is first resolved against the
            // current directory.
            return IsFolderForbidden(directoryInfo.FullName);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Initializes list f forbidden to uninstall directories
        /// </summary>
        private void InitializeList()
        {
            // Each drive root, such as "C:\", and its windows folder, such as "C:\windows", are
            // protected.
            foreach (var driveInfo in DriveInfo.GetDrives())
            {
                ForbiddenToUninstallPrograms.Add(driveInfo.Name);
                ForbiddenToUninstallPrograms.Add(Path.Combine(driveInfo.Name, "windows"));
            }

            // System and program-files folders as reported for the current OS and process. On a
            // machine without separate x86 folders the same path may be added twice, which does
            // not change the result.
            ForbiddenToUninstallPrograms.Add(Environment.GetFolderPath(Environment.SpecialFolder.System));
            ForbiddenToUninstallPrograms.Add(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
            ForbiddenToUninstallPrograms.Add(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86));
            ForbiddenToUninstallPrograms.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
            ForbiddenToUninstallPrograms.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86));

            // Shortest paths come first; for example "C:\" (3 characters) sorts before
            // "C:\windows" (10).
            Comparison<string> comparisonOperation = (item1, item2) => item1.Length - item2.Length;
            //Sorting by name length
            ForbiddenToUninstallPrograms.Sort(comparisonOperation);
        }

        #endregion Private Methods
    }
}
