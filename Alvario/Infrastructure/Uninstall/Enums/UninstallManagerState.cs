namespace Alvario.Infrastructure.Uninstall.Enums
{
    /// <summary>
    /// What the uninstall screen is doing; the multiple uninstaller opens only when it is Idle.
    /// </summary>
    public enum UninstallManagerState
    {
        Idle,
        Uninstalling
    }
}
