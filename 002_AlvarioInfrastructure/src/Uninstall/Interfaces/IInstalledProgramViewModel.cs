namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    /// <summary>
    /// An installed program as the uninstall screen shows it.
    /// </summary>
    public interface IInstalledProgramViewModel
    {
        string Name { get; }

        UninstallLabels Labels { get; }

        IInstalledProgramModel InstalledProgramModel { get; }
    }
}
