using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Common.ActivationNTServiceReference
{
    /// <summary>
    /// The activation NT service: the program registers to be told when the copy gets activated
    /// (OnActivated), asks the service to start an activation, and reports one it made itself.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "ActivationNTServiceReference.IActivationNTService",
        CallbackContract = typeof(IActivationNTServiceCallback), SessionMode = SessionMode.Required)]
    public interface IActivationNTService
    {
        [OperationContract(IsOneWay = true)]
        void AddReportActivatedListener(string clientId);

        [OperationContract(IsOneWay = true)]
        void RemoveReportActivatedListener(string clientId);

        [OperationContract(IsOneWay = true)]
        void StartActivationProcess();

        [OperationContract(IsOneWay = true)]
        void ReportActivated();
    }

    public interface IActivationNTServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnActivated();
    }

    /// <summary>
    /// The program's duplex client of the activation NT service.
    /// </summary>
    public class ActivationNTServiceClient : DuplexClientBase<IActivationNTService>, IActivationNTService
    {
        public ActivationNTServiceClient(InstanceContext callbackInstance, Binding binding, EndpointAddress remoteAddress)
            : base(callbackInstance, binding, remoteAddress)
        {
        }

        public void AddReportActivatedListener(string clientId)
        {
            Channel.AddReportActivatedListener(clientId);
        }

        public void RemoveReportActivatedListener(string clientId)
        {
            Channel.RemoveReportActivatedListener(clientId);
        }

        public void StartActivationProcess()
        {
            Channel.StartActivationProcess();
        }

        public void ReportActivated()
        {
            Channel.ReportActivated();
        }
    }
}
