namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// What a screen's functional button does when pressed.
    /// </summary>
    public enum FunctionalButtonEnum
    {
        Clean,
        Stop,
        Refresh,
        Scan
    }
}
