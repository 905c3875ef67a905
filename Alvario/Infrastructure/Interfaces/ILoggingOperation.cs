/*
 * Declares a logging contract, extending IController, with one method per analytics target that
 * takes an event and a message, plus plain info and exception logging.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface ILoggingOperation : IController
    {
        void LoggingGoogleAnalytics(IAnalyticsEvent analyticsEvent, string message);

        void LoggingGataHub(IAnalyticsEvent analyticsEvent, string message);

        void LoggingMixPanel(IAnalyticsEvent analyticsEvent, string message);

        void LoggingInfo(string message);

        void LoggingException(System.Exception exception);
    }
}
