namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    /// <summary>
    /// State of a scan of installed programs.
    /// </summary>
    public enum ExplorerState
    {
        None,
        Complite
    }
}
