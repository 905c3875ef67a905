/*
 * Runs one cleaner entry end to end: a scan fills the TargetResultInfo tree on a background
 * thread, and a clean then removes the checked items on another background thread. Scanner and
 * cleaner events come in on those threads and are marshalled to the Dispatcher, which ends in
 * ScanEnded or CleanFinished. Those two methods reset the buttons, checkboxes, progress and
 * statistics. The inherited ScanningState, the State property, _cleaning and _cleanedSizeHelper
 * carry the shared state between these paths. The gray list is saved before each scan and clean
 * and reapplied after a scan, so items the user unchecked stay unchecked. TargetResultInfo must be
 * assigned first, because its change callback creates the button bindings and the statistics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Shapes;
using CleanMyPC.Common;
using Common;
using CleanMyPC.Common.UpdateCore;
using CleanMyPC.Controls;
using CleanMyPC.Controls.Buttons;
using CleanMyPC.Converters;
using CleanMyPC.Windows;
using SearchHelper;
using SearchHelper.Extensions;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Microsoft.Win32;

namespace CleanMyPC.MainControls
{
    /// <summary>
    /// Interaction logic for Cleaner.xaml
    /// </summary>
    public partial class Cleaner : CleanMyPCItemsControl
    {
        #region Statics

        /// <summary>
        /// Declared without an initializer and registered in the static constructor with
        /// NeverScanned as its default.
        /// </summary>
        public static readonly DependencyProperty StateProperty;

        #endregion

        #region Delegates and events

        /// <summary>
        /// Covers only the scan lifecycle; cleaning is tracked through the inherited ScanningState
        /// instead. TargetResultInfoSet binds ResultInfo.State to this value. ScanEnded picks
        /// ScanStoped or ScanFinished from its stopped flag.
        /// </summary>
        public enum CleanerState
        {
            NeverScanned,
            Scanning,
            ScanPaused,
            ScanStoped,
            ScanFinished
        }

        /// <summary>
        /// Raised on the Dispatcher after the work has really begun or ended: ScanningStarted from
        /// ScannerLoaded, ScanningEnded from ScanEnded, CleaningStarted from DoStartClean after the
        /// thread starts, and CleaningEnded from CleanFinished.
        /// </summary>
        public event ThreadStart ScanningStarted;
        public event ThreadStart ScanningEnded;
        public event ThreadStart CleaningStarted;
        public event ThreadStart CleaningEnded;

        /// <summary>
        /// Raised at the top of StartScan, StopScan, StartClean and StopClean, before any state
        /// check. Listeners therefore also see requests that are then rejected, such as StopScan
        /// when no scan is running or StartClean with nothing checked.
        /// </summary>
        public event ThreadStart StartScanButtonClicked;
        public event ThreadStart StopScanButtonClicked;
        public event ThreadStart StartCleanButtonClicked;
        public event ThreadStart StopCleanButtonClicked;

        #endregion

        #region Dependency properties

        /// <summary>
        /// Kept alongside the inherited ScanningState: StartScan, SetPaused and ScanEnded update
        /// both of them.
        /// </summary>
        public CleanerState State
        {
            get { return (CleanerState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Used as the due time of the one-shot timer and again each time CheckSizeClean re-arms
        /// it. Because Timeout.Infinite is passed as the period, the timer fires only when it is
        /// re-armed.
        /// </summary>
        private const int cduration = 500;

        /// <summary>
        /// True from DoStartClean until CleanFinished. The Clean button handler reads it to decide
        /// between starting and stopping.
        /// </summary>
        private bool _cleaning;
        /// <summary>
        /// Replaced on every DoStartClean; StopClean aborts whichever thread it holds at that
        /// moment.
        /// </summary>
        private Thread _cleaningThread;
        /// <summary>
        /// Self-controlled cleans create a fresh helper; otherwise the caller's helper is used. It
        /// receives every progress step and a final ReportFinished call.
        /// </summary>
        private CleanedSizeHelper _cleanedSizeHelper;
        /// <summary>
        /// Assigned on the scanning thread inside Scan. SetPaused checks it for null, because a
        /// pause can arrive before Scan has run.
        /// </summary>
        private SpecificScanner _scanner;
        private Thread _scanningThread;
        /// <summary>
        /// Set by EnableButtons(false). While it is set, ScanEnded and CleanFinished leave the
        /// checkboxes and the start button disabled.
        /// </summary>
        private bool _buttonsLocked;
        private Timer pTimerTrySendAnalytics;
        [DllImport("RestorePoints")]
        public static extern int GetNotebookOrPC();

        /// <summary>
        /// SelectedSize captured when cleaning starts. It is the denominator for progress steps,
        /// and the fallback source of the cleaned size: with 300 MB captured and 120 MB still
        /// selected at the end, CleanFinished reports 180 MB.
        /// </summary>
        private long _sizeToBeCleaned = 0L;
        /// <summary>
        /// Stays null until TopMostCheckBox_Loaded runs, which is why EnableCheckBoxes checks it
        /// before use.
        /// </summary>
        private CleanMyPCCheckBox _topmostCheckbox;
        /// <summary>
        /// Holds the last EnableCheckBoxes value, so a top checkbox that loads later starts in the
        /// matching enabled state.
        /// </summary>
        private bool _checkBoxEnabled = true;
        /// <summary>
        /// Makes BindBottomLabel run only on the first StartScan of this control.
        /// </summary>
        private bool _firstScan = true;
        /// <summary>
        /// Both are null until TargetResultInfo is set. The Increment methods check for null, and
        /// ActionsCount is read when sending tracks.
        /// </summary>
        private CleanerStatistic scanStatistic = null;
        private CleanerStatistic cleanStatistic = null;
         #endregion
        #region ctors

        /// <summary>
        /// Registers both dependency properties and adds MenuItemChanged to the inherited MenuItem
        /// property. Nothing is wired up until a TargetResultInfo value arrives through
        /// TargetResultInfoSet.
        /// </summary>
        static Cleaner()
        {
            TargetResultInfoProperty = DependencyProperty.Register("TargetResultInfo", typeof(ResultInfo), typeof(Cleaner), new PropertyMetadata(TargetResultInfoSet));
            StateProperty = DependencyProperty.Register("State", typeof(CleanerState), typeof(Cleaner), new UIPropertyMetadata(CleanerState.NeverScanned));

            MenuItemProperty.OverrideMetadata(typeof(Cleaner), new PropertyMetadata(MenuItemChanged));
        }

        public Cleaner()
        {
            this.InitializeComponent();


            // Start is green and enabled, Stop is red and enabled, and Clean starts disabled.
            // TargetResultInfoSet later binds Clean's IsEnabled, so its initial value only holds
            // until a ResultInfo is assigned.
            var bs = new MainWindowButtonsStateProvider()
                         {
                             StartButtonProvider =
                                 new ButtonStateProvider()
                                     {
                                         ButtonColor = ColoredButtonColors.Green,
                                         IsEnabled = true
                                     },
                             StopButtonProvider =
                                 new ButtonStateProvider()
                                     {
                                         ButtonColor = ColoredButtonColors.Red,
                                         IsEnabled = true
                                     },
                             CleanButtonProvider =
                                 new ButtonStateProvider()
                                     {
                                         ButtonColor = ColoredButtonColors.Blue,
                                         IsEnabled = false
                                     }
                         };
            // Retargets the stop provider's binding path. DoStartClean does the same to the clean
            // provider with "CancleClean" while a clean runs.
            bs.StopButtonProvider.ChangeBindingPath("StopScan");

            bs.StartButtonProvider.ButtonClicked += StartButtonProvider_ButtonClicked;
            bs.StopButtonProvider.ButtonClicked += StopButtonProvider_ButtonClicked;
            bs.CleanButtonProvider.ButtonClicked += CleanButtonProvider_ButtonClicked;
            ButtonsState = bs;

            // One-shot timer. It fires once after 500 ms, and CheckSizeClean re-arms it for the
            // next run.
            pTimerTrySendAnalytics = new Timer(CheckSizeClean, null, cduration, Timeout.Infinite);
        }

        #endregion

       
        #region Dependency properties

        public static readonly DependencyProperty TargetResultInfoProperty;

        public ResultInfo TargetResultInfo
        {
            get { return GetValue(TargetResultInfoProperty) as ResultInfo; }
            set { SetValue(TargetResultInfoProperty, value); }
        }

        #endregion
        #region SpecificScanner

        public SpecificScanner Scanner
        {
            get { return _scanner; }
        }

        #endregion SpecificScanner

        #region SelfControlled

        public bool SelfControlled { get; private set; }

        #endregion SelfControlled

        #region WasScanning

        public bool WasScanning { get; set; }

        #endregion WasScanning

        #region CleanStop

        public bool CleanStop { get; internal set; }

        #endregion CleanStop
        #region Methods
        private void CheckSizeClean(object state)
        {

            try
            {
            }
            catch (Exception e)
            {

            }
            finally
            {
                // Re-arming here in the finally block keeps the 500 ms cycle going whatever the
                // try block does.
                if (pTimerTrySendAnalytics != null)
                    pTimerTrySendAnalytics.Change(cduration, Timeout.Infinite);
            }
        }


        /// <summary>
        /// Runs on every change of TargetResultInfo. It connects the new ResultInfo to the menu
        /// checkbox, the button providers and the statistics, and it ignores a null new value. Each
        /// call replaces the previous bindings on the same providers, so only the latest ResultInfo
        /// drives them.
        /// </summary>
        private static void TargetResultInfoSet(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Cleaner cl = d as Cleaner;
            ResultInfo ri = e.NewValue as ResultInfo;
            if (cl != null && ri != null)
            {
                // ToggleButton.IsChecked binds two-way by default, so clicking the menu checkbox
                // writes back to ri.Delete as well as reflecting it.
                cl.MenuItem.CheckBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding { Source = ri, Path = new PropertyPath("Delete") });
                // The tree carries the cleaner's state, which the bindings below read.
                BindingOperations.SetBinding(ri, ResultInfo.StateProperty, new Binding { Source = cl, Path = new PropertyPath("State") });

                // Set binding for Clean button
                MultiBinding mb = new MultiBinding();
                // Clean enablement is recomputed whenever the ResultInfo state, its Delete flag,
                // its SelectedSize or the dashboard slider's MasterState changes. The converter
                // gets true as its parameter.
                mb.Converter = new ItemsCountAndScanningToBoolConverter();

                mb.ConverterParameter = true;
        
                mb.Bindings.Add(new Binding {Source = ri, Path = new PropertyPath("State")});
                mb.Bindings.Add(new Binding {Source = ri, Path = new PropertyPath("Delete")});
                mb.Bindings.Add(new Binding {Source = ri, Path = new PropertyPath("SelectedSize")});
                // Reads Dashboard.Current at bind time, so the dashboard must exist before
                // TargetResultInfo is assigned.
                mb.Bindings.Add(new Binding {Source = Dashboard.Current.Slider, Path = new PropertyPath("MasterState")});
            
                BindingOperations.SetBinding(cl.ButtonsState.CleanButtonProvider, ButtonStateProvider.IsEnabledProperty, mb);
                // Visibility follows the provider's own IsEnabled through the inverted converter,
                // so it updates every time the multibinding above changes enablement.
                BindingOperations.SetBinding(cl.ButtonsState.CleanButtonProvider, ButtonStateProvider.VisibilityProperty,
                                                               new Binding("IsEnabled")
                                                                   {
                                                                       Source = cl.ButtonsState.CleanButtonProvider, 
                                                                       Converter = new BoolToVisibilityInvertedConverter()
                                                                   });

                // Change button text

                var sf = new StringFormatEmulator();

                // The start button's text is formatted from the application Locale and the
                // selected size, so it refreshes when either of them changes.
                MultiBinding mbb = new MultiBinding { Converter = sf };
                mbb.Bindings.Add(new Binding("Locale") { Source = Application.Current });
                mbb.Bindings.Add(new Binding("SelectedSize") { Source = ri });

                
                BindingOperations.SetBinding(cl.ButtonsState.StartButtonProvider, ButtonStateProvider.LocaleTextProperty, mbb);

                // The clean button gets its own MultiBinding from the same formatter and sources.
                // CleanFinished builds this binding again after a clean.
                MultiBinding fmbb = new MultiBinding { Converter = sf };
                fmbb.Bindings.Add(new Binding("Locale") { Source = Application.Current });
                fmbb.Bindings.Add(new Binding("SelectedSize") { Source = ri });

                BindingOperations.SetBinding(cl.ButtonsState.CleanButtonProvider, ButtonStateProvider.LocaleTextProperty, fmbb);

                // Bind analytics statistic
                cl.scanStatistic = UserSettings.Current.ScanStatistics.FindOrCreateByName(ri.Name);
                // Counters are looked up by ResultInfo name, so entries with the same name share
                // one scan counter and one clean counter.
                cl.cleanStatistic = UserSettings.Current.CleanStatistics.FindOrCreateByName(ri.Name);
            }
        }

        /// <summary>
        /// Sets a static size-unit caption on each new menu item. BindBottomLabel replaces it with
        /// a live binding on the first scan.
        /// </summary>
        private static void MenuItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UtilMenuItem lmi = e.NewValue as UtilMenuItem;
            if (lmi != null)
            {
                lmi.BottomLabel.Content = String.Format("{0}", App.CurrentApp.Locale.Mb);
            }
        }

        /// <summary>
        /// Takes the state from this control's own ScanningState when it is self-controlled, and
        /// from the dashboard slider otherwise. Items[0] is the first entry the base method added,
        /// and it is disabled while scanning or cleaning. This code expects the base method to have
        /// added at least one item.
        /// </summary>
        public override void ContextMenuGeneration(ContextMenu ctxMenu)
        {
            base.ContextMenuGeneration(ctxMenu);
            CleanMyPCItemsControlState s = SelfControlled ? ScanningState : Dashboard.Current.Slider.MasterState;
            if ((s == CleanMyPCItemsControlState.Scanning) || (s == CleanMyPCItemsControlState.Cleaning))
            {
                if ((ctxMenu.Items[0] as MenuItem) != null) (ctxMenu.Items[0] as MenuItem).IsEnabled = false;
            }
            else
            {
                if ((ctxMenu.Items[0] as MenuItem) != null) (ctxMenu.Items[0] as MenuItem).IsEnabled = true;
            }


            MenuItem mi = new MenuItem();
            // Idle or completed states offer Scan. Stop Scan and Stop Clean are offered only when
            // this control is self-controlled; otherwise Header stays null and no item is added.
            switch (s)
            {
                case CleanMyPCItemsControlState.Normal:
                case CleanMyPCItemsControlState.CleaningComplete:
                case CleanMyPCItemsControlState.ScanningComplete:
                      mi.Header = App.CurrentApp.Locale.CleanerScanText;
                      mi.Click += (s2, e2) => StartScan();
                    break;
                case CleanMyPCItemsControlState.Scanning:
                    if (SelfControlled)
                    {
                        mi.Header = App.CurrentApp.Locale.StopScan;
                        mi.Click += (s2, e2) => StopScan(false);
                    }
                    break;
                case CleanMyPCItemsControlState.Cleaning:
                    if (SelfControlled)
                    {
                        mi.Header = App.CurrentApp.Locale.StopClean;
                        mi.Click += (s2, e2) => StopClean();
                    }
                    break;
            }

            // The separator is added only together with an action item, so the menu never ends
            // with a bare separator.
            if (mi.Header != null)
            {
                ctxMenu.Items.Add(new Separator());
                ctxMenu.Items.Add(mi);
            }

            // Clean is offered only after a completed scan, and its enabled state is copied from
            // the clean button at the moment the menu opens.
            if (s == CleanMyPCItemsControlState.ScanningComplete)
            {
                mi = new MenuItem();
                mi.Header = App.CurrentApp.Locale.Clean;
                mi.IsEnabled = ButtonsState.CleanButtonProvider.IsEnabled;
                mi.Click += (s2, e2) => StartClean();
                ctxMenu.Items.Add(mi);
            }
        }

        public override void DoubleClickAction()
        {
            base.DoubleClickAction();
        }

       

        /// <summary>
        /// The same button both starts and stops cleaning, depending on _cleaning. When the
        /// application is not activated, UnlockWindowsHelper decides whether a clean may start; if
        /// it may not, its before-clean prompt is shown and nothing starts.
        /// </summary>
        void CleanButtonProvider_ButtonClicked(object sender, RoutedEventArgs e)
        {
            if (!_cleaning)
            {
                // Check activation of App
                if(!ActivationApp.IsActivated)
                {
                    if (UnlockWindowsHelper.Current.CanClean())
                    {
                        StartClean();
                        
                    }
                    else
                    {
                        UnlockWindowsHelper.Current.ShowBeforeClean();

                    }
                }
                else
                {
                    StartClean();
                }
               
            }
            else
            {
                StopClean();
            }
        }

        void StopButtonProvider_ButtonClicked(object sender, RoutedEventArgs e)
        {
            StopScan(false);
        }

        void StartButtonProvider_ButtonClicked(object sender, RoutedEventArgs e)
        {
            StartScan();
        }

        /// <summary>
        /// selfControlled is true for a user-driven clean, which validates the selection and
        /// creates its own helper. An outside caller passes false and its own helper, which skips
        /// the checks and the program monitoring and goes straight to DoStartClean. When the scan
        /// is paused, the scanner is resumed and then stopped first, so the result tree is final
        /// before the clean begins.
        /// </summary>
        public void StartClean(bool selfControlled = true, CleanedSizeHelper helper = null)
        {
            Logger.Log("StartClean " + TargetResultInfo.Name);
            if (StartCleanButtonClicked != null) StartCleanButtonClicked();
            if (ScanningState == CleanMyPCItemsControlState.ScanningPaused)
            {
                SetPaused(false);
                StopScan(false);
            }

            SelfControlled = selfControlled;
            // Captured here so the zero-size check below has a value to test. DoStartClean
            // captures it again later.
            _sizeToBeCleaned = TargetResultInfo.SelectedSize;

            if (!selfControlled)
            {
                _cleanedSizeHelper = helper; 
            }
            else
            {
                _cleanedSizeHelper = new CleanedSizeHelper();
                // Delete is nullable. Only false, meaning nothing is checked, stops the clean
                // here; null, meaning partly checked, is allowed through.
                if (TargetResultInfo.Delete == false)
                {
                    App app = Application.Current as App;
                    bool isOk = MessageManager.ShowMessage(MessageTypes.PleaseSelectCheckbox, Application.Current.MainWindow, app.Locale.Clean);
                    Logger.Log("StartClean discarded: nothing was selected");
                    return;
                }
                if (_sizeToBeCleaned <= 0L)
                {
                    // The clean is abandoned only if the user declines the zero-size confirmation.
                    if (!MessageManager.ShowMessage(MessageTypes.ZeroCleanSize, Application.Current.MainWindow))
                    {
                        Logger.Log("StartClean discarded: cleaning zero size");
                        return;
                    }
                }
            }

            long returnedSize = 0;

            // Only self-controlled cleans ask the helper. The value it returns decides the next
            // step: zero stops here with no clean, and a positive value is later passed to
            // MyComputer.MarkToClean.
            if (selfControlled)
            {
                returnedSize = _cleanedSizeHelper.ReportWantClean(MainWindow.Current.MyComputer.SelectedSize, "Clean");
            }
            
            // A self-controlled clean with a zero result falls through both branches, so nothing
            // more happens. A clean that is not self-controlled always continues, with -1, which
            // DoStartClean ignores because SelfControlled is false.
            if (selfControlled && (returnedSize!= 0))
            {
                // Children of the optional "Expanders" node that are checked or partly checked and
                // have a matching ExeFile become holders for the program monitor below.
                ResultInfo expandersGroup = TargetResultInfo.Find("Expanders");
                if (expandersGroup!=null)
                {
                    List<ExtensionHolder> extensions = new List<ExtensionHolder>();
                    // Captures the executable name without its folder or extension.
                    // "C:\Tools\app1.exe" gives "app1". Names containing characters other than
                    // letters, digits and underscore do not match, and that entry is skipped.
                    Regex reg = new Regex(@"(?:.+\\|^)([\d\w]+)\.exe", RegexOptions.IgnoreCase);
                    foreach (ResultInfo resultInfo in expandersGroup.Child)
                    {
                        if (resultInfo.Delete == null || resultInfo.Delete==true)
                        {
                            var match = reg.Match(resultInfo.ExeFile);
                            if (match.Success)
                            {
                                String name = match.Groups[1].Value;
                                ExtensionHolder holder = new ExtensionHolder() { Icon = resultInfo.IconImage, Name = resultInfo.Name, ProcessName = name, AssosiatedInfo = resultInfo, AssosiatedCleanContoller = _cleanedSizeHelper};
                                extensions.Add(holder);
                            }
                        }
                    }

                    if (extensions.Count>0)
                    {
                        // When at least one holder exists, the clean does not start here. It
                        // starts when the monitor raises MonitoringEnded, which posts DoStartClean
                        // to the Dispatcher. If any holder is running, the modal ForceQuit dialog
                        // is given the monitor.
                        HolderProgramMonitor monitor = new HolderProgramMonitor(extensions);
                        monitor.MonitoringEnded += () => Dispatcher.BeginInvoke((ThreadStart)(() => this.DoStartClean(returnedSize)));
                        monitor.Start(1000);
                        if (monitor.RunningHolders.Count > 0)
                        {
                            ForceQuit forceQuit = new ForceQuit();
                            forceQuit.Owner = MainWindow.Current;
                            forceQuit.Monitor = monitor;
                            forceQuit.ShowDialog();
                        }
                    }
                    else
                    {
                        // There are no holders to watch, so cleaning starts at once.
                        DoStartClean(returnedSize);
                    }
                }
                else
                {
                    DoStartClean(returnedSize);
                }
            }
            else if(!selfControlled)
            {
                DoStartClean(-1);
            }
        }
        /// <summary>
        /// Switches the control into cleaning mode and starts the cleaning thread. It may run later
        /// than StartClean, after the monitor ends, so it captures _sizeToBeCleaned again. The gray
        /// list is saved before the thread starts. CleaningStarted is raised last, while the clean
        /// is already under way.
        /// </summary>
        void DoStartClean(long returnedSize)
        {
            ScanningState = CleanMyPCItemsControlState.Cleaning;
            if(SelfControlled && (returnedSize!= 0))
            {
                // Only a positive helper result marks size on MyComputer; negative values are
                // ignored.
                if (returnedSize > 0)
                {
                    MainWindow.Current.MyComputer.MarkToClean(returnedSize);
                }
            }


            _sizeToBeCleaned = TargetResultInfo.SelectedSize;
            _cleaning = true;

            EnableCheckBoxes(false);
            MenuItem.Progress.ProgressBarColor = ProgressBarColors.Blue;
            MenuItem.Progress.Value = 0;

            ButtonsState.CleanButtonProvider.ChangeBindingPath("CancleClean");
            ButtonsState.StartButtonProvider.IsEnabled = false;

            // Records the unchecked items and writes the lists to file, so ApplyGrayList can
            // restore them after the next scan.
            CreateGrayList(TargetResultInfo, true);

            _cleaningThread = new Thread(Clean) { Name = TargetResultInfo.Name };
            _cleaningThread.Start(TargetResultInfo);

            if (CleaningStarted != null)
            {
                CleaningStarted();
            }
        }

        /// <summary>
        /// Runs on the cleaning thread. Earlier finish handlers are cleared before subscribing, so
        /// one clean's finish is delivered once to this control. The progress and finish callbacks
        /// both arrive on this thread.
        /// </summary>
        private void Clean(object ri)
        {
            var resInf = ri as ResultInfo;


            if (resInf != null)
            {
                resInf.RemoveCleanFinishedHandlers();
                resInf.CleanProgressChanged += info_CleanProgressChanged;
                resInf.CleanFinished += info_CleanFinished;
                Logger.Log("Clean entered Thread name" + Thread.CurrentThread.Name);
                
                AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Cleaners, ActionAnalytics.CleanersRun, "", null, StartAppType.System);

                resInf.Clean(new PauseObject(), _cleanedSizeHelper);
            }
        }

        /// <summary>
        /// Called on the cleaning thread. Dispatcher.Invoke blocks that thread until CleanFinished
        /// has run on the UI thread. Only a self-controlled clean passes the helper's total;
        /// otherwise null makes CleanFinished compute the size from the snapshot.
        /// </summary>
        void info_CleanFinished(Thread thread)
        {
            Logger.Log("info_CleanFinished from thread = " + thread.Name);
            Object o = Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate
                                                                                     {
                                                long? cleanedSize = null;
                                                if (_cleanedSizeHelper != null &&  SelfControlled )
                                                    {
                                                    cleanedSize  = _cleanedSizeHelper.ReportFinished(true);
                                                }
                                                CleanFinished(false, cleanedSize );
            });
        }

        /// <summary>
        /// Aborts the cleaning thread and finishes with stopped set to true, so the progress bar
        /// keeps its partial value. Exceptions from Abort are swallowed, including the case where
        /// no clean thread was ever created.
        /// </summary>
        public void StopClean()
        {
            Logger.Log("StopClean " + TargetResultInfo.Name);
            if (StopCleanButtonClicked != null) StopCleanButtonClicked();
            try { _cleaningThread.Abort(); }
            catch { }

            long? cleanedSize =null;
            
            if (_cleanedSizeHelper!=null &&  SelfControlled)
            {
                cleanedSize = _cleanedSizeHelper.ReportFinished(false);
            }
            CleanFinished(true, cleanedSize);
        }

        /// <summary>
        /// Runs on the cleaning thread; obj is the number of bytes cleaned in this step. With 200
        /// MB captured, a 50 MB step adds 25 to the progress. A zero capture sets the bar straight
        /// to 100, because the division would give infinity. When the application is not activated,
        /// each step is counted against the unlock limit, and the clean stops once CanClean turns
        /// false.
        /// </summary>
        private void info_CleanProgressChanged(long obj)
        {
            Object o = Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate
                                                                                     {
                                                if (_sizeToBeCleaned == 0)
                                                {
                                                    MenuItem.Progress.Value = 100;
                                                }
                                                else
                                                {
                                                    MenuItem.Progress.Value += obj * 100d / _sizeToBeCleaned;
                                                }
                                                _cleanedSizeHelper.ReportCleanned(obj);

                                                if (!ActivationApp.IsActivated)
                                                {
                                                    UnlockWindowsHelper.Current.UpdateValue(obj);

                                                   if ( !UnlockWindowsHelper.Current.CanClean() )
                                                   {
                                                       // The handler is already on the Dispatcher thread,
                                                       // so Invoke with Send priority runs this delegate
                                                       // inline. The finally block sets the event before
                                                       // WaitOne, so the wait returns at once and never
                                                       // takes the full 5000 ms. CleanStop records that the
                                                       // limit, not the user, ended the clean.
                                                       Object oo = Dispatcher.Invoke(DispatcherPriority.Send, (ThreadStart)delegate()
                                                       {
                                                       try
                                                           {
                                                               CleanStop = true;
                                                               StopClean();
                                                           }
                                                           catch (Exception)
                                                           {
                                                           }
                                                           finally
                                                           {
                                                               _blockForTouch.Set();
                                                           }

                                                       });
                                                    _blockForTouch.WaitOne(5000, true);

                                                   }
                                                  
                                                }
                                            });
        }
        /// <summary>
        /// Static, so it is shared by every Cleaner instance. It starts unsignalled and resets
        /// itself after releasing one wait.
        /// </summary>
        static AutoResetEvent _blockForTouch = new AutoResetEvent(false);

        /// <summary>
        /// Does nothing beyond the log, the analytics event and the event raise when
        /// TargetResultInfo is null. CreateGrayList must run before ClearChildren, because it walks
        /// the current children to record the unchecked ones. The stop button is made visible but
        /// disabled; StopScan ignores self-controlled stop requests until ScannerLoaded enables it.
        /// </summary>
        public void StartScan(bool selfControlled = true)
        {
            Logger.Log("StartScan " + TargetResultInfo.Name);
            
            AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Cleaners, ActionAnalytics.CleanerRun, "", null, StartAppType.System);
            if (StartScanButtonClicked != null) StartScanButtonClicked();
            SelfControlled = selfControlled;
            if (TargetResultInfo != null)
            {

                ScanningState = CleanMyPCItemsControlState.Scanning;
                State = CleanerState.Scanning;
                WasScanning = true;

                CreateGrayList(TargetResultInfo, true);
                TargetResultInfo.ClearChildren();


                ButtonsState.StartButtonProvider.Visibility = Visibility.Collapsed;
                ButtonsState.StopButtonProvider.Visibility = Visibility.Visible;
                ButtonsState.StopButtonProvider.IsEnabled = false;

                EnableCheckBoxes(false);

                MenuItem.Progress.ProgressBarColor = ProgressBarColors.Green;
                MenuItem.Progress.Value = 0;

                if (_firstScan)
                {
                    BindBottomLabel();
                    _firstScan = false;
                }

                TargetResultInfo.ClearChildren();
                // The scanner is looked up by name on the new thread, so this method returns
                // before any scanning work starts.
                _scanningThread = new Thread(Scan);
                _scanningThread.Start(TargetResultInfo.Name);
            }
        }

        /// <summary>
        /// Runs on the scanning thread. It subscribes to the scanner's events, and when a
        /// "System_Junk" section starts, it adds restore points to the shared system junk tree.
        /// After StartScaning returns, ScannerLoaded runs on the UI thread. If no scanner exists
        /// for the name, ScannerLoaded never runs and the stop button stays disabled.
        /// </summary>
        private void Scan(object name)
        {
            _scanner = ScannerMasterClass.Instance.GetScanner((string)name);
            
            if (_scanner!=null)
            {
                _scanner.ProgressChanged += _scanner_ProgressChanged;
                _scanner.SearchEndEvent += _scanner_SearchEndEvent;
                _scanner.StartScanningSection += delegate(XmlSection section)
                                                    {
                                                        if (section != null)
                                                        {
                                                            if (section.MySpecificType == "System_Junk")
                                                            {
                                                                InitializeSystemJunk();
                                                            }
                                                        }
                                                    };
                _scanner.StartScaning();

                Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)ScannerLoaded);
            }
        }

        /// <summary>
        /// Enables Stop only once the scanner exists, and hands dashboard control away while this
        /// cleaner scans on its own.
        /// </summary>
        private void ScannerLoaded()
        {
            MenuItem.LabelFoundedVisibility = Visibility.Visible;
            if (SelfControlled)
            {
                ButtonsState.StopButtonProvider.IsEnabled = true;
                Dashboard.Current.HideMonitorTips(true, true, true);
                Dashboard.Current.Slider.SelfControl = false;
            }
            if (ScanningStarted != null)
            {
                ScanningStarted();
            }

        }

        /// <summary>
        /// Reads _scanner.CurrentProgress on the UI thread rather than using the argument.
        /// </summary>
        void _scanner_ProgressChanged(SpecificScanner obj)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(() => MenuItem.Progress.Value = _scanner.CurrentProgress));
        }

        /// <summary>
        /// Completion is marshalled to the UI thread, where ScanEnded runs with stopped set to
        /// false.
        /// </summary>
        void _scanner_SearchEndEvent()
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(() => ScanEnded()));
        }

        /// <summary>
        /// Only acts while scanning or paused. A self-controlled stop is refused until
        /// ScannerLoaded has enabled the stop button. StopScaning and Abort sit in separate try
        /// blocks, so a failure in the first does not skip the second. ScanEnded then runs
        /// synchronously with stopped set to true.
        /// </summary>
        public void StopScan(bool showMessage = true)
        {
            Logger.Log("StopScan " + TargetResultInfo.Name);

            if (StopScanButtonClicked != null) StopScanButtonClicked();

            if ((ScanningState != CleanMyPCItemsControlState.Scanning) &&
                (ScanningState != CleanMyPCItemsControlState.ScanningPaused))
            {
                return;
            }

            if (SelfControlled && (!ButtonsState.StopButtonProvider.IsEnabled))
            {
                return;
            }

            // Stops unconditionally when not self-controlled; otherwise it stops when no message
            // is requested or when AssertStopScan returns true.
            if (!SelfControlled || (!showMessage || AssertStopScan()))
            {
                try
                {
                    _scanner.StopScaning();
                }
                catch
                {
                }
                try
                {
                    _scanningThread.Abort();
                }
                catch
                {
                }
                ScanEnded(true);
            }
        }

        /// <summary>
        /// Stops whichever operation is active. A paused scan matches neither check, so it is left
        /// as it is.
        /// </summary>
        public void Stop()
        {
            if (ScanningState.Equals(CleanMyPCItemsControlState.Scanning))
            {
                StopScan(false);
            }
            if (ScanningState.Equals(CleanMyPCItemsControlState.Cleaning))
            {
                StopClean();
            }
        }

        /// <summary>
        /// Runs on the UI thread, both after a finished clean and after StopClean. It works out the
        /// cleaned size, sends it as a track and an analytics event, rebuilds the clean button text
        /// binding, unlocks the controls unless EnableButtons has locked them, and raises
        /// CleaningEnded.
        /// </summary>
        private void CleanFinished(bool stopped = false, long? sizeCleaned =null)
        {

            
            Logger.Log("CleanFinished" + TargetResultInfo.Name +" Stopped = "+stopped);
            ScanningState = CleanMyPCItemsControlState.CleaningComplete;
            _cleaning = false;

            if (!stopped)
            {
                MenuItem.Progress.Value = 100;
            }

            IncrementCleanCount();
            long usedSize = 0;
            if (sizeCleaned != null)
            {
                usedSize = sizeCleaned.Value;
                InternetHelper.SendTrack(InternetHelper.TrackType.clean, usedSize, TargetResultInfo.Name, cleanStatistic.ActionsCount);
            }
            else
            {
              
                // There is no helper total in this branch, so the size is the captured selection
                // minus what is still selected. For example, 500 MB captured with 200 MB left
                // gives 300 MB.
                usedSize = _sizeToBeCleaned - TargetResultInfo.SelectedSize;
                InternetHelper.SendTrack(InternetHelper.TrackType.clean, usedSize, TargetResultInfo.Name, cleanStatistic.ActionsCount);
                

            }


            // Analytics of cleaned size cause Google Analytics
            var sizeM = Convert.ToInt32(usedSize / (1024.0 * 1024.0));
            AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Cleaners, ActionAnalytics.CleanersSize, sizeM + " Mb", sizeM, StartAppType.System);

            StringFormatEmulator sf = new StringFormatEmulator();

            MultiBinding mbb = new MultiBinding { Converter = sf };
            mbb.Bindings.Add(new Binding("Locale") { Source = Application.Current });
            mbb.Bindings.Add(new Binding("SelectedSize") { Source = TargetResultInfo });

            BindingOperations.SetBinding(ButtonsState.CleanButtonProvider, ButtonStateProvider.LocaleTextProperty, mbb);

            // When nothing is left in the tree, the root is checked again.
            if (TargetResultInfo.Child.Count == 0)
            {
                TargetResultInfo.Delete = true;
            }


            if (!_buttonsLocked)
            {
                EnableCheckBoxes(true);
                ButtonsState.StartButtonProvider.IsEnabled = true;
            }

            if (CleaningEnded != null)
            {
                CleaningEnded();
            }

            if (!ActivationApp.IsActivated)
            {
                UnlockWindowsHelper.Current.ShowAfterClean();

            }
        }

        /// <summary>
        /// Runs on the UI thread, both after natural completion and after StopScan. It swaps the
        /// buttons back, reapplies the gray list to the freshly scanned tree, counts the scan and
        /// sends tracking. A stopped scan still sends its track but skips the found-size analytics
        /// event and the 100% progress.
        /// </summary>
        private void ScanEnded(bool stopped = false)
        {
            Logger.Log("ScanEnded " + TargetResultInfo.Name + " Stopped=" + stopped + " Locked" + _buttonsLocked );
            ScanningState = CleanMyPCItemsControlState.ScanningComplete;
            State = !stopped ? CleanerState.ScanFinished : CleanerState.ScanStoped;

            ButtonsState.StopButtonProvider.Visibility = Visibility.Collapsed;
            ButtonsState.StartButtonProvider.Visibility = Visibility.Visible;

            if (!_buttonsLocked)
            {
                EnableCheckBoxes(true);
            }

            ApplyGrayList(TargetResultInfo);

            IncrementScanCount();

             // Analytics of found size cause Google Analytics
            if (State == CleanerState.ScanFinished)
            {
                var sizeM = Convert.ToInt32(TargetResultInfo.Size / (1024.0 * 1024.0));
                // The registry total decides which of the two analytics actions reports the found
                // size.
                if (RegistryValueHelper.FullScanTotal() == 0)
                {
                    AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Cleaners, ActionAnalytics.CleanersFound, sizeM + " Mb", sizeM, StartAppType.System);
                }
                else
                {
                    AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Cleaners, ActionAnalytics.CleanersFoundAndCleaned, sizeM + " Mb", sizeM, StartAppType.System);
                }

            }

            InternetHelper.SendTrack(InternetHelper.TrackType.scan, TargetResultInfo.Size, TargetResultInfo.Name, scanStatistic.ActionsCount);

            if (!stopped)
            {
                MenuItem.Progress.Value = 100;
            }

            if (ScanningEnded != null)
            {
                ScanningEnded();
            }
            // Animation after scanning
            var result = PrivateUIElement as Grid;
            // When something was found, the result Grid's right margin bounces out to 15 by 200 ms
            // and back to 0 by 1000 ms, with a single bounce at the end.
            if (result != null)
            {
                if (TargetResultInfo.Size > 0)
                {
                    var storyboard = new Storyboard();

                    var thicknessAnimationUsingKeyFrames = new ThicknessAnimationUsingKeyFrames();
                    var firstEasingThicknessKeyFrame = new WpfEasing.EasingThicknessKeyFrame(new Thickness(0, 0, 0, 0),
                                                                                             KeyTime.FromTimeSpan(
                                                                                                 TimeSpan.FromMilliseconds
                                                                                                     (0)));
                    var secondEasingThicknessKeyFrame = new WpfEasing.EasingThicknessKeyFrame(new Thickness(0, 0, 15, 0),
                                                                                              KeyTime.FromTimeSpan(
                                                                                                  TimeSpan.FromMilliseconds
                                                                                                      (200)));
                    var thirdEasingThicknessKeyFrame = new WpfEasing.EasingThicknessKeyFrame(new Thickness(0, 0, 0, 0),
                                                                                             KeyTime.FromTimeSpan(
                                                                                                 TimeSpan.FromMilliseconds
                                                                                                     (1000)))
                                                           {
                                                               EasingFunction =
                                                                   new WpfEasing.BounceEase
                                                                       {EasingMode = WpfEasing.EasingMode.EaseOut, Bounces = 1, Bounciness = 2}
                                                           };
                    thicknessAnimationUsingKeyFrames.KeyFrames.Add(firstEasingThicknessKeyFrame);
                    thicknessAnimationUsingKeyFrames.KeyFrames.Add(secondEasingThicknessKeyFrame);
                    thicknessAnimationUsingKeyFrames.KeyFrames.Add(thirdEasingThicknessKeyFrame);

                    Storyboard.SetTargetProperty(thicknessAnimationUsingKeyFrames, new PropertyPath("Grid.Margin"));
                    storyboard.Children.Add(thicknessAnimationUsingKeyFrames);
                    result.BeginStoryboard(storyboard);
                }
            }
        }

        /// <summary>
        /// Besides enabling the controls, this swaps the first column's cell template between two
        /// resource keys. The value is kept in _checkBoxEnabled for the top checkbox if it loads
        /// later.
        /// </summary>
        public void EnableCheckBoxes(bool enable)
        {
            MenuItem.CheckBox.IsEnabled = enable;
            CleanersContentView.Columns[0].CellTemplate =
                Resources[enable ? "myTemplateDasStyleOutTemplateFullScan" : "myTemplateDasStyleOutTemplate"] as
                DataTemplate;

            if (_topmostCheckbox != null)
            {
                _topmostCheckbox.IsEnabled = enable;
            }
            
            CleanersContentView.CanCheckUncheck = enable;
            CleanersContentView.CanDeleteFromList = enable;
            _checkBoxEnabled = enable;
        }

        /// <summary>
        /// Locks the start and stop buttons together. _buttonsLocked then keeps ScanEnded and
        /// CleanFinished from re-enabling them and the checkboxes.
        /// </summary>
        public void EnableButtons(bool enable)
        {
            ButtonsState.StartButtonProvider.IsEnabled = ButtonsState.StopButtonProvider.IsEnabled = enable;
            _buttonsLocked = !enable;
        }

        #endregion Methods

        #region Gray list

        /// <summary>
        /// Walks the tree recursively. A child with Delete false is added to the gray list as a
        /// whole, and its descendants are not visited. A checked or partly checked child is removed
        /// from the list and searched for unchecked descendants. Only the top-level call, with
        /// saveToFile true, writes the lists to file, so each operation writes once.
        /// </summary>
        void CreateGrayList(ResultInfo info, bool saveToFile)
        {
            if (saveToFile) Logger.Log("CreateGrayList " +TargetResultInfo.Name+ " Locked");

            foreach (ResultInfo child in info.Child)
            {
                if (child.Delete == false)
                {
                    UserLists.Current.GrayList.AddFromResultInfo(child);
                }
                else
                {
                    UserLists.Current.GrayList.Remove(child);
                    CreateGrayList(child, false);
                }
            }
            if (saveToFile)XmlParser<UserLists>.SaveObject(UserLists.Current, UserLists.PathToSave);
        }

        /// <summary>
        /// The reverse of CreateGrayList: any child found in the gray list is unchecked without
        /// descending into it, and the others are searched recursively. Exceptions are swallowed,
        /// so a failure part way leaves the earlier children already updated.
        /// </summary>
        void ApplyGrayList(ResultInfo info, bool internalCall =false)
        {
            if (!internalCall)  Logger.Log("ApplyGrayList "+TargetResultInfo.Name +" Locked");

            try
            {
                foreach (ResultInfo child in info.Child)
                {
                    if (UserLists.Current.GrayList.Contains(child))
                    {
                        child.Delete = false;
                    }
                    else
                    {
                        ApplyGrayList(child, true);
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Only acts while a scanner exists and the scan is running or paused. While paused, the
        /// start button is shown but disabled, so the scan can only be resumed or stopped
        /// elsewhere.
        /// </summary>
        public void SetPaused(bool paused)
        {
            Logger.Log("SetPaused " + paused +" "+ TargetResultInfo.Name);

            if (_scanner != null && (ScanningState == CleanMyPCItemsControlState.Scanning || ScanningState == CleanMyPCItemsControlState.ScanningPaused))
            {
                ScanningState = paused ? CleanMyPCItemsControlState.ScanningPaused : CleanMyPCItemsControlState.Scanning;
                State = paused ? CleanerState.ScanPaused : CleanerState.Scanning;
                _scanner.Pause = paused;
                WasScanning = !paused;
                if (paused)
                {
                    ButtonsState.StopButtonProvider.Visibility = Visibility.Collapsed;
                    ButtonsState.StartButtonProvider.Visibility = Visibility.Visible;
                    ButtonsState.StartButtonProvider.IsEnabled = false;
                }
                else
                {
                    ButtonsState.StartButtonProvider.Visibility = Visibility.Collapsed;
                    ButtonsState.StopButtonProvider.Visibility = Visibility.Visible;
                }
            }
        }

        private bool AssertStopScan()
        {
            var b = true;

            if (!b)
            {
                SetPaused(false);
            }

            return b;
        }

        /// <summary>
        /// Set by the item right-click handler, so the remove and blacklist handlers act on the
        /// tree where the menu was opened.
        /// </summary>
        private CleanMyPCTreeListView _contextMenuTree;

        /// <summary>
        /// The argument true only removes the items from the list; false also adds them to the
        /// black list.
        /// </summary>
        private void miRemoveFromList_Click(object sender, RoutedEventArgs e)
        {
            _contextMenuTree.DoDeleteOrBlackList(true);
        }

        private void miAddToBlackList_Click(object sender, RoutedEventArgs e)
        {
            _contextMenuTree.DoDeleteOrBlackList(false);
        }

        /// <summary>
        /// Binds the top checkbox two-way to the root Delete flag and applies the last
        /// EnableCheckBoxes state, since this can load after EnableCheckBoxes(false) has already
        /// run.
        /// </summary>
        private void TopMostCheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            var mainWin = MainWindow.Current;
            _topmostCheckbox = sender as CleanMyPCCheckBox;

            if (mainWin != null && _topmostCheckbox != null)
            {
                _topmostCheckbox.SetBinding(ToggleButton.IsCheckedProperty, new Binding("Delete")
                                                                                {
                                                                                    Source = TargetResultInfo,
                                                                                    Mode = BindingMode.TwoWay
                                                                                });

                _topmostCheckbox.IsEnabled = _checkBoxEnabled;
                _topmostCheckbox.TargetResultInfo = this.TargetResultInfo;
            }
        }

        /// <summary>
        /// Called from the scanning thread through StartScanningSection. It adds one node per
        /// restore point under "System_Restore" in the shared "SystemJunkInfo" tree, then rebuilds
        /// "System_TBD".
        /// </summary>
        void InitializeSystemJunk()
        {
            ResultInfo sysJunkResInfo = (ResultInfo)Application.Current.Properties["SystemJunkInfo"];

            var restorePoints = RestorePointsHelper.FindRestorePoints();
            if (restorePoints != null && restorePoints.Count > 0)
            {
                for (var i = 0; i < restorePoints.Count; i++)
                {
                    SystemRestorePointInfoWithSize item = restorePoints[i];
                    
                    // Starts from the long-date text and is replaced below by the full date and
                    // time, to whole seconds. The long-date text is kept only if that rebuild
                    // throws.
                    string path = "Restore\\" + item.sysRestPoint.CreationTime.ToString("D");
                    DateTime dt1 = DateTime.MinValue;
                    try
                    {
                        dt1 = new System.DateTime(item.sysRestPoint.CreationTime.Year, item.sysRestPoint.CreationTime.Month, item.sysRestPoint.CreationTime.Day, item.sysRestPoint.CreationTime.Hour, item.sysRestPoint.CreationTime.Minute, item.sysRestPoint.CreationTime.Second);
                        path = "Restore\\" + dt1.ToString();
                    }
                    catch
                    {
                    }
                    ResultInfo targetRootNode = sysJunkResInfo.FindOrCreate("System_Restore");
                    ResultInfo ri = new ResultInfo(item.sysRestPoint.Description, 1, item.SizeRestorePoint, true);
                    ri.PathToFolder = path;
                    ri.IconFile = "/CleanMyPC;Component/Images/PCIcons/Folder.png";
                    // item is declared inside the loop, so each Remove callback captures its own
                    // restore point. The callback deletes the point through the helper, then its
                    // folder recursively, and ignores folder errors.
                    ri.Remove = (s) =>
                                    {
                                        RestorePointsHelper.DeleteRestorePoint(item.SequenceNumber);
                                        try
                                        {
                                            Directory.Delete(item.FileName, true);
                                        }
                                        catch
                                        {
                                        }
                                    };
                    targetRootNode.Add(ri);
                }
            }

            var tmpNode = sysJunkResInfo.FindOrCreate("System_TBD");
            if (tmpNode != null)
                (tmpNode).RebuildTree();
        }
        
        /// <summary>
        /// On failure, the menu item is flagged with the error and its selection is cleared and set
        /// again. Assigning the same item directly would not raise a selection change.
        /// </summary>
        private void Element_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                CleanersContentView.ItemsSource = TargetResultInfo.VisualChild;
                if (MenuItem != null && MenuItem.CheckBox != null)
                {
                    MenuItem.CheckBox.TargetResultInfo = TargetResultInfo;
                }
            }
            catch (Exception ex)
            {
                MenuItem.HasError = true;
                MenuItem.AssociatedControlException = ex;
                MainWindow.Current.LeftList.SelectedItem = null;
                MainWindow.Current.LeftList.SelectedItem = MenuItem;
            }
        }

        /// <summary>
        /// Replaces the static caption from MenuItemChanged with a live text built from the root's
        /// State and Size.
        /// </summary>
        public void BindBottomLabel()
        {
            MultiBinding mb = new MultiBinding() { Converter = new LeftMenuSizeToStringConverter() };

            mb.Bindings.Add(new Binding()
            {
                Source = TargetResultInfo,
                Path = new PropertyPath("State")
            });

            mb.Bindings.Add(new Binding()
            {
                Source = TargetResultInfo,
                Path = new PropertyPath("Size")
            });

            MenuItem.BottomLabel.SetBinding(ContentControl.ContentProperty, mb);
        }

        /// <summary>
        /// Selected containers are sorted so parents come first and are then processed from the
        /// end, so deeper items are removed before their parents. Confirmation is asked only when
        /// blacklisting and at least one item is not permanent. Permanent items and the root, which
        /// has no Parent, are skipped. The lists are saved once at the end.
        /// </summary>
        internal void CleanersContentView_DeleteItemsInvoked(object sender, CleanMyPCTreeListView.DeleteEventArgs e)
        {
            var treeView = sender as CleanMyPCTreeListView;

            var sellItemContainers = treeView.GetListViewItemContaiers(true);
            sellItemContainers.Sort((itemFromTree1, itemFromTree2) => itemFromTree1.Level - itemFromTree2.Level);

            var notPermanentCount = 0;
            sellItemContainers.ForEach(lvift => { if (!lvift.DataItem.IsPermanent) notPermanentCount++; });

            bool addToBlackList = !e.JustDelete;

            if (notPermanentCount > 0)
            {
                if (addToBlackList)
                {
                    var deleteOrAddToBlackList = MessageManager.ShowMessage(MessageTypes.AddToBlackList, Application.Current.MainWindow, notPermanentCount.ToString());
                    if (!deleteOrAddToBlackList)
                    {
                        return;
                    }
                }
            }


            for (var is1 = sellItemContainers.Count - 1; is1 >= 0; is1--)
            {
                var resultInfoFromTree1 = sellItemContainers[is1].DataItem;

                if (resultInfoFromTree1.Parent != null)
                {
                    if (!resultInfoFromTree1.IsPermanent)
                    { // Not remove permanent item
                        if (addToBlackList)
                        {
                            UserLists.Current.BlackList.AddFromResultInfo(resultInfoFromTree1);
                        }

                        var list = treeView.GetListViewItemContaiers(false);
                        // Moves the selection to the row above the first selected one: a first
                        // selection at index 5 selects 4, and index 0 gives -1, which is clamped
                        // to 0.
                        int tmpindex = list.IndexOf(sellItemContainers[0]) - 1;
                        if (tmpindex < 0)
                        {
                            tmpindex = 0;
                        }
                        if (list.Count > tmpindex)
                            list[tmpindex].IsSelected = true;

                        sellItemContainers[is1].IsSelected = false;
                        resultInfoFromTree1.Parent.Child.Remove(resultInfoFromTree1);
                        RemoveEmptyItems((TargetResultInfo));
                    }
                }
            }
            XmlParser<UserLists>.SaveObject(UserLists.Current, UserLists.PathToSave);

        }

        /// <summary>
        /// Removes childless nodes that are permanent or whose PathToFolder equals their Name, and
        /// recurses into the others. It iterates VisualChild but removes from Child, and i-- keeps
        /// the index on the next element when the removal also shrinks VisualChild.
        /// </summary>
        private void RemoveEmptyItems(ResultInfo info)
        {
            for (var i = 0; i < info.VisualChild.Count; i++)
            {
                ResultInfo child = info.VisualChild[i];
                if ((child.IsPermanent || child.PathToFolder == child.Name) && child.VisualChild.Count == 0)
                {
                    // Remove recursive if the folder is empty
                    info.Child.Remove(child);
                    i--;
                }
                else
                {
                    RemoveEmptyItems(child);
                }
            }
        }

        /// <summary>
        /// Reuses the XAML "tnvconverter" with parameter true to classify the first selected row. A
        /// folder opens in Explorer; a file opens its folder with the file selected. Paths are
        /// quoted so spaces survive.
        /// </summary>
        internal void CleanersContentView_EnterItemInvoked(CleanMyPCTreeListView treeView)
        {
            CleanMyPCTreeListViewItem lblockToChange = treeView.SelectedItems[0];
            object o = ((TreeViewNameContentVisibilityConverterWithPath) cleanerGrid.Resources["tnvconverter"]).Convert(new object[]
                                                       {
                                                                              lblockToChange.IsSelected,
                                                                              lblockToChange.IsMultiSelected,
                                                                              lblockToChange.ChildDataItemsCount,
                                                                              lblockToChange.PathToFolder
                                                                          }, null, true, null);
            TreeViewNameContentVisibilityConverterWithPath.WhatToOpen? wtdo = o as TreeViewNameContentVisibilityConverterWithPath.WhatToOpen?;
          
            if (wtdo != null)
            {
                if (wtdo.Value == TreeViewNameContentVisibilityConverterWithPath.WhatToOpen.Folder)
                {
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + lblockToChange.PathToFolder + "\"");
                }
                else if (wtdo.Value == TreeViewNameContentVisibilityConverterWithPath.WhatToOpen.File)
                {
                    System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + lblockToChange.PathToFolder + "\"");
                }
            }
        }

        /// <summary>
        /// The menu is attached to the clicked item only if it has at least one entry. Check and
        /// Uncheck need CanCheckUncheck and no disabled selection; Remove and Blacklist need
        /// CanDeleteFromList and at least one non-permanent item. The separator appears only when
        /// both groups are present.
        /// </summary>
        internal void CleanersContentView_MouseRightUpItemInvoked(object sender, CleanMyPCTreeListView.ItemMouseUpEventArgs e)
        {
            var treeView = sender as CleanMyPCTreeListView;
            // The menu's remove items act on the tree it opens on (the My Computer screen's).
            _contextMenuTree = treeView;

            if (treeView.SelectedItems.Count > 0)
            {
                var contextMenu = new ContextMenu();
                MenuItem mi = null;

                bool not_removable_is_selected = treeView.IsAnySelectedItemDisabled();

                bool has_removable_item = false;
                foreach (var lvift in treeView.GetListViewItemContaiers(true))
                {
                    if (!lvift.DataItem.IsPermanent)
                    {
                        has_removable_item = true;
                        break;
                    }
                }

                if (treeView.CanCheckUncheck && !not_removable_is_selected)
                {
                    mi = new MenuItem();
                    if (treeView.SelectedItems.Count == 1)
                    {
                        CleanMyPCTreeListViewItem item = treeView.SelectedItems[0];
                        // For a single item the entry toggles its state: checked becomes
                        // unchecked, while unchecked and partly checked both become checked.
                        mi.Header = (item.DataItem.Delete == true) ? App.CurrentApp.Locale.Uncheck : App.CurrentApp.Locale.Check;
                        mi.IsEnabled = MenuItem.CheckBox.IsEnabled;
                        mi.Click += (s2, e2) =>
                                                        {
                                                            ResultInfo ri = item.DataItem;
                                                            ri.Delete = (ri.Delete == true) ? false : true;
                                                        };
                        contextMenu.Items.Add(mi);
                    }
                    else
                    {
                        mi = new MenuItem { Header = App.CurrentApp.Locale.Check, IsEnabled = MenuItem.CheckBox.IsEnabled };
                        mi.Click += (s2, e2) =>
                                        {
                                            var sellItemContainers = treeView.GetListViewItemContaiers(true);
                                            // Parents are set before their descendants, so each
                                            // descendant's own assignment comes last.
                                            sellItemContainers.Sort((itemFromTree1, itemFromTree2) => itemFromTree1.Level - itemFromTree2.Level);
                                            foreach (var lvift in sellItemContainers)
                                            {
                                                lvift.DataItem.Delete = true;
                                            }
                                        };
                        contextMenu.Items.Add(mi);
                        mi = new MenuItem { Header = App.CurrentApp.Locale.Uncheck, IsEnabled = MenuItem.CheckBox.IsEnabled };
                        mi.Click += (s2, e2) =>
                                        {
                                            var sellItemContainers = treeView.GetListViewItemContaiers(true);
                                            sellItemContainers.Sort((itemFromTree1, itemFromTree2) => itemFromTree1.Level - itemFromTree2.Level);
                                            foreach (var lvift in sellItemContainers)
                                            {
                                                lvift.DataItem.Delete = false;
                                            }
                                        };
                        contextMenu.Items.Add(mi);
                    }
                }
                if (treeView.CanCheckUncheck && treeView.CanDeleteFromList && !not_removable_is_selected && has_removable_item)
                {
                    contextMenu.Items.Add(new Separator());
                }

                if (treeView.CanDeleteFromList && has_removable_item)
                {
                    mi = new MenuItem();
                    mi.Header = App.CurrentApp.Locale.RemoveFromList;
                    mi.Click += miRemoveFromList_Click;
                    contextMenu.Items.Add(mi);

                    mi = new MenuItem();
                    mi.Header = App.CurrentApp.Locale.AddToBlackList;
                    mi.Click += miAddToBlackList_Click;
                    contextMenu.Items.Add(mi);
                }

                if (contextMenu.Items.Count > 0)
                {
                    e.Item.ContextMenu = contextMenu;
                    e.Item.ContextMenu.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Passes focus to the tree and then makes this control non-focusable, so later focus goes
        /// to the tree rather than back to the control.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            var focus1 = CleanersContentView.Focus();
            var focus2 = Keyboard.Focus(CleanersContentView);
            this.Focusable = false;
        }
        /// <summary>
        /// Check All and Uncheck All set the root Delete flag, and they are enabled only while the
        /// menu item's checkbox is enabled.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            var contextMenu = new ContextMenu();

            MenuItem mi;
            mi = new MenuItem();
            mi.Header = App.CurrentApp.Locale.CheckAll;
            mi.IsEnabled = MenuItem.CheckBox.IsEnabled;
            mi.Click += (s2, e2) => TargetResultInfo.Delete = true;
            contextMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Header = App.CurrentApp.Locale.UncheckAll;
            mi.IsEnabled = MenuItem.CheckBox.IsEnabled;
            mi.Click += (s2, e2) => TargetResultInfo.Delete = false;
            contextMenu.Items.Add(mi);

            CleanersContentView.ContextMenu = contextMenu;
            contextMenu.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Enter follows whichever button is visible. While paused the start button is visible, so
        /// Enter calls StartScan rather than resuming the scan.
        /// </summary>
        public override void OnMenuItemPreviewKeyDown(KeyEventArgs e)
        {
            base.OnMenuItemPreviewKeyDown(e);

            switch (e.Key)
            {
                case Key.Enter:
                    if (ButtonsState.StartButtonProvider.Visibility == Visibility.Visible)
                        StartScan();
                    else
                        StopScan(false);
                    break;
            }
        }

        /// <summary>
        /// Acts only on the first selected item; a path that is neither an existing folder nor an
        /// existing file does nothing.
        /// </summary>
        private void GoToFolderButton_Click(object sender, RoutedEventArgs e)
        {
            var ri = CleanersContentView.SelectedItems[0];
            if (ri != null)

            {


                if (Directory.Exists(ri.PathToFolder))
                {
                    System.Diagnostics.Process.Start("explorer.exe", "\"" + ri.PathToFolder + "\"");
                }
                else if (File.Exists(ri.PathToFolder))
                {
                    System.Diagnostics.Process.Start("explorer.exe", string.Format(@"/select, ""{0}""", ri.PathToFolder));
                }
            }
        }

        private void TBlManageIgnoreList_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            BlackListWindow window = new BlackListWindow();
            window.Owner = MainWindow.Current;
            var a = window.ShowDialog();
        }

        /// <summary>
        /// Unbinds the My Computer progress bar from the taskbar when this control unloads.
        /// </summary>
        void Element_Unloaded(object sender, RoutedEventArgs e)
        {
            MainWindow.Current.myComputerMenu.Progress.IsBoundToTaskbar = false;
        }

        /// <summary>
        /// The null checks cover scans and cleans that finish before TargetResultInfo has loaded
        /// the statistics.
        /// </summary>
        void IncrementScanCount()
        {
            if (scanStatistic != null)
            {
                scanStatistic.ActionsCount++;
            }
        }

        void IncrementCleanCount()
        {
            if (cleanStatistic != null)
            {
                cleanStatistic.ActionsCount++;
            }
        }
    }

}
