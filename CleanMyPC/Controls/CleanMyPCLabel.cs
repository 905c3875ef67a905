using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// A text label of the program's windows (a Label).
    /// </summary>
    public class CleanMyPCLabel : Label
    {
    }
}
