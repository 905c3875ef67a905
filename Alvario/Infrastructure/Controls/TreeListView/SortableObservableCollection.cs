using System.Collections.ObjectModel;

namespace Alvario.Infrastructure.Controls.TreeListView
{
    /// <summary>
    /// The children collection a tree list item model names (IListTreeViewItemModel.Children).
    /// </summary>
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
    }
}
