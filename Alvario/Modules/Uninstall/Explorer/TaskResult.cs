namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// How a leftovers search or removal ended.
    /// </summary>
    public enum TaskResult
    {
        None,
        Completed,
        Interrupted,
        Error
    }
}
