/*
 * Extends the non-generic Queue so that Enqueue and Dequeue raise CollectionChanged with an Add or
 * Remove for the affected item. Synchronized returns a wrapper that forwards every overridden
 * member to the wrapped queue under that queue's SyncRoot and re-raises the wrapped queue's
 * notifications as its own.
 */
namespace Common
{
  using System.Collections;
  using System.Collections.Specialized;

  public class ObservableQueue : Queue, INotifyCollectionChanged
  {
    public ObservableQueue()
    {
    }

    public override void Enqueue(object item)
    {
      base.Enqueue(item);
      if (this.CollectionChanged != null)
      {
        this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
      }
    }

    public override object Dequeue()
    {
      // An empty queue throws from base.Dequeue here, before any notification is raised.
      object obj = base.Dequeue();
      if (this.CollectionChanged != null)
      {
        this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, obj));
      }
      return obj;
    }

    /// <summary>
    /// Hides Queue.Synchronized, which would return a plain synchronized Queue without the
    /// notification event.
    /// </summary>
    public new static ObservableQueue Synchronized(ObservableQueue q)
    {
      return new SyncObservableQueue(q);
    }

    private sealed class SyncObservableQueue : ObservableQueue
    {
      private readonly ObservableQueue q;
      private readonly object root;

      public SyncObservableQueue(ObservableQueue q)
      {
        this.q = q;
        // Sharing the wrapped queue's SyncRoot means code locking either the wrapper or the
        // original excludes the other.
        this.root = q.SyncRoot;
        // Re-raises the wrapped queue's events with the wrapper as sender; since Enqueue and
        // Dequeue run under root, these handlers run while that lock is held.
        q.CollectionChanged += (s, e) =>
        {
          NotifyCollectionChangedEventHandler h = this.CollectionChanged;
          if (h != null)
          {
            h(this, e);
          }
        };
      }

      public override int Count { get { lock (root) return q.Count; } }
      public override bool IsSynchronized { get { return true; } }
      public override object SyncRoot { get { return root; } }
      public override void Clear() { lock (root) q.Clear(); }
      public override object Clone() { lock (root) return q.Clone(); }
      public override bool Contains(object obj) { lock (root) return q.Contains(obj); }
      public override void CopyTo(System.Array array, int index) { lock (root) q.CopyTo(array, index); }
      public override void Enqueue(object item) { lock (root) q.Enqueue(item); }
      public override object Dequeue() { lock (root) return q.Dequeue(); }
      public override IEnumerator GetEnumerator() { lock (root) return q.GetEnumerator(); }
      public override object Peek() { lock (root) return q.Peek(); }
      public override object[] ToArray() { lock (root) return q.ToArray(); }
      public override void TrimToSize() { lock (root) q.TrimToSize(); }
    }

    #region INotifyCollectionChanged Members

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    #endregion
  }
}
