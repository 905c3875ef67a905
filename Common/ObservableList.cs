/*
 * Adds AddRange and Exists to an observable collection; AddRange adds items one at a time, so
 * listeners get one change notice per item rather than one for the batch.
 */
namespace Common
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// An ObservableCollection with the List members its users call.
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
                Add(item);
        }

        public bool Exists(Predicate<T> match)
        {
            foreach (T item in this)
                if (match(item))
                    return true;
            return false;
        }
    }
}
