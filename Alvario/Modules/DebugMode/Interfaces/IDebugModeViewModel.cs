namespace Alvario.Modules.DebugMode.Interfaces
{
    /// <summary>
    /// The debug-mode panel as the controller uses it.
    /// </summary>
    public interface IDebugModeViewModel
    {
        void Show();

        void LoadDebugModeSettings();
    }
}
