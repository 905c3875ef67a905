using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The program's label.
    /// </summary>
    public class CleanMyPCLabel : Label
    {
    }
}
