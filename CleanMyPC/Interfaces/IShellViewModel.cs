namespace CleanMyPC.Interfaces
{
    /// <summary>
    /// The main window's view model as the application steers it when a later start hands over
    /// its arguments. (The window hands it its events through its own type: members taking WPF
    /// event arguments here would keep the view model from loading where WPF is absent.)
    /// </summary>
    public interface IShellViewModel
    {
        /// <summary>
        /// Shows the My Computer screen.
        /// </summary>
        void LeftMenuSelectedView();

        /// <summary>
        /// Shows the My Computer screen and starts its scan.
        /// </summary>
        void LeftMenuSelectedMyComputerAndScan();
    }
}
