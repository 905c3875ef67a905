using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Alvario.Common.WCF
{
    /// <summary>
    /// The binding for a local service address: a named pipe (net.pipe), else TCP (net.tcp).
    /// </summary>
    public static class WcfBinding
    {
        public static Binding For(Uri address)
        {
            if (address.Scheme == Uri.UriSchemeNetPipe)
                return new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            return new NetTcpBinding(SecurityMode.None);
        }
    }
}
