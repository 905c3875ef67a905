using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CleanMyPC.Common;
using CleanMyPC.Controls;
using Common;

namespace CleanMyPC.MainControls
{
    /// <summary>
    /// The dashboard as the My Computer screen runs it: the slider that drives the scan and clean
    /// of all My Computer (through ChildCleaner, whose results are the My Computer tree), the list
    /// view of that tree, and the tips shown over it.
    /// </summary>
    public partial class Dashboard
    {
        public enum ViewType
        {
            DashBoard,
            List
        }

        private CleanMyPCItemsControlState scanningState;

        /// <summary>
        /// The slider's place; the slider takes its width.
        /// </summary>
        public Grid sliderContainer;

        /// <summary>
        /// Builds the dashboard of My Computer (myComputer) with its left-menu entry.
        /// </summary>
        public Dashboard(UtilMenuItem menuItem, ResultInfo myComputer) : this()
        {
            MenuItem = menuItem;
            Slider = new DashboardSlider();
            sliderContainer = new Grid();
            sliderContainer.Children.Add(Slider);

            var locale = Locale.Current;
            ItIsSafeMonitorTip = Tip(locale.SafeToClean);
            TweetFeedMonitorTip = Tip(locale.TweetsByOurCustomers);
            AfterCleanActivationMonitorTip = Tip(locale.MyComputerActivationLabel);

            ChildCleaner = new Cleaner { MenuItem = menuItem };
            menuItem.AssociatedControl = ChildCleaner;
            ChildCleaner.TargetResultInfo = myComputer;

            var panel = new Grid();
            panel.Children.Add(sliderContainer);
            panel.Children.Add(ChildCleaner);
            panel.Children.Add(ItIsSafeMonitorTip);
            panel.Children.Add(TweetFeedMonitorTip);
            panel.Children.Add(AfterCleanActivationMonitorTip);
            Content = panel;
            SetCurrentViewType(ViewType.DashBoard);
        }

        public DashboardSlider Slider { get; private set; }

        /// <summary>
        /// The cleaner the slider drives.
        /// </summary>
        public Cleaner ChildCleaner { get; private set; }

        public UtilMenuItem MenuItem { get; private set; }

        /// <summary>
        /// The tip before a clean that cleaning is safe.
        /// </summary>
        public FrameworkElement ItIsSafeMonitorTip { get; set; }

        public FrameworkElement TweetFeedMonitorTip { get; set; }

        /// <summary>
        /// The slider's state; a change makes the main window re-check.
        /// </summary>
        public CleanMyPCItemsControlState ScanningState
        {
            get { return scanningState; }
            set
            {
                if (scanningState != value)
                {
                    scanningState = value;
                    if (MainWindow.Current != null)
                        MainWindow.Current.CheckScanningState();
                }
            }
        }

        /// <summary>
        /// DashBoard shows the slider, List the results tree.
        /// </summary>
        public void SetCurrentViewType(ViewType viewType)
        {
            sliderContainer.Visibility = viewType == ViewType.DashBoard ? Visibility.Visible : Visibility.Collapsed;
            ChildCleaner.Visibility = viewType == ViewType.List ? Visibility.Visible : Visibility.Collapsed;
        }

        public void ShowTweetFeedTip()
        {
            TweetFeedMonitorTip.Visibility = Visibility.Visible;
        }

        public void ShowItIsSafeMonitorTipBeforeClean()
        {
            ItIsSafeMonitorTip.Visibility = Visibility.Visible;
        }

        public void HideTip()
        {
            HideMonitorTips(true, true, true);
        }

        /// <summary>
        /// Shows the activation tip and shakes it, to draw the eye to it.
        /// </summary>
        public void ShiverActivationTip()
        {
            var tip = AfterCleanActivationMonitorTip;
            tip.Visibility = Visibility.Visible;
            var shift = new TranslateTransform();
            tip.RenderTransform = shift;
            shift.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(0, 6, TimeSpan.FromMilliseconds(50))
            {
                AutoReverse = true,
                RepeatBehavior = new RepeatBehavior(3)
            });
        }

        private static FrameworkElement Tip(string text)
        {
            return new TextBlock { Text = text, Visibility = Visibility.Collapsed };
        }
    }
}
