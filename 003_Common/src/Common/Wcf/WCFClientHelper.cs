using System;
using System.ServiceModel;
using Common.SingleInstanceServiceReference;

namespace Common.Wcf
{
    /// <summary>
    /// Opens clients of the services other copies of the program host.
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
    }
}
