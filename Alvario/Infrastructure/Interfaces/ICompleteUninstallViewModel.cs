namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// Defines an interface for a complete uninstall view model
    /// </summary>
    public interface ICompleteUninstallViewModel : IMainViewModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether [run show suggest animation].
        /// </summary>
        /// <value>
        /// <c>true</c> if [run show suggest animation]; otherwise, <c>false</c>.
        /// </value>
        bool RunShowSuggestAnimation { get; set; }

        /// <summary>
        /// Gets or sets the installed apps count.
        /// </summary>
        /// <value>
        /// The installed apps count.
        /// </value>
        long InstalledAppsCount { get; set; }

        /// <summary>
        /// Gets or sets the installed apps size.
        /// </summary>
        /// <value>
        /// The installed apps size.
        /// </value>
        double InstalledAppsSize { get; set; }

        /// <summary>
        /// Prepares for suggest uninstaller module.
        /// </summary>
        void PrepareForSuggestUninstallerModule();

        /// <summary>
        /// Hides the suggest.
        /// </summary>
        void HideSuggest();

        /// <summary>
        /// Shows the suggest. Counterpart of HideSuggest; RunShowSuggestAnimation,
        /// InstalledAppsCount and InstalledAppsSize are settable members alongside it.
        /// </summary>
        void ShowSuggest();
    }
}
