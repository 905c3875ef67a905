using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Alvario.Infrastructure.Controls.TreeListView
{
    /// <summary>
    /// An observable collection whose items can be put in order in place, so bound tree views
    /// see the moves.
    /// </summary>
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public SortableObservableCollection()
        {
        }

        public SortableObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        public void Sort(Func<T, object> keySelector, SortEnum order)
        {
            var sorted = order == SortEnum.OrderByDescending
                ? this.OrderByDescending(keySelector).ToList()
                : this.OrderBy(keySelector).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                int oldIndex = IndexOf(sorted[i]);
                if (oldIndex != i)
                    Move(oldIndex, i);
            }
        }
    }
}
