using System;
using System.Windows;
using System.Windows.Threading;

namespace Alvario.Common.DispatherUtilities
{
    /// <summary>
    /// Runs code on the application's UI thread.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// The application's dispatcher, or the calling thread's when no application runs.
        /// </summary>
        private static Dispatcher UIDispatcher
        {
            get { return Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher; }
        }

        /// <summary>
        /// Queues the action on the UI thread. With closingCheck, nothing is queued once the
        /// dispatcher is shutting down (the application is closing).
        /// </summary>
        public static void BeginInvoke(DispatcherPriority priority, Action action, bool closingCheck = false)
        {
            Dispatcher dispatcher = UIDispatcher;
            if (closingCheck && dispatcher.HasShutdownStarted)
                return;
            dispatcher.BeginInvoke(priority, action);
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it; closingCheck as in BeginInvoke.
        /// </summary>
        public static void Invoke(DispatcherPriority priority, Action action, bool closingCheck = false)
        {
            Dispatcher dispatcher = UIDispatcher;
            if (closingCheck && dispatcher.HasShutdownStarted)
                return;
            dispatcher.Invoke(priority, action);
        }
    }
}
