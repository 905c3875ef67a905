/*
 * Backs the help window and the licence-agreement window. It is set as the DataContext of both, so
 * they share its commands and properties. Each window is held in a field and rebuilt when it is
 * null or no longer visible, then shown modally. Commands open the help page, open a
 * problem-report window, run deactivation on a separate thread, print the licence text and close
 * windows. The bound scroll-bar visibility is shown while the user scrolls vertically and hidden
 * by a one-shot timer 500 ms after the last scroll.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CleanMyPC.ADepricatedSDK.Resources;
using CleanMyPC.Common;
using CleanMyPC.Interfaces;
using CleanMyPC.View;
using CleanMyPC.Windows;
using DevMateKit;
using DevMateKit.DMFeedback.API;
using Common;
using Common.DM;
using Common.Link;
using Alvario.Common.Link;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;


namespace CleanMyPC.ViewModel
{
    public class HelpViewModel : ViewModelBase, IHelpViewModel
    {
        #region Feilds

        /// <summary>
        /// The current help window. It is replaced when null or hidden, and Close clears it so the
        /// next Show builds a new one.
        /// </summary>
        private HelpView _window;
        /// <summary>
        /// The current licence window. ShowEula and GoEULAMouseLeftButtonUp replace it when it is
        /// hidden, and CloseEula clears it.
        /// </summary>
        private EulaView _windowEula;
        /// <summary>
        /// A one-shot timer that ScrollChanged re-arms on every vertical scroll and that calls
        /// HideSCroll when it fires.
        /// </summary>
        private Timer _timerHideScroll;
        private string _eulaText;
        private string _liberyList;

        #endregion

        #region Commands

        readonly ICommand _callSupportCommand;
        readonly ICommand _sendReportCommand;
        readonly ICommand _deActivateCommand;
        readonly ICommand _closeEulaCommand;
        readonly ICommand _printEulaCommand;

        private ICommand _closeWindowCommand;
        private ICommand _okBtnCommand;

        #endregion

        #region Constructor

        public HelpViewModel()
        {
            _callSupportCommand = new CommandModel(CallToSupport);
            _sendReportCommand = new CommandModel(SendReport);
            _deActivateCommand = new CommandModel(DeActivate);
            _closeEulaCommand = new CommandModel(CloseEula);
            _printEulaCommand = new CommandModel(PrintEula);
            // Infinite due time and period create the timer idle, so it fires only after
            // ScrollChanged calls Change.
            _timerHideScroll = new Timer(HideSCroll, null, Timeout.Infinite, Timeout.Infinite);
            CloseWindowCommand = new CommandModel(CloseWindowsCommand);
            OkBtnCommand = new CommandModel(OkBtn_OnClick);
        }

        #endregion

        #region Methods

        /// <summary>
        /// A WPF window cannot be shown again once closed, so a fresh window is built unless the
        /// stored one is still visible. ShowDialog blocks until the user closes it.
        /// </summary>
        public void Show()
        {
            WindowsScrollBarVisibility = ScrollBarVisibility.Hidden;
            LiberyList = Properties.Resources.OpenSourceLibary;
            if (_window == null)
                _window = NewHelpView();
            else if (!_window.IsVisible)
                _window = NewHelpView();

            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.EulaView);
            var result = _window.ShowDialog();
        }

        /// <summary>
        /// An owner of null leaves the licence window unowned. The call blocks until that window
        /// closes.
        /// </summary>
        public void ShowEula(Window windowOwner)
        {
            if (_windowEula == null)
            {
                _windowEula = NewEulaView(windowOwner);
            }
            else if (!_windowEula.IsVisible)
            {
                _windowEula = NewEulaView(windowOwner);
            }
            var result = _windowEula.ShowDialog();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a licence window bound to this view model and reloads EulaText from the current
        /// locale. PrintEula therefore prints whatever text was loaded last.
        /// </summary>
        private EulaView NewEulaView(Window windowOwner)
        {
            var windowEula = new EulaView();
            windowEula.DataContext = this;
            if (windowOwner != null) windowEula.Owner = windowOwner;

            // Escape in the licence window closes it through EulaWindow_KeyDown.
            windowEula.KeyDown += EulaWindow_KeyDown;
            EulaText = App.CurrentApp.Locale.HWTabLicenseAgreementText;

            // The icon is set only on Windows 8 or later. If loading it throws, the window keeps
            // its default icon.
            if (SystemProfiler.OsVersion >= OsVersion.Windows8)
                try
                {
                    Uri iconUri = new Uri(AppConstant.AppIconUri,
                        UriKind.RelativeOrAbsolute);
                    windowEula.Icon = BitmapFrame.Create(iconUri);
                }
                catch (Exception ex)
                {
                }

            return windowEula;
        }

        /// <summary>
        /// Closes the window passed as the command parameter and ignores any other parameter.
        /// OkBtn_OnClick below behaves the same way.
        /// </summary>
        private void CloseWindowsCommand(object obj)
        {
            var window = obj as Window;
            if (window != null)
                window.Close();
        }

        private void OkBtn_OnClick(object obj)
        {
            if (!(obj is Window)) return;

            Window window = (Window)obj;
            window.Close();
        }

        /// <summary>
        /// Logs the button click, then opens a problem-report window modally. The help window is
        /// its owner when one exists.
        /// </summary>
        void SendReport(object obj)
        {
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.EulaView, CategoryAnalytics.Button,
                ActionAnalytics.ReportToDevelopersButtonClick);

            var window = new ReportWindow(DevMateKit.DMFeedback.API.FeedbackTypes.ProblemReport);
            if (_window != null)
                window.Owner = _window;
            var result = window.ShowDialog();
        }

        /// <summary>
        /// Logs the click and opens the help page. When the link launcher reports failure, a
        /// cannot-open-URL message appears over the main window.
        /// </summary>
        void CallToSupport(object obj)
        {
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.EulaView, CategoryAnalytics.Button,
                ActionAnalytics.HelpsPageButtonClick);

            if (!HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink(GenericLinkIDs.PageHelp)))
                MessageManager.ShowMessage(MessageManager.MessageTypes.CannotOpenURL, Application.Current.MainWindow);
        }

        private void DeActivate(object obj)
        {
            // IsBackground false keeps the process alive until deactivation finishes. Copying both
            // cultures makes culture-dependent text and formatting on the new thread match the
            // calling thread.
            new Thread(ob => ActivationApp.DeActivate()) { IsBackground = false, CurrentCulture = Thread.CurrentThread.CurrentCulture, CurrentUICulture = Thread.CurrentThread.CurrentUICulture }.Start();
        }

        /// <summary>
        /// The help window is always owned by the application's main window and reports analytics
        /// when it closes.
        /// </summary>
        private HelpView NewHelpView()
        {
            var window = new HelpView();
            window.DataContext = this;
            window.Owner = Application.Current.MainWindow;

            if (SystemProfiler.OsVersion >= OsVersion.Windows8)
                try
                {
                    Uri iconUri = new Uri(AppConstant.AppIconUri,
                        UriKind.RelativeOrAbsolute);
                    window.Icon = BitmapFrame.Create(iconUri);
                }
                catch (Exception ex)
                {
                }

            // Close removes this handler, but only after calling _window.Close(), so the closing
            // event still reaches _window_Closed.
            window.Closed += _window_Closed;

            return window;
        }

        /// <summary>
        /// Used by Escape in the help window. The order is close, then detach the handler, then
        /// drop the reference, so the next Show creates a new window.
        /// </summary>
        private void Close()
        {
            if (_window != null)
            {
                _window.Close();
                _window.Closed -= _window_Closed;
                _window = null;
            }
        }

        /// <summary>
        /// Prints only when the print dialog returns true. A cancelled or dismissed dialog does
        /// nothing.
        /// </summary>
        private void PrintEula(object obj)
        {
            PrintDialog printDialog = new PrintDialog();
            var dialogResult = printDialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                FlowDocument pd = new FlowDocument();
                // Carriage returns are stripped and the text is split on line feeds, so each line
                // becomes a zero-margin paragraph. For example, "A\r\n\r\nB" becomes "A", "" and
                // "B", giving three paragraphs, one of them blank.
                foreach (string s in EulaText.Replace("\r", "").Split('\n'))
                {
                    Paragraph p = new Paragraph();
                    p.Margin = new Thickness(0);
                    p.Inlines.Add(new Run(s));
                    pd.Blocks.Add(p);
                }

                // The FlowDocument's paginator splits the text into printer pages. The localized
                // heading names the print job.
                DocumentPaginator dp = ((IDocumentPaginatorSource)pd).DocumentPaginator;
                printDialog.PrintDocument(dp, App.CurrentApp.Locale.HWTabLicenseAgreementTopText);
            }
        }

        /// <summary>
        /// Ignores its parameter, closes the current licence window and forgets it.
        /// </summary>
        private void CloseEula(object obj)
        {
            if (_windowEula != null)
            {
                _windowEula.Close();
                _windowEula = null;
            }
        }

        /// <summary>
        /// Sends a screen event with the default ScreensAnalytics value and a true flag when the
        /// help window closes.
        /// </summary>
        private void _window_Closed(object sender, EventArgs e)
        {
            AnalyticsTracker.Current.SendScreen(default(ScreensAnalytics), true);
        }

        /// <summary>
        /// Runs on a thread-pool thread when the scroll timer fires.
        /// </summary>
        private void HideSCroll(object state)
        {
            WindowsScrollBarVisibility = ScrollBarVisibility.Hidden;
        }

        /// <summary>
        /// Escape closes the licence window through the same path as the close command.
        /// </summary>
        private void EulaWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CloseEula(sender);
            }
        }
        #endregion

        /// <summary>
        /// Escape in the help window closes it through Close.
        /// </summary>
        public void WindowKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        public void WindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the licence web page, or shows the cannot-open-URL message over the main window.
        /// </summary>
        public void GoToWebSiteMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink(GenericLinkIDs.EULAWeb)))
                MessageManager.ShowMessage(MessageManager.MessageTypes.CannotOpenURL, Application.Current.MainWindow);
        }

        /// <summary>
        /// Works like ShowEula, but the help window is the owner. If _window is null, the licence
        /// window is unowned.
        /// </summary>
        public void GoEULAMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_windowEula == null)
                _windowEula = NewEulaView(_window);
            else if (!_windowEula.IsVisible)
                _windowEula = NewEulaView(_window);

            var result = _windowEula.ShowDialog();
        }

        /// <summary>
        /// Only vertical movement shows the scroll bar. Each call restarts the 500 ms countdown, so
        /// scrolls at 0 ms and 300 ms keep the bar visible until about 800 ms.
        /// </summary>
        public void ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0)
            {
                WindowsScrollBarVisibility = ScrollBarVisibility.Visible;
                var result = _timerHideScroll.Change(500, Timeout.Infinite);

            }

        }

        /// <summary>
        /// Only the first newly selected item is checked. The help tab logs "0" and the licence tab
        /// logs "1". Other tab names and non-TabItem items send nothing.
        /// </summary>
        public void TabCtrlMain_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                var r = e.AddedItems[0] as TabItem;
                
                if (r != null)
                {
                    switch (r.Name)
                    {
                        case "TabItemHelp":
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.EulaView, CategoryAnalytics.Button, ActionAnalytics.HelpsTermsClick, "0");
                            break;
                        case "TabItemEula":
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.EulaView, CategoryAnalytics.Button, ActionAnalytics.HelpsTermsClick, "1");
                            break;
                            
                    }
                }
            }
        }

        #region Properties
        public ICommand CloseWindowCommand
        {
            get { return _closeWindowCommand; }
            set
            {
                _closeWindowCommand = value;
                RaisePropertyChanged("CloseWindowCommand");
            }
        }

        public ICommand OkBtnCommand
        {
            get { return _okBtnCommand; }
            set
            {
                _okBtnCommand = value;
                RaisePropertyChanged("OkBtnCommand");
            }
        }

        public bool IsMain { get; set; }

		public ICommand CallSupportCommand { get { return _callSupportCommand; } }
		public ICommand SendReportCommand { get { return _sendReportCommand; } }
		public ICommand DeActivateCommand { get { return _deActivateCommand; } }
		public ICommand CloseEulaCommand { get { return _closeEulaCommand; } }
		public ICommand PrintEulaCommand { get { return _printEulaCommand; } }

		public string EulaText
		{
			get { return _eulaText; }
			set { _eulaText = value; RaisePropertyChanged("EulaText"); }
		}

        public string LiberyList
        {
            get { return _liberyList; }
            set { _liberyList = value; RaisePropertyChanged("LiberyList"); }
        }

        private ScrollBarVisibility _WindowsScrollBarVisibility;

        /// <summary>
        /// Set visible by ScrollChanged and hidden by Show and by HideSCroll.
        /// </summary>
        public ScrollBarVisibility WindowsScrollBarVisibility
        {
            get { return _WindowsScrollBarVisibility; }
            set
            {
                _WindowsScrollBarVisibility = value;
                RaisePropertyChanged("WindowsScrollBarVisibility");
            }
        }

        #endregion
    }
}
