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

        /// <summary>
        /// True when the item was found through the traces of an install rather than by name.
        /// </summary>
        bool IsFromTrace { get; }

        /// <summary>
        /// Name of the registry value for a value leftover (Path is then its key); null otherwise.
        /// </summary>
        string ValueName { get; }
    }
}
