using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// A label of the program's pages.
    /// </summary>
    public class CleanMyPCLabel : Label
    {
    }
}
