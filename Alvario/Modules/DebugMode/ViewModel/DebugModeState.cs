namespace Alvario.Modules.DebugMode.ViewModel
{
    /// <summary>
    /// What the panel's confirm button does: close, save, or save and restart.
    /// </summary>
    public enum DebugModeState
    {
        Normal,
        SaveChange,
        SaveChangeAndRestart
    }
}
