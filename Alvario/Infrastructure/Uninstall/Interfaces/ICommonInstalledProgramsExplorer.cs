namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    /// <summary>
    /// Finds the installed program a file belongs to.
    /// </summary>
    public interface ICommonInstalledProgramsExplorer
    {
        IInstalledProgramModel GetInstalledProgramModelFromPath(string filePath);
    }
}
