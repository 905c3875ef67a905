/*
 * Builds and shows a limitation dialog about a measured size of data: the constructor takes that
 * size from the main window's selection or from the hibernation file, picks one of five localized
 * headlines by size band, and shrinks three labels' fonts until their text fits fixed widths. The
 * limitation type passed in decides which of two grids stays visible, and a "see more" click swaps
 * them. Buttons either close the dialog and open the activation dialog, or open a link built once
 * at construction and then close.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using CleanMyPC.Common;
using Alvario;
using Alvario.Common;
using Alvario.Common.RegistryUtilities;
using System;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CleanMyPC.Common.UpdateCore;

namespace CleanMyPC.Windows
{
    public partial class LimitationWindow : Window
    {
        private string FACEBOOK_PAGE= string.Empty;
        public LimitationWindow(LimitationTypes limitationType,bool fromHiber=false)
        {
            InitializeComponent();
          
            // Built once here, so every click in GotoFacebook opens the same link.
            FACEBOOK_PAGE = InternetHelper.GenerateLink(InternetHelper.GenerateA(),
                                          SystemProfiler.GetShortUserName(UserSettings.Current, false, true));

            // Size is set before the headline is built because the text below reads it once; a
            // later change to Size does not rewrite titleLbl.Text.
            Size = MainWindow.Current.MyComputer.SelectedSize;

            // A hibernation-file size from the registry replaces the selected size.
            if (fromHiber)
            {
                var registryHelper = new RegistryHelper();
                var size = registryHelper.GetHiberfileSize();
                Size = size;
            }


            // Any value other than the two handled cases leaves both grids visible.
            switch (limitationType)
            {
                case LimitationTypes.OnlyPurchased:
                    OnlyTrialGrid.Visibility = Visibility.Hidden;
                    break;
                case LimitationTypes.OnlyTrial:
                    OnlyPurchasedGrid.Visibility = Visibility.Hidden;
                    break;
                default:
                    break;
            }

            // Only on Windows 7 or later; any failure loading the icon is swallowed and the window
            // keeps its default icon.
            if (SystemProfiler.OsVersion >= OsVersion.Windows7)
            {
                try
                {
                    var uri = new Uri(@"Images\\Icon\\CleanMyPC.ico", UriKind.RelativeOrAbsolute);
                    Icon = BitmapFrame.Create(uri);
                }
                catch
                {
                }
            }
            
        
            // The product is 1073741824, so the bands below are in bytes: for example 3 GB falls
            // in the second band and uses LimitWindowTitleText2.
            const double GB = 1024 * 1024 * 1024;
            string text = string.Empty;
            var converter = new Converters.SizeToStringConverter();
            string strSize = converter.Convert(Size, null, null, null).ToString();

            // A negative Size matches no band and falls through to the last branch, like anything
            // of 20 GB or more.
            if (Size >= 0 && Size < GB)
            {
                text = App.CurrentApp.Locale.LimitWindowTitleText1.Replace("#VOL#", strSize);
            }
            else if (Size >= GB && Size < 5 * GB)
            {
                text = App.CurrentApp.Locale.LimitWindowTitleText2.Replace("#VOL#", strSize);
            }
            else if (Size >= 5 * GB && Size < 10 * GB)
            {
                text = App.CurrentApp.Locale.LimitWindowTitleText3.Replace("#VOL#", strSize);
            }
            else if (Size >= 10 * GB && Size < 20 * GB)
            {
                text = App.CurrentApp.Locale.LimitWindowTitleText4.Replace("#VOL#", strSize);
            }
            else
            {
                text = App.CurrentApp.Locale.LimitWindowTitleText5.Replace("#VOL#", strSize);
            }

            double titleLblFontSize = 40;

            // Shrinks by 0.5 from 40 until the bold text is at most 565 wide, measured as Segoe
            // UI.
            double textWidth = MainControls.Dashboard.CalculateTextWidth(text, titleLblFontSize, FontWeights.Bold, "Segoe UI");
            while (textWidth > 565)
            {
                titleLblFontSize = titleLblFontSize - 0.5;
                textWidth = MainControls.Dashboard.CalculateTextWidth(text, titleLblFontSize, FontWeights.Bold, "Segoe UI");
            }

            titleLbl.Text = text;
            // The cap is applied after fitting, so the label never exceeds 29 even when the text
            // fits at 40; the fitted size only matters when it comes out below 29.
            titleLbl.FontSize = titleLblFontSize > 29 ? 29 : titleLblFontSize;


            string size325mb = SizeToLimitTextsConverter.RoundOff(Convert.ToInt64(Math.Ceiling(777.77)) / 5 / 1024 / 1024).ToString();
            string size777mb = SizeToLimitTextsConverter.RoundOff(Convert.ToInt64(Math.Ceiling(777.77)) / 2 / 1024 / 1024).ToString();

            string secondTitleLbltext = string.Format(App.CurrentApp.Locale.LimitWindowMP3, strSize, size325mb, size777mb);

            // The two locale fragments are stripped so only the remaining text is measured against
            // the 620 limit.
            string twoRowParts = secondTitleLbltext.Replace(App.CurrentApp.Locale.LimitWindowMP3FirstPartOne, string.Empty).Replace(App.CurrentApp.Locale.LimitWindowMP3SecondPartTwo, string.Empty);

            double secondTitleLblFontsize = 20;

            double textWidthSecond = MainControls.Dashboard.CalculateTextWidth(twoRowParts, secondTitleLblFontsize, FontWeights.Bold, "Segoe UI");
            while (textWidthSecond > 620)
            {
                secondTitleLblFontsize = secondTitleLblFontsize - 0.5;
                textWidthSecond = MainControls.Dashboard.CalculateTextWidth(twoRowParts, secondTitleLblFontsize, FontWeights.Bold, "Segoe UI");
            }
            // Same shrink-then-cap scheme as the headline: start at 20, fit to 620, never above
            // 16.
            secondTitleLbl.FontSize = secondTitleLblFontsize > 16 ? 16 : secondTitleLblFontsize;

            string likeFirstTitleText = App.CurrentApp.Locale.LimitWindowLikeTitle;

            double LikeFirstTitleFontsize = 35;

            double likeFirstTitleTextWidthSecond = MainControls.Dashboard.CalculateTextWidth(likeFirstTitleText, LikeFirstTitleFontsize, FontWeights.Bold, "Segoe UI");
            while (likeFirstTitleTextWidthSecond > 450)
            {
                LikeFirstTitleFontsize = LikeFirstTitleFontsize - 0.5;
                likeFirstTitleTextWidthSecond = MainControls.Dashboard.CalculateTextWidth(likeFirstTitleText, LikeFirstTitleFontsize, FontWeights.Bold, "Segoe UI");
            }
            // Start at 35, fit to 450, never above 30.
            likeFirstTitle.FontSize = LikeFirstTitleFontsize > 30 ? 30 : LikeFirstTitleFontsize;

            if (UserSettings.Current.InterfaceLanguage == "lang")
                RedMonitorText.FontSize = 13;
        }


        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size",
           typeof(double), typeof(LimitationWindow), new UIPropertyMetadata(0d));
        public double Size
        {
            get
            {
                return (double)GetValue(SizeProperty);
            }
            set
            {
                SetValue(SizeProperty, value);
            }
        }

        private void seeMoreLbl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Swaps the grids so the trial content shows in place of the purchased content.
            OnlyPurchasedGrid.Visibility = Visibility.Hidden;
            OnlyTrialGrid.Visibility = Visibility.Visible;
        }

        private void buyNowBtn_Click(object sender, RoutedEventArgs e)
        {
            // This dialog closes before the modal activation dialog opens, so the activation
            // dialog is owned by the main window instead.
            Close();            
            Activation2.ByLicense(); 
            var window = new Activation2 { Owner = MainWindow.Current }; 
            window.CurrentState = ActivationWindowState.EnteringNumber;
            // ShowDialog blocks, so the analytics event below is sent only after the activation
            // dialog is dismissed.
            var result = window.ShowDialog();
           
            global::Alvario.Common.GoogleAnalytics.AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Application, ActionAnalytics.Growth_OpenPurchasePage, "0");
        }

        private void gotoFacebook_Click(object sender, RoutedEventArgs e)
        {
            GotoFacebook();    
        }

        private void fbLike_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            GotoFacebook();
        }

        private void GotoFacebook()
        {
            // When the link cannot be started, a message owned by the application's main window
            // says no default browser is set; the dialog closes in both cases.
            if (!HelpfulClass.SafeStartBrowserLink(FACEBOOK_PAGE))
            {
                MessageManager.ShowMessage(MessageTypes.DefaultBrowserIsNotSet, Application.Current.MainWindow);
            }
            Close();
        }
    }
}
