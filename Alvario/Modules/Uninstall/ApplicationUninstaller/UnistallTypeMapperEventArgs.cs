namespace Alvario.Modules.Uninstall.ApplicationUninstaller
{
    using System;

    /// <summary>
    /// The unistall program mapper event args.
    /// </summary>
    public class UnistallTypeMapperEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="UnistallTypeMapperEventArgs" /> class.
        /// </summary>
        /// <param name="waitedProcessName">
        ///     The waited process name.
        /// </param>
        public UnistallTypeMapperEventArgs(string waitedProcessName)
        {
            // Carries the name or description of the process the uninstall is currently waiting
            // on; an empty string is possible for store apps.
            this.WaitedProcessName = waitedProcessName;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets the waited process name.
        /// </summary>
        public string WaitedProcessName { get; set; }

        #endregion
    }
}
