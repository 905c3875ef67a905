using System;

namespace Alvario.Infrastructure.WindowsHelper
{
    /// <summary>
    /// Lets the debug panel open the shell's windows it cannot see: each call is passed to the
    /// handler the shell set for it.
    /// </summary>
    public class FakeCallWindows
    {
        private static readonly FakeCallWindows _current = new FakeCallWindows();

        public static FakeCallWindows Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Shows the clean window; set by the shell.
        /// </summary>
        public event Action<object> CleanWindowsCalled;

        /// <summary>
        /// Shows the dialog windows; set by the shell.
        /// </summary>
        public event Action<object> DialogWindowsCalled;

        public void ShowCleanWindows(object parameter)
        {
            CleanWindowsCalled?.Invoke(parameter);
        }

        public void ShowDialogWindows(object parameter)
        {
            DialogWindowsCalled?.Invoke(parameter);
        }
    }
}
