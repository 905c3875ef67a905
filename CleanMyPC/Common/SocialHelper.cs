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

        /// <summary>
        /// The share buttons after a clean: the page that posts how much the last clean removed.
        /// </summary>
        public static bool TweetResultForLastTimeCleaned()
        {
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.None, CategoryAnalytics.Sharing, ActionAnalytics.Twitter);
            return HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("tweet", "size", UserSettings.Current.LastTimeCleaned.ToString()));
        }

        public static bool FacebookShareForLastTimeCleaned()
        {
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.None, CategoryAnalytics.Sharing, ActionAnalytics.Facebook);
            return HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("facebook_share", "size", UserSettings.Current.LastTimeCleaned.ToString()));
        }
    }
}
