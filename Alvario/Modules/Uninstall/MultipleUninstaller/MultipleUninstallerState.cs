namespace Alvario.Modules.Uninstall.MultipleUninstaller
{
    /// <summary>
    /// Step of the multiple uninstaller: the picked programs are shown, their uninstallers run,
    /// their leftovers are searched, shown for cleaning and removed, and the result is shown.
    /// </summary>
    public enum MultipleUninstallerState
    {
        Selected,
        Uninstalling,
        SearchingLeftovers,
        LeftoversFound,
        Cleaning,
        Finished
    }
}
