/*
 * Talks to another running copy of the program over WCF: the constructor takes the binding and the
 * address. Each method passes its call straight to ClientBase's channel without handling anything
 * itself, so channel errors and faults reach the caller.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using CleanMyPC.WCFServices.SingleInstance;

namespace Common.SingleInstanceServiceReference
{
    /// <summary>
    /// Client of another copy's single-instance service.
    /// </summary>
    public class SingleInstanceServiceClient : ClientBase<ISingleInstanceService>, ISingleInstanceService
    {
        public SingleInstanceServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public string[] GetFlashDrives()
        {
            return Channel.GetFlashDrives();
        }

        public void ActivateWindow(string param)
        {
            Channel.ActivateWindow(param);
        }

        public string GetID()
        {
            return Channel.GetID();
        }

        public void SendArguments(string[] args)
        {
            Channel.SendArguments(args);
        }
    }
}
