namespace CleanMyPC.Interfaces
{
    /// <summary>
    /// A screen's entry in the shell's left menu.
    /// </summary>
    public interface IMainMenuItem
    {
        /// <summary>
        /// True while the screen is scanning or cleaning; the shell asks before closing then.
        /// </summary>
        bool IsInProgress { get; }
    }
}
