using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The program's list with columns (a ListView), as the screens' views name it.
    /// </summary>
    public class CleanMyPCListView : ListView
    {
    }
}
