using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CleanMyPC.MainControls
{
    /// <summary>
    /// The junk cleaner's dashboard. Minimal form for the licence windows: the activation tip
    /// shown after a clean, which goes once the copy is activated, and the text measure the
    /// limitation window fits its titles with.
    /// </summary>
    public partial class Dashboard : UserControl
    {
        public Dashboard()
        {
            Current = this;
        }

        public static Dashboard Current { get; private set; }

        public FrameworkElement AfterCleanActivationMonitorTip { get; set; }

        /// <summary>
        /// This dashboard shows no special offer, so there is none to hide on activation.
        /// </summary>
        public void HideOffer()
        {
        }

        /// <summary>
        /// Hides the tips asked for; the activation tip is the one shown after a clean.
        /// </summary>
        public void HideMonitorTips(bool itIsSafeTip, bool tweetFeedTip, bool activationTip)
        {
            if (itIsSafeTip && ItIsSafeMonitorTip != null)
                ItIsSafeMonitorTip.Visibility = Visibility.Collapsed;
            if (tweetFeedTip && TweetFeedMonitorTip != null)
                TweetFeedMonitorTip.Visibility = Visibility.Collapsed;
            if (activationTip && AfterCleanActivationMonitorTip != null)
                AfterCleanActivationMonitorTip.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The width text takes in the font family, size and weight given.
        /// </summary>
        public static double CalculateTextWidth(string text, double fontSize, FontWeight fontWeight, string fontFamily)
        {
            var typeface = new Typeface(new FontFamily(fontFamily), FontStyles.Normal, fontWeight, FontStretches.Normal);
            return new FormattedText(text ?? string.Empty, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeface,
                fontSize, Brushes.Black).Width;
        }
    }
}
