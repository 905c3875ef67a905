namespace CleanMyPC.Interfaces
{
    /// <summary>
    /// The shell's view model in its first form (ShellViewModel); nothing reaches it through this
    /// interface, so it names no members.
    /// </summary>
    public interface IShell
    {
    }
}
