namespace Alvario.Infrastructure.Uninstall.Enums
{
    /// <summary>
    /// How an uninstall run changed a listed program: it is gone (Remove) or still installed with
    /// its labels to be copied onto the list (Update).
    /// </summary>
    public enum InstalledApplicationEventType
    {
        Update,
        Remove
    }
}
