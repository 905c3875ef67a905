/*
 * Keeps one process-wide client that registers itself as the callback object of an activation
 * service and passes activation notices on to handlers. StartMonitoring builds the single Instance
 * on a worker thread, disposes any earlier one and registers the new one. StartActivation and
 * SendReportActivated reuse Instance, creating or re-registering it on demand before calling the
 * service. The static methods serialize on instanceCreationLockObj. After each registration a
 * one-shot timer re-registers shortly before the binding's receive timeout, and Dispose stops the
 * timer, the listener and the channel.
 */
using Common.ActivationNTServiceReference;
using Common.Wcf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace Common.WCFServices
{
    public class ActivationAppServiceAsCallback : IActivationNTServiceCallback
    {
        #region Singleton Pattern
        /// <summary>
        /// Guards the creation, replacement and use of Instance across the static methods.
        /// </summary>
        public static object instanceCreationLockObj = new object();
        private ActivationAppServiceAsCallback()
        {
            // Each instance gets a fresh id, and the same id is used to add and later remove its
            // listener at the service.
            ClientId = Guid.NewGuid().ToString();
        }
        public static ActivationAppServiceAsCallback Instance
        {
            get;
            private set;
        }
         

        /// <summary>
        /// Pass alreadyLocked as true only when the calling thread already holds
        /// instanceCreationLockObj.
        /// </summary>
        public static void StartMonitoring(Action onActivated, bool alreadyLocked = false)
        {
            Thread t = new Thread(() =>
            {
                // The caller may hold instanceCreationLockObj while it waits in Join below, and
                // the worker thread could then never acquire it. With alreadyLocked, a new
                // uncontended object is locked instead, which avoids that deadlock.
                lock (alreadyLocked ? new object() : instanceCreationLockObj)
                {
                    Logger.Log("ActivationAppServiceAsCallback.StartMonitoring Instnace = " + (Instance == null ? "null" : "notnull") + ", " + "onActivated = " + (onActivated == null ? "null" : "notnull") + "...");
                    
                    if (Instance != null)
                    {
                        // The old instance is disposed first so its timer and service listener
                        // stop before the new one takes over.
                        Instance.Dispose();
                    }

                    Instance = new ActivationAppServiceAsCallback()
                    {
                        Activatedlocal = onActivated
                    };
                    Instance.SendRegisterClient();
                }
            });
            t.IsBackground = true;
            // The worker thread inherits the caller's culture and UI culture.
            t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            t.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            t.Start();
            // Join makes the call synchronous, so Instance is already set when StartMonitoring
            // returns.
            t.Join();
        }

        public static void StopMonitoring()
        {
            lock (instanceCreationLockObj)
            {
                if (Instance != null)
                {
                    Instance.Dispose();
                    Instance = null;
                }
            }
        }
        public static void StartActivation()
        {
            lock (instanceCreationLockObj)
            {
                try
                {
                    Logger.Log("ActivationAppServiceAsCallback.StartActivation Instnace = " + (Instance != null ? "notnull" : "null") + "...");
                    if (Instance == null)
                    {
                        // True is passed because this thread already holds the lock.
                        StartMonitoring(null, true);
                    }

                    Logger.Log("ActivationAppServiceAsCallback.StartActivation ChanelInstance = " + (Instance.ChanelInstance == null ? "null" : "notnull") + "...");

                    // A faulted channel cannot be used, so a new registration replaces it. If
                    // ChanelInstance is still null after that, the service call below is skipped.
                    if (Instance.ChanelInstance == null || Instance.ChanelInstance.State == CommunicationState.Faulted)
                    {
                        Instance.SendRegisterClient();
                    }

                    Logger.Log("ActivationAppServiceAsCallback.StartActivation ChanelInstance = " + (Instance.ChanelInstance == null ? "null" : "notnull") + " after register");

                    if (Instance.ChanelInstance != null)
                    {
                        Instance.ChanelInstance.StartActivationProcess();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged and swallowed, so callers never see an exception from
                    // here.
                    Logger.Log("ActivationAppServiceAsCallback.StartActivation Instance create-error:" + ex.ToString());
                }
            }
        }

        public static void SendReportActivated()
        {
            lock (instanceCreationLockObj)
            {
                try
                {
                    Logger.Log("ActivationAppServiceAsCallback.SendReportActivated Instnace = " + (Instance != null ? "notnull" : "null") + "...");
                    if (Instance == null)
                    {
                        StartMonitoring(null, true);
                    }

                    Logger.Log("ActivationAppServiceAsCallback.SendReportActivated ChanelInstance = " + (Instance.ChanelInstance == null ? "null" : "notnull") + "...");

                    // Unlike StartActivation, only a missing channel triggers re-registration
                    // here; a faulted one is used as is.
                    if (Instance.ChanelInstance == null)
                    {
                        Instance.SendRegisterClient();
                    }

                    Logger.Log("ActivationAppServiceAsCallback.SendReportActivated ChanelInstance = " + (Instance.ChanelInstance == null ? "null" : "notnull") + " after register");

                    if (Instance.ChanelInstance != null)
                    {
                        Instance.ChanelInstance.ReportActivated();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log("ActivationAppServiceAsCallback.SendReportActivated Instance create-error:" + ex.ToString());
                }
            }
        }
        #endregion
        private Action Activatedlocal;

        /// <summary>
        /// Handlers are added and removed without a lock. Each change is written only if no other
        /// thread changed the delegate in the meantime.
        /// </summary>
        public event Action Activated
        {
            add
            {
                Action initHandler = Activatedlocal;
                Action comparand;
                do
                {
                    comparand = initHandler;
                    Action value2 = (Action)Delegate.Combine(comparand, value);
                    // CompareExchange stores value2 only while Activatedlocal still equals
                    // comparand. Otherwise it returns the newer delegate, and the loop retries on
                    // top of it.
                    initHandler = System.Threading.Interlocked.CompareExchange(ref Activatedlocal, value2, comparand);
                }
                while ((object)initHandler != (object)comparand);
            }
            remove
            {
                Action initHandler = Activatedlocal;
                Action comparand;
                do
                {
                    comparand = initHandler;
                    Action value2 = (Action)Delegate.Remove(comparand, value);
                    initHandler = System.Threading.Interlocked.CompareExchange(ref Activatedlocal, value2, comparand);
                }
                while ((object)initHandler != (object)comparand);
            }
        }

        public string ClientId;

        public ActivationNTServiceClient ChanelInstance { get; set; }
        public TimeSpan CurrentReceiveTimeout { get; set; }

        public void SendRegisterClient()
        {
            Logger.Log("ActivationAppServiceAsCallback.SendRegisterClient");

            // If no client comes back, the existing channel and timer are left as they were.
            var chanelInstance = WCFClientHelper.CreateActivationNTServiceClient(this);
            if (chanelInstance != null)
            {
                Logger.Log("ActivationAppServiceAsCallback.SendRegisterClient ChanelInstance created");
                this.ChanelInstance = chanelInstance;
                // The binding's receive timeout is kept so the next re-registration can be timed
                // against it.
                this.CurrentReceiveTimeout = chanelInstance.Endpoint.Binding.ReceiveTimeout;
                SetReconnectTimer();

                Logger.Log("ActivationAppServiceAsCallback.SendRegisterClient ClientId:" + ClientId);
                // Registers this instance with the service under ClientId.
                chanelInstance.AddReportActivatedListener(ClientId);
            }
            Logger.Log("ActivationAppServiceAsCallback.SendRegisterClient ChanelInstance- null");
        }

        private Timer reconnectTimer;
        private void SetReconnectTimer()
        {
            // The timer of the previous registration is stopped, so only one re-registers.
            if (reconnectTimer != null)
                reconnectTimer.Dispose();
            // The timer fires once, at 90% of the receive timeout; with a 10-minute timeout it
            // fires after 9 minutes. Its callback re-registers, which calls this method again and
            // arms the next timer.
            reconnectTimer = new Timer((obj) =>
            {
                SendRegisterClient();
            }, null, TimeSpan.FromMinutes(CurrentReceiveTimeout.TotalMinutes * 0.9), TimeSpan.FromMilliseconds(-1));            
        }

        /// <summary>
        /// Each step is wrapped so that a failing timer or channel still lets the rest of the
        /// teardown run.
        /// </summary>
        public void Dispose()
        {
            if (this.reconnectTimer != null)
            {
                try
                {
                    reconnectTimer.Dispose();
                }
                catch (Exception)
                {                    
                }
            }

            if (this.ChanelInstance != null)
            {
                try
                {
                    // The listener is removed before Close, while the channel is still open.
                    this.ChanelInstance.RemoveReportActivatedListener(ClientId);
                    this.ChanelInstance.Close();
                }
                catch (Exception)
                {
                    
                }
            }
            // Clearing the handlers means a late callback on this instance reaches no subscriber.
            this.Activatedlocal = null;
        }
        public void OnActivated()
        {
            // With no handlers attached, an activation notice is ignored.
            if (Activatedlocal!= null)
            {
                Activatedlocal();
            }            
        }
    }
}
