using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The screens' tree of found items; each item shows its own check box through the item
    /// template the screen gives it.
    /// </summary>
    public class CleanMyPCTreeListView : TreeView
    {
    }
}
