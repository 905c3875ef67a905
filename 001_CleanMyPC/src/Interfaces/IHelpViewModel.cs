namespace CleanMyPC.Interfaces
{
    /// <summary>
    /// The help window's view model, which the shell's Help command opens.
    /// </summary>
    public interface IHelpViewModel
    {
        void Show();
    }
}
