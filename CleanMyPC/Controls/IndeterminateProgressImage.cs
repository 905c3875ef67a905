using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Shows that work of unknown length is going on (an indeterminate progress bar).
    /// </summary>
    public class IndeterminateProgressImage : ProgressBar
    {
        public IndeterminateProgressImage()
        {
            IsIndeterminate = true;
        }
    }
}
