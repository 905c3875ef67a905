using System.Windows;

namespace CleanMyPC.Common
{
    /// <summary>
    /// Holds the main (shell) window, which the screens give their dialogs as owner. The shell
    /// window puts itself here when it is created.
    /// </summary>
    public class MainWindowHelper
    {
        private static readonly MainWindowHelper current = new MainWindowHelper();

        public static MainWindowHelper Current
        {
            get { return current; }
        }

        public Window MainShellView { get; set; }
    }
}
