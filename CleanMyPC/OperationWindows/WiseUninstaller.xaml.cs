/*
 * Runs a WPF dialog that uninstalls one program and then finds and removes what it left behind.
 * The constructor subscribes to Scanner events raised on worker threads and passes each one to the
 * dispatcher. SetState moves the window from PreUninstall to Uninstalling when Uninstall is
 * clicked, to CleaningTrash when Continue queues the trash scan, and to Finish, either when the
 * scan finds nothing or after Clean completes. The shared counters _totalSize and _totalCount grow
 * as trash entries arrive and as rows are toggled, and they feed the cleaned-size report and the
 * removed-count label. _programaticalCheckedChange stops the row and header checkbox handlers from
 * reacting to each other's writes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Common;
using CleanMyPC.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using SearchHelper.Uninstaller;
using CheckBox = System.Windows.Controls.CheckBox;
using Color = System.Drawing.Color;

namespace CleanMyPC.OperationWindows
{
    public partial class WiseUninstaller: CleanMyPcWindowBase
    {
        /// <summary>
        /// Sum of the Size of every ProgramInfo added to Trashes. It is reported to
        /// CleanedSizeHelper and sent to analytics in megabytes, and unchecking a row never lowers
        /// it.
        /// </summary>
        private long _totalSize = 0;
        /// <summary>
        /// Increased by each batch added to Trashes and moved by one whenever a row checkbox
        /// toggles. CleanComplete shows it as the number of removed entries.
        /// </summary>
        private int _totalCount = 0;
        /// <summary>
        /// Set while one checkbox handler writes other checkboxes, so the Checked events this
        /// raises skip their syncing logic instead of recursing.
        /// </summary>
        private bool _programaticalCheckedChange = false;
        /// <summary>
        /// Handed back by RemoveProgram's second callback; Element_Closing disposes its
        /// ProcessesForWaiting.
        /// </summary>
        private ScannerUninstallRegistry.ProcessForWaiting UninstallingProcess;
        /// <summary>
        /// Processes the uninstall is currently waiting on. It is changed only on the dispatcher
        /// thread, through BeginInvoke, and ShowWaitingText renders it.
        /// </summary>
        private List<Process> UninstallInfoWaitingProcesses = new List<Process>();
        /// <summary>
        /// Step indicator images: entering CleaningTrash turns the first step circle gray and shows
        /// the plain circle on the second.
        /// </summary>
        private BitmapImage _grayCircle = 
            new BitmapImage(new Uri("/CleanMyPC;component/Templates/Common/Uninstaller/GrayCircle.bmp", UriKind.Relative));
        private BitmapImage _circle = 
            new BitmapImage(new Uri("/CleanMyPC;component/Templates/Common/Uninstaller/Circle.bmp", UriKind.Relative));

        public WiseUninstaller()
            : this(null)
        {
        }

        /// <summary>
        /// Steps in their order of use; IsInProgress treats Uninstalling and CleaningTrash as busy.
        /// </summary>
        public enum WiseUninstallerState
        {
            PreUninstall,
            Uninstalling,
            CleaningTrash,
            Finish
        }

        /// <summary>
        /// Scanner events arrive on worker threads, so most handlers hop to the dispatcher. Invoke
        /// blocks the raising thread until the UI step finishes, while the process-wait events use
        /// BeginInvoke and are only queued. TrashesFound runs on the raising thread because it
        /// touches only the counters.
        /// </summary>
        public WiseUninstaller(ProgramInfo programInfo)
        {
            UninstalledProgram = programInfo;
            UninstallScanner = new Scanner();
            InitializeComponent();
            UninstallScanner.SearshTrashesComplete += (s, e) => Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(SearchTrashesComplete));
            UninstallScanner.TrashesRemoved += () => Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(CleanComplete));
            UninstallScanner.UninstallInfo.Trashes.CollectionChanged += (s, ea) => TrashesFound(ea);
            UninstallScanner.UninstallInfo.StartedWaitingForProcess += p => Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<Process>(UninstallInfo_StartedWaitingForProcess), p);
            UninstallScanner.UninstallInfo.EndedWaitingForProcess += p => Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<Process>(UninstallInfo_EndedWaitingForProcess), p);
            UninstallScanner.UninstallInfo.UninstallAborted += () => Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(UninstallInfo_UninstallAborted));

            TrashView.ItemHeight = 24;
            // SetState touches named controls, so it must come after InitializeComponent.
            SetState(WiseUninstallerState.PreUninstall);

            // A program already marked Deleted skips the uninstall step: the window goes straight
            // to Uninstalling, and UninstallEnded enables Continue so the user can move on to the
            // trash scan.
            if (UninstalledProgram.Deleted)
            {
                SetState(WiseUninstallerState.Uninstalling);
                UninstallEnded();
            }
            SetIcon();
        }

        private void UninstallInfo_UninstallAborted()
        {
            UninstallButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Removes the process by reference, and the label is redrawn even when the process was not
        /// in the list. Exceptions are swallowed so a queued UI callback cannot throw into the
        /// dispatcher.
        /// </summary>
        private void UninstallInfo_EndedWaitingForProcess(Process process)
        {
            try
            {
                var removed = UninstallInfoWaitingProcesses.Remove(process);
                ShowWaitingText();
            }
            catch
            {
            }
        }

        private void UninstallInfo_StartedWaitingForProcess(Process process)
        {
            try
            {
                UninstallInfoWaitingProcesses.Add(process);
                ShowWaitingText();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Joins the localized prefix and the name of each waiting process into one label. A
        /// process whose name can't be read is skipped by the inner catch, and an empty list clears
        /// the label.
        /// </summary>
        private void ShowWaitingText()
        {
            try
            {
                string content = "";
                foreach (Process process in UninstallInfoWaitingProcesses)
                {
                    try
                    {
                        content += string.Format("{0}{1}", App.CurrentApp.Locale.WUWaitingForProcess, process.ProcessName);
                    }
                    catch
                    {
                    }
                }
                lblWaitingFor.Content = content.TrimEnd('\n').TrimEnd('\r');
            }
            catch
            {
            }
        }

        /// <summary>
        /// On systems older than Vista the window keeps its default icon, and a failure to load the
        /// icon resource is ignored.
        /// </summary>
        private void SetIcon()
        {
            if (SystemProfiler.OsVersion < OsVersion.WinVista)
            {
                return;
            }
            try
            {
                var locationUri = new Uri(@"/CleanMyPC;component/Templates/Common/Uninstaller/Uninstaller.ico", UriKind.RelativeOrAbsolute);
                Icon = BitmapFrame.Create(locationUri);
            }
            catch
            {
            }
        }

        public ProgramInfo UninstalledProgram { get; private set; }

        public Scanner UninstallScanner { get; private set; }

        /// <summary>
        /// Looks up the program for the uninstall link through the registry scanner. When nothing
        /// matches it shows UnableToUninstall over the main window and returns null, and any
        /// exception also yields null, so callers must check the result.
        /// </summary>
        public static WiseUninstaller CreateUninstaller(string uninstallLink)
        {
            try
            {
                ProgramInfo programInfo = ScannerUninstallRegistry.GetUninstallObject(uninstallLink);
                if (programInfo == null)
                {
                    MessageManager.ShowMessage(MessageTypes.UnableToUninstall, Application.Current.MainWindow);
                    return null;
                }
                return CreateUninstaller(programInfo);
            }
            catch
            {
                return null;
            }
        }

        public static WiseUninstaller CreateUninstaller(ProgramInfo programInfo)
        {
            WiseUninstaller ret = new WiseUninstaller(programInfo);
            return ret;
        }

        public WiseUninstallerState State { get; private set; }
        
        /// <summary>
        /// Each state changes only the controls it names, and the rest keep what earlier states
        /// set. For example, UninstallLabel stays collapsed from Uninstalling onward, so the layout
        /// depends on the states passed through before.
        /// </summary>
        private void SetState(WiseUninstallerState state)
        {
            State = state;
            switch (State)
            {
                case WiseUninstallerState.PreUninstall:
                    CleanButton.Visibility =
                        ContinuePanel.Visibility =
                        FinishPanel.Visibility =
                        SuccessPanel.Visibility =
                        TrashesPanel.Visibility =
                        UninstallSuccessPanel.Visibility =
                        Visibility.Collapsed;
                    TrashesProgress.Visibility = Visibility.Hidden;
                    break;
                case WiseUninstallerState.Uninstalling:
                    UninstallLabel.Visibility =
                        UninstallButton.Visibility = Visibility.Collapsed;
                    ContinuePanel.Visibility = Visibility.Visible;
                    ContinueButton.IsEnabled = false;
                    break;
                case WiseUninstallerState.CleaningTrash:
                    FirstCircle.Source = _grayCircle;
                    SecondCircle.Source = _circle;
                    ContinuePanel.Visibility = Visibility.Collapsed;
                    CleanButton.Visibility =
                        TrashesPanel.Visibility =
                        TrashesProgress.Visibility = Visibility.Visible;
                    CleanButton.IsEnabled = false;
                    // Stays indefinite until SearchTrashesComplete sets the value to 100.
                    TrashesProgress.IndefiniteProgress = true;
                    break;
                case WiseUninstallerState.Finish:
                    CleanButton.Visibility = Visibility.Collapsed;
                    TrashesPanel.Visibility =
                        TrashesProgress.Visibility =
                        CleanButton.Visibility = Visibility.Collapsed;
                    FinishPanel.Visibility =
                        UninstallSuccessPanel.Visibility = Visibility.Visible;
                    // At Finish the Cancel button's text is bound to the locale's Close string.
                    // Closing now goes through CloseWindow with State at Finish, so the dialog
                    // result is true.
                    CancelButton.SetBinding(ContentProperty, new Binding
                    {
                        Source = App.CurrentApp.Locale,
                        Path = new PropertyPath("Close")
                    });
                    break;
            }
            // A NaN height lets the window resize to its content after panels appear or collapse.
            Height = Double.NaN;
        }

        public override bool IsInProgress
        {
            get
            {
                return State == WiseUninstallerState.Uninstalling ||
                       State == WiseUninstallerState.CleaningTrash;
            }
        }

        /// <summary>
        /// If the uninstall string is not valid, a message is shown and the window closes without
        /// changing state. Otherwise RemoveProgram starts the uninstall and gets two callbacks: one
        /// runs UninstallEnded on the UI thread when the uninstall ends, and the other stores the
        /// process holder so closing can dispose it.
        /// </summary>
        private void UninstallButton_Click(object sender, RoutedEventArgs e)
        {
            if (!ScannerUninstallRegistry.IsValidUninstallString(UninstalledProgram))
            {
                MessageManager.ShowMessage(MessageTypes.CannotLaunchStandardUninstaller, MainWindow.Current);
                Close();
                return;
            }
            System.Threading.Thread checkingUninstall =
            UninstallScanner.UninstallInfo.RemoveProgram(UninstalledProgram, () => Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(UninstallEnded)),
                                                         procForWaiting => UninstallingProcess = procForWaiting);
            SetState(WiseUninstallerState.Uninstalling);
            AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Uninstaller, ActionAnalytics.UninstallApp, UninstalledProgram.DisplayName);
        }

        /// <summary>
        /// Runs on the UI thread, either from the uninstall's completion callback or from the
        /// constructor. Setting Deleted lets a later window for the same ProgramInfo skip the
        /// uninstall. IsSendGA limits the success event to once per ProgramInfo, and the size is
        /// sent in whole megabytes: 52428800 bytes gives 50.
        /// </summary>
        private void UninstallEnded()
        {
            UninstalledProgram.Deleted = true;
            lblWaitingFor.Content = "";
            ContinueButton.IsEnabled = true;
            ContinueButton.Focus();
            Keyboard.Focus(ContinueButton);
            SuccessPanel.Visibility = Visibility.Visible;
            if (!UninstalledProgram.IsSendGA)
            {
                AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Uninstaller, ActionAnalytics.SuccessUninstall, 
                    UninstalledProgram.DisplayName, Convert.ToInt32(UninstalledProgram.Size/1024.0/1024.0));
                UninstalledProgram.IsSendGA = true;
            }
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            // The scan runs on the thread pool. _lookingForTrash keeps the checkbox handlers from
            // enabling Clean until SearchTrashesComplete clears it.
            ThreadPool.QueueUserWorkItem(
                   (object w) => UninstallScanner.StartScanTrashes(UninstalledProgram));
            _lookingForTrash = true;
            SetState(WiseUninstallerState.CleaningTrash);
        }

        private bool _lookingForTrash = false;

        /// <summary>
        /// Runs on the thread that changes the collection and only updates counters. Only Add
        /// actions are counted, and removals or resets are not subtracted. For example, one batch
        /// with sizes 1000 and 3000 adds 4000 to _totalSize and 2 to _totalCount.
        /// </summary>
        private void TrashesFound(NotifyCollectionChangedEventArgs ea)
        {
            if (ea.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (object o in ea.NewItems)
                {
                    ProgramInfo pInf = o as ProgramInfo;
                    if (pInf != null)
                    {
                        _totalSize += pInf.Size;
                    }
                }
                _totalCount += ea.NewItems.Count;
            }
        }

        /// <summary>
        /// IsChecked != false is true for both a checked and an indeterminate header, so Clean is
        /// enabled whenever at least some rows are selected. When nothing was found, the program's
        /// entry (same branch, name and uninstall string) is removed from the uninstall XML list.
        /// The window then jumps to Finish, hides FinishPanel so only the success panel shows, and
        /// adds a bottom margin before resizing. Checkboxes are re-enabled in both cases.
        /// </summary>
        private void SearchTrashesComplete()
        {
            TrashesProgress.IndefiniteProgress = false;
            TrashesProgress.Value = 100;
            _lookingForTrash = false;
            if (chBTopCheckBox.IsChecked != false)
            {
                CleanButton.IsEnabled = true;
                CleanButton.Focus();
                Keyboard.Focus(CleanButton);
            }
            if (UninstallScanner.UninstallInfo.Trashes.Count == 0)
            {
                List<ProgramInfo> installedList = UninstallSerializer.GetUnistallXmlFile();
                if (installedList != null)
                {
                    installedList.RemoveAll(pI => pI.BranchName == UninstalledProgram.BranchName && pI.DisplayName == UninstalledProgram.DisplayName && pI.UninstallString == UninstalledProgram.UninstallString);
                    UninstallSerializer.CreateUnistallXmlFile(installedList);
                }
                SetState(WiseUninstallerState.Finish);
                FinishPanel.Visibility = Visibility.Collapsed;
                Thickness oldUninstallSuccessPanelMargin = UninstallSuccessPanel.Margin;
                UninstallSuccessPanel.Margin = new Thickness(oldUninstallSuccessPanelMargin.Left, oldUninstallSuccessPanelMargin.Top,
                    oldUninstallSuccessPanelMargin.Right, oldUninstallSuccessPanelMargin.Bottom + 32); //32px - дополнительный offset снизу бокса с кнопками
                Height = Double.NaN;
            }
            EnableCheckBoxes(true);
        }

        /// <summary>
        /// Swaps the first column's cell template between the enabled and disabled checkbox
        /// templates held in the window resources. It also switches the header checkbox and the
        /// list's ability to check rows and delete them.
        /// </summary>
        public void EnableCheckBoxes(bool enable)
        {
            TrashView.Columns[0].CellTemplate = Resources[enable ? "EnableCheckBoxTemplate" : "DisableCheckBoxTemplate"] as DataTemplate;
            chBTopCheckBox.IsEnabled = enable;
            TrashView.CanCheckUncheck = TrashView.CanDeleteFromList = enable;
        }

        private CleanedSizeHelper _cleanedSizeHelper;

        /// <summary>
        /// The button is disabled at once so clicks can't repeat. Removal starts only if
        /// ReportWantClean agrees, and if it doesn't the button stays disabled, while the analytics
        /// event is sent either way. This method creates the _cleanedSizeHelper that CleanComplete
        /// uses, so CleanComplete relies on it having run first.
        /// </summary>
        private void CleanButton_Click(object sender, RoutedEventArgs e)
        {
            CleanButton.IsEnabled = false;
            _cleanedSizeHelper = new CleanedSizeHelper();
            if (_cleanedSizeHelper.ReportWantClean(_totalSize, true, false))
            {
                UninstallScanner.StartRemoveTrashes();
            }
            AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Uninstaller, ActionAnalytics.CleanUninstallApp, UninstalledProgram.DisplayName);
        }

        /// <summary>
        /// The reported cleaned size is the whole _totalSize, the sum of every found entry whether
        /// or not its row stayed checked. The label uses the singular form only when _totalCount is
        /// exactly 1. The program's entry is dropped from the uninstall XML list just as in the
        /// no-trash path, and the size event is sent only when something was found.
        /// </summary>
        private void CleanComplete()
        {
            _cleanedSizeHelper.ReportCleanned(_totalSize);
            long cleanedSize = _cleanedSizeHelper.ReportFinished(false);
            NumberOfEntries.Content = _totalCount;
            wereRemovedLbl.Content = _totalCount == 1 ? App.CurrentApp.Locale.WasRemoved : App.CurrentApp.Locale.WereRemoved;
            List<ProgramInfo> uninstallName = UninstallSerializer.GetUnistallXmlFile();
            if (uninstallName != null)
            {
                uninstallName.RemoveAll(pI => pI.BranchName == UninstalledProgram.BranchName && pI.DisplayName == UninstalledProgram.DisplayName && pI.UninstallString == UninstalledProgram.UninstallString);
                UninstallSerializer.CreateUnistallXmlFile(uninstallName);
            }
            SetState(WiseUninstallerState.Finish);
            if (_totalSize > 0)
                AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Uninstaller, ActionAnalytics.SuccessCleanUninstall, UninstalledProgram.DisplayName, Convert.ToInt32(_totalSize/1024.0/1024.0));
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        /// <summary>
        /// With an owner, the dialog result is true only if the window reached Finish; the window
        /// closes in every case.
        /// </summary>
        private void CloseWindow()
        {
            if (Owner != null)
                DialogResult = State == WiseUninstallerState.Finish;
            Close();
        }

        private void Element_Loaded(object sender, RoutedEventArgs e)
        {
            UninstallButton.Focus();
            Keyboard.Focus(UninstallButton);
        }

        /// <summary>
        /// Disposes every waiting process handle, last to first, from an array copy so the source
        /// collection is not enumerated while it is disposed. Errors are ignored so a failure can't
        /// stop the window from closing.
        /// </summary>
        private void Element_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UninstallingProcess != null)
            {
                try
                {
                    var procForWaitings = UninstallingProcess.ProcessesForWaiting.ToArray();
                    for (int i = procForWaitings.Length - 1; i >= 0; i--)
                    {
                        var processForWaiting = procForWaitings[i];
                        processForWaiting.Dispose();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Escape behaves like the Cancel button.
        /// </summary>
        private void Element_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CloseWindow();
            }
        }

        /// <summary>
        /// Unless the change came from code, this scans the Deleted flags of Trashes to find out
        /// whether all, none or some rows are selected, and it stops once both flags are false. For
        /// example, flags [true, false, true] stop at the second item, and the header becomes null,
        /// which is indeterminate. When no row is selected, Clean is disabled; an empty list leaves
        /// both flags true, so the header is checked. Header writes are wrapped in the flag so
        /// chBTopCheckBox_Checked does not rewrite every row.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!_programaticalCheckedChange)
            {
                bool areAllFalse = true;
                bool areAllTrue = true;
                for (int i = 0; i< UninstallScanner.UninstallInfo.Trashes.Count; i++)
                {
                    if (UninstallScanner.UninstallInfo.Trashes[i].Deleted)
                    {
                        areAllFalse = false;
                        if (!areAllTrue)
                        {
                            break;
                        }
                    }
                    else
                    {
                        areAllTrue = false;
                        if (!areAllFalse)
                        {
                            break;
                        }   
                    }
                }
                if (!_lookingForTrash)
                {
                    CleanButton.IsEnabled = true;
                    CleanButton.Focus();
                    Keyboard.Focus(CleanButton);
                }
                _programaticalCheckedChange = true;
                if (areAllTrue)
                {
                    chBTopCheckBox.IsChecked = true;
                }
                else
                    if (areAllFalse)
                    {
                        chBTopCheckBox.IsChecked = false;
                        CleanButton.IsEnabled = false;
                    }
                    else
                    {
                        chBTopCheckBox.IsChecked = null;
                    }
                _programaticalCheckedChange = false;
            }

            // The count is adjusted even when the change came from code.
            CheckBox senderCheckBox = sender as CheckBox;
            if (senderCheckBox != null)
            {
                if (senderCheckBox.IsChecked == true)
                {
                    _totalCount++;
                }
                else
                {
                    _totalCount--;
                }
            }
            
        }

        /// <summary>
        /// Copies the header's state into every row's Deleted flag, with indeterminate treated as
        /// false. CleanButton may still be null if this handler fires while the XAML is loading,
        /// hence the check.
        /// </summary>
        private void chBTopCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!_programaticalCheckedChange)
            {
                _programaticalCheckedChange = true;
                for (int i = 0; i < UninstallScanner.UninstallInfo.Trashes.Count; i++)
                {
                    UninstallScanner.UninstallInfo.Trashes[i].Deleted = chBTopCheckBox.IsChecked == true;
                }
                _programaticalCheckedChange = false;
            }

            if (CleanButton != null)
            {
                // Clean stays disabled while the scan is running, even if rows are selected.
                if (chBTopCheckBox.IsChecked != false && !_lookingForTrash)
                {
                    CleanButton.IsEnabled = true;
                    CleanButton.Focus();
                    Keyboard.Focus(CleanButton);
                }
                else
                {
                    CleanButton.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Opens Explorer at the selected entry: a folder is opened directly, and a file is opened
        /// with /select so Explorer highlights it. A path that is neither does nothing.
        /// </summary>
        private void GoToFolderButton_Click(object sender, RoutedEventArgs e)
        {
            if (TrashView.SelectedItem != null)
            {
                ProgramInfo pI = TrashView.SelectedItem.DataItem as ProgramInfo;
                if (pI != null)
                {
                    if (System.IO.Directory.Exists(pI.InstallLocation))
                    {
                        Process.Start("explorer.exe", pI.InstallLocation);
                    }
                    else
                    {
                        if (System.IO.File.Exists(pI.InstallLocation))
                        {
                            Process.Start("explorer.exe", string.Format("/select,{0}", pI.InstallLocation));
                        }
                    }
                }
            }
        }
    }
}
