using System;

namespace Alvario.Common.WeakEventHelper
{
    /// <summary>
    /// Forwards an event to an instance it holds only weakly, so the event source does not keep
    /// that instance alive. Once the instance is collected, the next event detaches the listener.
    /// </summary>
    public class WeakEventListener<TInstance, TSource, TEventArgs> where TInstance : class
    {
        private readonly WeakReference _weakInstance;

        public WeakEventListener(TInstance instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            _weakInstance = new WeakReference(instance);
        }

        /// <summary>
        /// Called with the instance for each event.
        /// </summary>
        public Action<TInstance, TSource, TEventArgs> OnEventAction { get; set; }

        /// <summary>
        /// Unsubscribes this listener from the source; called by Detach.
        /// </summary>
        public Action<TInstance, WeakEventListener<TInstance, TSource, TEventArgs>> OnDetachAction { get; set; }

        /// <summary>
        /// The handler to subscribe to the source's event.
        /// </summary>
        public void OnEvent(TSource source, TEventArgs eventArgs)
        {
            var target = (TInstance)_weakInstance.Target;
            if (target != null)
            {
                if (OnEventAction != null)
                    OnEventAction(target, source, eventArgs);
            }
            else
            {
                Detach();
            }
        }

        public void Detach()
        {
            if (OnDetachAction != null)
            {
                OnDetachAction((TInstance)_weakInstance.Target, this);
                OnDetachAction = null;
            }
        }
    }
}
