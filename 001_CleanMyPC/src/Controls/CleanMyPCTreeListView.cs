using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The program's tree of groups and their items (a TreeView), as the screens' views name it.
    /// </summary>
    public class CleanMyPCTreeListView : TreeView
    {
    }
}
