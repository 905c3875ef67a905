/*
 * A controller that also checks activation and sends analytics events.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IAnalyticsOperation : IController
    {
        bool CheckActivation();

        void SendAnalytics(IAnalyticsEvent eventAnalytic);
    }
}
