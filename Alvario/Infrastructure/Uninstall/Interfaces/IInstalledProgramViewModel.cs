namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    /// <summary>
    /// An installed program as the uninstall screen shows it.
    /// </summary>
    public interface IInstalledProgramViewModel
    {
        string Name { get; }

        UninstallLabels Labels { get; set; }

        IInstalledProgramModel InstalledProgramModel { get; }

        /// <summary>
        /// True for a Windows Store package.
        /// </summary>
        bool IsWinStore { get; }
    }
}
