using System.Collections.Generic;
using System.Xml;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.Properties;

namespace Alvario.Modules.Uninstall.Data
{
    /// <summary>
    /// Represents programs, which are forbidden to uninstall
    /// </summary>
    internal class ForbiddenToUninstallProgramsProvider
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="ForbiddenToUninstallProgramsProvider"/> class
        /// </summary>
        public ForbiddenToUninstallProgramsProvider()
        {
            // Filled once at construction from the embedded resource.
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
        /// Determines whether program model is forbidden to uninstall 
        /// </summary>
        /// <param name="installedProgramModel">The program for analyzing</param>
        /// <returns><c>True</c> if forbidden</returns>
        public bool IsProgramForbidden(IInstalledProgramModel installedProgramModel)
        {
            // Matches on the raw name, as a whole string ignoring case; a partial name is not
            // forbidden.
            return ForbiddenToUninstallPrograms
                .Exists(program => program.Equals(installedProgramModel.NameRaw, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Determines whether program name is forbidden to uninstall
        /// </summary>
        /// <param name="programName">The program name for analyzing</param>
        /// <returns><c>True</c> if forbidden</returns>
        public bool IsProgramForbidden(string programName)
        {
            // An exact, case-insensitive comparison against each entry in the list.
            return ForbiddenToUninstallPrograms
                        .Exists(program => program.Equals(programName, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Determines whether program view model is forbidden to uninstall
        /// </summary>
        /// <param name="installedProgramModel">The program for analyzing</param>
        /// <returns><c>True</c> if forbidden</returns>
        public bool IsProgramForbidden(IInstalledProgramViewModel installedProgramModel)
        {
            // The view model is checked by its display Name, not by NameRaw.
            return IsProgramForbidden(installedProgramModel.Name);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Initializes list
        /// </summary>
        private void InitializeList()
        {
            // The list is read from an XML resource; each child of the root element holds one
            // program name.
            string documentString = Resources.ForbiddenToUninstallPrograms;

            try
            {
                var document = new XmlDocument();
                // With no resolver, external entities and DTDs are not fetched while loading.
                document.XmlResolver = null;
                document.LoadXml(documentString);

                if (document.DocumentElement != null)
                {
                    foreach (XmlNode element in document.DocumentElement.ChildNodes)
                    {
                        // Surrounding whitespace is trimmed so that indented XML text still
                        // matches the names.
                        ForbiddenToUninstallPrograms.Add(element.InnerText.Trim());
                    }
                }
            }
            catch
            {
                //Nothing to do
            }
        }

        #endregion Private Methods
    }
}
