/*
 * Code-behind for the help window, which has a license tab, a scrolling "about us" panel, and
 * buttons for feedback, contact, printing and deactivation. GetWindow hands out one shared
 * instance and recreates it only once it is no longer visible. On load, the localized about text
 * is split by ProcessLinks into plain fragments and url links. LoadAboutText then renders these in
 * order as bitmap images into AboutUsContents. StartAnimation scrolls that stack from below the
 * border to above it, and clicking the border pauses or resumes the same storyboard.
 */
namespace CleanMyPC.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    using global::Common;

    using CleanMyPC.Common;
    using CleanMyPC.Properties;

    using DevMateKit.DMFeedback.API;

    using Alvario.Common.GoogleAnalytics;
    using Alvario.Common.Text;
    using Alvario.Infrastructure;
    using Alvario.Infrastructure.Base;

    using AlvarioToWPF;

    using MessageManager = CleanMyPC.Common.MessageManager;

    public partial class Help : CleanMyPcWindowBase
    {
        /// <summary>
        /// Shared instance returned by GetWindow; it is null until the first call.
        /// </summary>
        static Help _window;
        private Help()
        {
            InitializeComponent();
            // The custom icon is set only on Windows 7 or later, and a failure to load it leaves
            // the default icon.
            if (SystemProfiler.OsVersion >= OsVersion.Windows7)
                try
                {
                    Uri iconUri = new Uri("pack://application:,,,/Resources/Icons/Alvario.ico", UriKind.RelativeOrAbsolute);
                    Icon = BitmapFrame.Create(iconUri);
                }
                catch { }

            Closed += (s, e) => { AnalyticsTracker.Current.SendScreen(ScreensAnalytics.ABOUT_US, true); };
        }

        public static Help GetWindow()
        {
            // A window that is hidden or closed is replaced with a new one, while a visible window
            // is reused and switched back to its first tab.
            if (_window == null || !_window.IsVisible)
                _window = new Help();
            else
                _window.tabControlMain.SelectedIndex = 0;

            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.HELP, false);
            return _window;
        }

        private void StartAnimation()
        {
            // The storyboard's first child must be a ThicknessAnimation on the content margin for
            // the scroll to run.
            Storyboard animation =  (Storyboard)FindResource("AboutUsScrolling");
            if (animation != null)
            {
                ThicknessAnimation thicknessAnimation = animation.Children[0] as ThicknessAnimation;

                if (thicknessAnimation != null)
                {
                    double border_height = AboutUsBorder.ActualHeight;
                    double text_height = AboutUsContents.ActualHeight;

                    // Starting the top margin at the border height puts the text just below the
                    // visible area, and ending at minus the text height moves it fully above. For
                    // example, a 200-high border and 600-high text give a scroll from 200 to -600.
                    thicknessAnimation.From = new Thickness(0, border_height, 0, 0);
                    thicknessAnimation.To = new Thickness(0, -text_height, 0, 0);

                    // Passing true makes the storyboard controllable, which Border_MouseDown needs
                    // to pause and resume it with this as the owner.
                    animation.Begin(this, true);
                }
            }
            
        }

        private void PictureButton_Click(object sender, RoutedEventArgs e)
        {
            if (!HelpfulClass.SafeStartBrowserLink(UserSettings.Current.ContactUsPage))
                MessageManager.ShowMessage(MessageTypes.DefaultBrowserIsNotSet, App.Current.MainWindow);
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var animation = ((Storyboard)FindResource("AboutUsScrolling"));
            if (animation == null)
                return;

            // Each click toggles the scrolling between paused and running.
            if (animation.GetIsPaused(this))
                animation.Resume(this);
            else
                animation.Pause(this);
        }

        private void TextBlock_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void SendReport_Click(object sender, RoutedEventArgs e)
        {
            // Holding left Shift while clicking opens SendReportWindow in place of the usual
            // feedback ReportWindow.
            if (Keyboard.IsKeyDown(Key.LeftShift))
            {
                var window = new SendReportWindow(true) { Owner = this };
                window.ShowDialog();
            }
            else
            {
                var window = new ReportWindow(FeedbackTypes.FEEDBACK, null) { Owner = this };
                window.ShowDialog();
            }
            
        }

        /// <summary>
        /// Holds one parsed "&lt;url=...&gt;title&lt;/url&gt;" tag and is stored boxed in an
        /// image's Tag, so the click handler can read the URL.
        /// </summary>
        struct Link
        {
            public string Url;
            public string Title; 
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog pd = new PrintDialog();
            if (pd.ShowDialog() == true)
            {
                FlowDocument doc = new FlowDocument();
                // Carriage returns are removed before splitting, so both CRLF and LF line breaks
                // give one zero-margin paragraph per line and add no extra spacing between
                // paragraphs.
                string[] subtxt = tBLicenseAgreementBody.Text.Replace("\r", "").Split('\n');
                foreach (var t in subtxt)
                {
                    Paragraph par = new Paragraph();
                    par.Margin = new Thickness(0);
                    par.Inlines.Add(new Run(t));
                    doc.Blocks.Add(par);
                }
                var paginator = ((IDocumentPaginatorSource)doc).DocumentPaginator;
                pd.PrintDocument(paginator, App.CurrentApp.Locale.HWTabLicenseAgreementTopText);
            }
        }

        private void CleanMyPcWindowBase_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void CleanMyPcWindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            LoadAboutText();
            // LoadAboutText runs here rather than in the constructor because it sizes its pieces
            // from AboutUsBorder.Width.
            VersionLabel.Content = string.Format("v. {0}", UserSettings.Current.Version);
        }

        private void LoadAboutText()
        {
            String aboutText = App.CurrentApp.Locale.AboutUs;

            List<String> fragments = new List<string>();
            List<Link> links = new List<Link>();
            ProcessLinks(aboutText, links, fragments);
            // ProcessLinks always yields one more fragment than links, so fragment i is the text
            // just before link i.
            for (int i = 0; i < links.Count; i++)
            {
                string f = fragments[i];
                AddFragment(f);
                Link link = links[i];
                AddLink(link);
            }

            // This adds the trailing text after the last link, or the whole text when it contains
            // no links.
            if (fragments.Count > links.Count)
            {
                string f = fragments[fragments.Count - 1];
                AddFragment(f);
            }
        }

        private void AddLink(Link link)
        {
            TextBlock textBlock = new TextBlock()
            {
                Text = link.Title,
                Foreground = Brushes.Blue,
                FontSize = 12f,
                Width = AboutUsBorder.Width,
                HorizontalAlignment = HorizontalAlignment.Center,
                SnapsToDevicePixels = true,
                TextAlignment = TextAlignment.Center
            };

            // The text is measured at the border width with unlimited height. Two units are then
            // added on each axis so the edges are not clipped when it is rendered to a bitmap.
            textBlock.Measure(new Size(AboutUsBorder.Width, Double.MaxValue));
            Size size = new Size(textBlock.DesiredSize.Width + 2, textBlock.DesiredSize.Height + 2);
            textBlock.Arrange(new Rect(size));
            // At 96 DPI one layout unit equals one pixel, and the size is truncated to whole
            // pixels, for example 180.4 by 15.9 becomes a 182 by 17 bitmap.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int) size.Width, (int) size.Height, 96, 96, PixelFormats.Pbgra32);
            rtb.Render(textBlock);

            Image button = new CleanMyPC.Controls.Bitmap()
                               {
                                   Source = rtb,                                                                      
                                   Cursor = Cursors.Hand,
                                   Tag = link,
                                   HorizontalAlignment = HorizontalAlignment.Left,
                                   VerticalAlignment = VerticalAlignment.Center,
                                   SnapsToDevicePixels = false
                               };

            // The URL is read back from the sender's Tag and opened through the shell, so the
            // default handler for the link is used. Any exception shows a "no appropriate program"
            // message.
            button.MouseDown += (s, e) =>
                                    {
                                        try
                                        {
                                            Process process = new Process();
                                            process.StartInfo.FileName = ((Link)(s as CleanMyPC.Controls.Bitmap).Tag).Url;
                                            process.StartInfo.UseShellExecute = true;
                                            HelpfulClass.SafeStartProcess(process);
                                        }
                                        catch
                                        {
                                            MessageManager.ShowMessage(MessageTypes.YouDontSeemToHaveAnAppropriateProgram, this);
                                        }

                                     };

            int indx = AboutUsContents.Children.Add(button);
        }

        private void AddFragment(string text)
        {
            TextBlock textBlock = new TextBlock()
            {
                FontSize = 12f,
                SnapsToDevicePixels = true,
                TextWrapping = TextWrapping.Wrap,
                HorizontalAlignment = HorizontalAlignment.Center,
                Width = AboutUsBorder.Width,
                TextAlignment = TextAlignment.Center
            };

            // AssignFormattedText fills the block's content; unlike links, fragments wrap and have
            // no click handler.
            AssignFormattedText(textBlock, text);

            textBlock.Measure(new Size(AboutUsBorder.Width, Double.MaxValue));
            Size size = new Size(textBlock.DesiredSize.Width + 2, textBlock.DesiredSize.Height + 2);
            textBlock.Arrange(new Rect(size));
            RenderTargetBitmap rtb = new RenderTargetBitmap((int) size.Width, (int) size.Height, 96, 96, PixelFormats.Pbgra32);
            rtb.Render(textBlock);

            Image button = new CleanMyPC.Controls.Bitmap()
                               {
                                   Source = rtb,                                                                 
                                   Cursor = Cursors.Hand,                                   
                                   HorizontalAlignment = HorizontalAlignment.Left,
                                   VerticalAlignment = VerticalAlignment.Center,
                                   SnapsToDevicePixels = false
                               };

            int indx = AboutUsContents.Children.Add(button);
        }

        private void ProcessLinks(string aboutText, List<Link> links, List<string> fragments)
        {

            // Group 1 captures the URL up to the first '>' and group 2 the title up to the next
            // '<', so titles cannot contain '<'.
            Regex rg = new Regex(@"<url=([^>]*)>([^<]*)<\/url>");
            MatchCollection coll = rg.Matches(aboutText);
            int shift = 0;
            foreach (Match match in coll)
            {
                string linkMarkup = match.Groups[0].Value;
                string url = match.Groups[1].Value;
                string title = match.Groups[2].Value;

                links.Add(new Link() { Title = title, Url = url });
                // match.Index counts from the original string, while aboutText has already been
                // cut from the front, so shift converts the index into the remaining text. For
                // example, in "ab<url=x>y</url>cd<url=z>w</url>e" the first match at 2 gives "ab"
                // and sets shift to 16. The second match at 18 then gives 18-16=2, which is "cd".
                string fragment = aboutText.Substring(0, match.Index - shift);
                fragments.Add(fragment);
                aboutText = aboutText.Substring(match.Index - shift + linkMarkup.Length);
                shift += fragment.Length + linkMarkup.Length;
            }

            // Whatever follows the last match, possibly an empty string, becomes the final
            // fragment.
            fragments.Add(aboutText);
        }

        private void AboutUsContents_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Begin restarts the storyboard from its From value, so each request replays the
            // scroll from the bottom.
            StartAnimation();
        }

        private void AboutUsContents_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void TabItem_GotFocus(object sender, RoutedEventArgs e)
        {
            StartAnimation();
        }

        private void CheckBoxShowStartupTitle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var window = new WelcomeScreen3(true) { Owner = this };
            window.ShowDialog();
        }

        private void deActivate_Click(object sender, RoutedEventArgs e)
        {
            // A foreground thread keeps the process alive until DeActivate returns, even if the
            // window or app closes first.
            Thread thread = new Thread(obj =>
            {
                ActivationApp.DeActivate();
            });
            thread.IsBackground = false;
            thread.Start();             
        }
    }
}
