namespace SearchHelper.StartupManager
{
    /// <summary>
    /// One startup entry (StartupElement).
    /// </summary>
    public interface IStartupElement
    {
    }
}
