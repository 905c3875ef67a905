using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Common.Wcf
{
    /// <summary>
    /// A service one copy of the program hosts for the other copies on this machine, at an
    /// address made of the service's name and the host's id (its process id): a named pipe on
    /// Windows; where named pipes are not served (Mono), TCP on 127.0.0.1 at a port taken from the
    /// id. Clients reach it through GetBinding and GetAddress.
    /// </summary>
    public class WCFHostParameters
    {
        private ServiceHost host;

        public WCFServiceName ServiceName { get; private set; }

        public string Id { get; private set; }

        public Type ContractType { get; set; }

        public Type ServiceType { get; set; }

        public static WCFHostParameters GetDefaultHostParameters(WCFServiceName serviceName, string id)
        {
            return new WCFHostParameters { ServiceName = serviceName, Id = id };
        }

        public static Binding GetBinding()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return new NetNamedPipeBinding();
            }
            return new NetTcpBinding();
        }

        public static Uri GetAddress(WCFServiceName serviceName, string id)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return new Uri("net.pipe://localhost/CleanMyPC/" + serviceName + "/" + id);
            }
            int number;
            int.TryParse(id, out number);
            return new Uri("net.tcp://127.0.0.1:" + (30000 + Math.Abs(number % 30000)) + "/CleanMyPC/" + serviceName + "/" + id);
        }

        public void Start()
        {
            host = new ServiceHost(ServiceType, GetAddress(ServiceName, Id));
            host.AddServiceEndpoint(ContractType, GetBinding(), string.Empty);
            host.Open();
        }

        public void Close()
        {
            if (host == null)
            {
                return;
            }
            try
            {
                host.Close();
            }
            catch (Exception)
            {
                host.Abort();
            }
            host = null;
        }
    }
}
