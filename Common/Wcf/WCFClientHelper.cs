using System;
using System.ServiceModel;
using Alvario.Common.WCF;
using Alvario.Infrastructure.WCF.ActivationWCF;
using Common.ActivationNTServiceReference;
using Common.SingleInstanceServiceReference;

namespace Common.Wcf
{
    /// <summary>
    /// Opens clients of the services other copies of the program, and the activation NT service,
    /// host on this machine.
    /// </summary>
    public static partial class WCFClientHelper
    {
        /// <summary>
        /// A connected client of the single-instance service of the copy with this process id, or
        /// null when that copy hosts none (yet).
        /// </summary>
        public static SingleInstanceServiceClient CreateSingleInstanceServiceClient(int processId)
        {
            var client = new SingleInstanceServiceClient(WCFHostParameters.GetBinding(),
                new EndpointAddress(WCFHostParameters.GetAddress(WCFServiceName.SingleInstance, processId.ToString())));
            try
            {
                client.Open();
                return client;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An open client of the activation NT service that calls callback back; null when the
        /// service can't be reached.
        /// </summary>
        public static ActivationNTServiceClient CreateActivationNTServiceClient(IActivationNTServiceCallback callback)
        {
            ActivationNTServiceClient client = null;
            try
            {
                Uri address = ActivationNTServiceEndpoint.Address;
                client = new ActivationNTServiceClient(new InstanceContext(callback), WcfBinding.For(address), new EndpointAddress(address));
                client.Open();
                return client;
            }
            catch (Exception ex)
            {
                Logger.Log("WCFClientHelper.CreateActivationNTServiceClient: " + ex.Message);
                if (client != null)
                    client.Abort();
                return null;
            }
        }
    }
}
