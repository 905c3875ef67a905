namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    /// <summary>
    /// The leftovers constants.
    /// </summary>
    public static class LeftoversConstants
    {
        #region Public Static Properties

        /// <summary>
        /// The black list folders.
        /// </summary>
        public static readonly string[] BlackListFolders = { @"Logs" };
        #endregion
    }
}
