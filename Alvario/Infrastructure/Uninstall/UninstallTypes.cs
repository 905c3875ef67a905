namespace Alvario.Infrastructure.Uninstall
{
    /// <summary>
    /// Kind of an installed program: a classic program with an uninstaller registered in the
    /// registry, or a Windows Store package.
    /// </summary>
    public enum UninstallTypes
    {
        Win32,
        WinStore
    }
}
