using System.ServiceModel;

namespace CleanMyPC.WCFServices.SingleInstance
{
    /// <summary>
    /// What a running copy answers the copies started after it: its role, the devices of its
    /// open clean-up windows, bringing a window forward and taking over their arguments.
    /// </summary>
    [ServiceContract]
    public interface ISingleInstanceService
    {
        [OperationContract]
        string[] GetFlashDrives();

        [OperationContract]
        void ActivateWindow(string param);

        [OperationContract]
        string GetID();

        [OperationContract]
        void SendArguments(string[] args);
    }
}
