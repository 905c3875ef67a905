using System;
using System.Configuration;

namespace Alvario.Infrastructure.WCF.ActivationWCF
{
    /// <summary>
    /// Where the activation NT service listens on this machine: the application setting
    /// ActivationNTServiceAddress, else its named pipe.
    /// </summary>
    public static class ActivationNTServiceEndpoint
    {
        public const string DefaultAddress = "net.pipe://localhost/CleanMyPC/ActivationNTService";

        public static Uri Address
        {
            get
            {
                string address = null;
                try
                {
                    address = ConfigurationManager.AppSettings["ActivationNTServiceAddress"];
                }
                catch (ConfigurationErrorsException)
                {
                }
                return new Uri(string.IsNullOrEmpty(address) ? DefaultAddress : address);
            }
        }
    }
}
