using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.View.Uninstall
{
    /// <summary>
    /// The window is closed by its view model through IMultipleUninstallView (Window.Close).
    /// </summary>
    public partial class MultipleUninstallView : IMultipleUninstallView
    {
    }
}
