// Stand-in of the activation NT service (the licence service installed beside the program, which
// the program reaches over WCF). It keeps the clients that listen for an activation and tells
// them only of an activation the activation SDK confirms; the SDK stand-in confirms none, so it
// refuses every activation and tells no one.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Alvario.Common.WCF;
using Common.ActivationNTServiceReference;

namespace CleanMyPC.Stubs
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ActivationNTServiceStandIn : IActivationNTService
    {
        private readonly Dictionary<string, IActivationNTServiceCallback> _listeners = new Dictionary<string, IActivationNTServiceCallback>();

        /// <summary>
        /// Hosts a service at address (a net.pipe or net.tcp address on this machine).
        /// </summary>
        public static ServiceHost Open(Uri address, out ActivationNTServiceStandIn service)
        {
            service = new ActivationNTServiceStandIn();
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(IActivationNTService), WcfBinding.For(address), address);
            host.Open();
            return host;
        }

        public int ListenerCount
        {
            get { lock (_listeners) return _listeners.Count; }
        }

        public void AddReportActivatedListener(string clientId)
        {
            lock (_listeners)
                _listeners[clientId] = OperationContext.Current.GetCallbackChannel<IActivationNTServiceCallback>();
        }

        public void RemoveReportActivatedListener(string clientId)
        {
            lock (_listeners)
                _listeners.Remove(clientId);
        }

        /// <summary>
        /// The service would activate the copy through the licence server; there is none.
        /// </summary>
        public void StartActivationProcess()
        {
            ReportActivated();
        }

        /// <summary>
        /// Tells the listeners only when the SDK's activation check passes.
        /// </summary>
        public void ReportActivated()
        {
            var check = DevMateKit.DMActivation.API.ActivationFramework.Current.FindDelegate(14027587) as Func<int>;
            if (check == null || check() != 1)
                return;

            List<IActivationNTServiceCallback> listeners;
            lock (_listeners)
                listeners = new List<IActivationNTServiceCallback>(_listeners.Values);
            foreach (var listener in listeners)
            {
                try
                {
                    listener.OnActivated();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
