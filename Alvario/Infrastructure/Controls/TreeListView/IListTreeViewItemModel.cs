/*
 * Declares the contract for a node in a checkable tree list: nodes link to a Parent and hold
 * Children in a sortable observable collection, and carry a name, size, count and a three-state
 * check value. TrashType tags the kind of each node, and SortEnum picks the direction for Sort.
 */
namespace Alvario.Infrastructure.Controls.TreeListView
{
    public interface IListTreeViewItemModel
    {
        TrashType TrashType { get; set; }
        string Name { get; set; }
        long Size { get; set; }
        int Count { get; set; }
        IListTreeViewItemModel Parent { get; set; }
        SortableObservableCollection<IListTreeViewItemModel> Children { get; set; }
        bool? IsChecked { get; set; }
        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }
        Alvario.Infrastructure.Uninstall.Leftovers.ILeftoverItemModel Id { get; set; }
        void SetIsChecked(bool? value, bool updateChildren, bool updateParent);
        void VerifyCheckState();
        void Initialize();
        void Remove(System.Action<IListTreeViewItemModel> action);
        void Sort(System.Func<IListTreeViewItemModel, object> keySelecto, SortEnum enumr);

        System.Action RaiseIsChecked { get; set; }
    }

    public enum TrashType
    {
        /// <summary>
        /// Numbering starts at 1, so the default value of 0 matches no named member.
        /// </summary>
        RootFolder = 1,
        RootRegistry = 2,
        Folder = 3,
        File = 4,
        Key = 5,
        Value = 6
    }

    public enum SortEnum
    {
        OrderBy = 1,
        OrderByDescending = 2
    }
}
