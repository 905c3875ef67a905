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
      // Events fire after the base operation, synchronously on the caller's thread, so handlers
      // see the updated queue.
      base.Enqueue(item);
      if (this.CollectionChanged != null)
      {
        this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
      }
    }

    public override object Dequeue()
    {
      // On an empty queue the base throws here, before any event is raised.
      object obj = base.Dequeue();
      if (this.CollectionChanged != null)
      {
        this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, obj));
      }
      return obj;
    }

    public new static ObservableQueue Synchronized(ObservableQueue q)
    {
      return Queue.Synchronized((Queue)q) as ObservableQueue;
    }

    #region INotifyCollectionChanged Members

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    #endregion
  }
}
