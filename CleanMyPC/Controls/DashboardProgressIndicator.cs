using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The My Computer slider's scan progress (0 to 100), bound to the My Computer menu entry's
    /// progress.
    /// </summary>
    public class DashboardProgressIndicator : ProgressBar
    {
    }
}
