namespace Alvario.Infrastructure.Uninstall.Enums
{
    /// <summary>
    /// State of a listed program: Installed programs are uninstalled by their own uninstaller;
    /// a Broken one has lost its uninstaller, so only its leftovers can be cleaned.
    /// </summary>
    public enum InstalledProgramState
    {
        Installed,
        Broken
    }
}
