using System.Windows.Input;

namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The My Computer (junk cleaner) screen's view model as the shell and the other screens use
    /// it.
    /// </summary>
    public interface IMyComputerViewModel : IMainViewModel
    {
        /// <summary>
        /// Starts a scan of all My Computer (unless one runs or a clean runs).
        /// </summary>
        ICommand SearchAndCleanCommand { get; }

        /// <summary>
        /// The bytes of the found items that are checked for cleaning.
        /// </summary>
        long SelectedSize { get; }

        /// <summary>
        /// The uninstaller took back its suggestion: the finished clean is shown without it.
        /// </summary>
        void SuggestChangeView();
    }
}
