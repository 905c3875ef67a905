namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The multiple uninstaller's window as its view model closes it.
    /// </summary>
    public interface IMultipleUninstallView
    {
        void Close();
    }
}
