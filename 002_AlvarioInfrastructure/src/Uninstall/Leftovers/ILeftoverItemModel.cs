namespace Alvario.Infrastructure.Uninstall.Leftovers
{
    /// <summary>
    /// One leftover found on disk or in the registry: Id is the key it is grouped and compared by,
    /// Path the place it stands.
    /// </summary>
    public interface ILeftoverItemModel
    {
        string Id { get; }

        string Path { get; }
    }

    /// <summary>
    /// State of a scan of installed programs.
    /// </summary>
    public enum ExplorerState
    {
        None,
        Complite
    }
}
