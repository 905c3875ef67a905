using Alvario.Infrastructure.Controls.TreeListView;

namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    /// <summary>
    /// Represents an individual leftovers item (folder, file or registry key) in a treeview listview.
    /// </summary>
    public interface IProgramLeftoversModel : IListTreeViewItemModel
    {
        string UninstallString { get; set; }
        /// <summary>
        /// AddChild takes only leftovers items, while Children accepts any IListTreeViewItemModel.
        /// </summary>
        void AddChild(IProgramLeftoversModel child);
    }
}
