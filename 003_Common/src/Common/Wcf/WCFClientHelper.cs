using System;
using System.ServiceModel;
using Alvario.Common.WCF;
using Alvario.Infrastructure.WCF.ActivationWCF;
using Common.ActivationNTServiceReference;

namespace Common.Wcf
{
    /// <summary>
    /// Makes the program's clients of the local WCF services.
    /// </summary>
    public static partial class WCFClientHelper
    {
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
