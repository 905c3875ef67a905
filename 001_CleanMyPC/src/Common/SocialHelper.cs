using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Link;
using Alvario.Infrastructure;
using Common;

namespace CleanMyPC.Common
{
    /// <summary>
    /// The thank-you buttons of the activation windows: open the program's page on the social
    /// network in the browser and count the click.
    /// </summary>
    public static class SocialHelper
    {
        public static bool FacebookLike(ScreensAnalytics screen = ScreensAnalytics.None)
        {
            AnalyticsTracker.Current.SendEvent(screen, CategoryAnalytics.Sharing, ActionAnalytics.Facebook);
            return HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("facebook"));
        }

        public static bool TwitterFollow(ScreensAnalytics screen = ScreensAnalytics.None)
        {
            AnalyticsTracker.Current.SendEvent(screen, CategoryAnalytics.Sharing, ActionAnalytics.Twitter);
            return HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("twitter"));
        }
    }
}
