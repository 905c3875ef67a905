using Alvario.Modules.Analytics.Events;

namespace Alvario.Modules.Analytics
{
    /// <summary>
    /// Sends events to one analytics service over HTTP.
    /// </summary>
    public interface IAnalyticsHttp
    {
        string Get(string uri, string query);

        /// <summary>
        /// Returns "1" when the service took the body.
        /// </summary>
        string Post(string uri, string body);
    }

    public interface IEventTracker
    {
        /// <summary>
        /// True when the service took the event; sendData is what was sent, for the log.
        /// </summary>
        bool Track(AnalyticsEvent @event, out object sendData);
    }
}
