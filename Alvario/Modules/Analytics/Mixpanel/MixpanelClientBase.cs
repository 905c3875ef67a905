/*
 * Base for Mixpanel clients, holding the project token and an HTTP transport that defaults to
 * MixpanelHttp.
 */
namespace Alvario.Modules.Analytics.Mixpanel
{
    public abstract class MixpanelClientBase
    {
        protected IAnalyticsHttp http;
        protected string token;

        protected MixpanelClientBase(string token, IAnalyticsHttp http = null)
        {
            this.http = http ?? new MixpanelHttp();
            this.token = token;
        }
    }
}
