namespace CleanMyPC.Controls
{
    /// <summary>
    /// A page's progress is green while it scans and blue while it cleans.
    /// </summary>
    public enum ProgressBarColors
    {
        Green,
        Blue
    }
}
