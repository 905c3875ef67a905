#region

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using CleanMyPC.Common;
using CleanMyPC.HelpControls;
using CleanMyPC.View.Activation;
using Common;
using Common.Log;
using Alvario.Common.DispatherUtilities;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Microsoft.Practices.Unity;
using SearchHelper.Extensions;
using SearchHelper.PrivacyFinder;
#endregion

namespace CleanMyPC.ViewModel
{
    internal sealed class PrivacyGuardViewModel : MainMenuItem, IPrivacyGuardViewModel, IMainViewModel
    {
        /// <summary>
        /// Volatile so a reader on another thread sees the flag without locking.
        /// </summary>
        private volatile bool _isShowTrialAction;

        private PrivacyKeeperState _currentState;
        private bool _isWithTutorial;
        private bool _isCleanEnabled;
        private PrivacyDataController _privacyController;
        private CleanMyPCItemsControlState _scanningState;
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private FunctionalButtonViewModel _firstButton;
        private FunctionalButtonViewModel _secondButton;

        private readonly IUnityContainer _container;

        public PrivacyGuardViewModel(IUnityContainer container)
        {
            _container = container;
            NameItem = "Protect My Privacy";
            ItemDescription = "Removes Internet history, cached passwords, download history and more.";
            IconFile = "Images/shield.png";
        }

        #region Properties

        public IMainView ViewCore { get; set; }
        public bool IsShowTrialAction { get { return _isShowTrialAction; } set { _isShowTrialAction = value; } }
        /// <summary>
        /// Every assignment also writes the value to the registry. Initialize sets the field
        /// directly so that reading the stored value does not write it straight back.
        /// </summary>
        public bool IsWithTutorial
        {
            get { return _isWithTutorial; }
            set
            {
                _isWithTutorial = value;
                base.RaisePropertyChanged("IsWithTutorial");

                RegistryHelper.SetDataValue(RegistryHelper.TutorialPrivacyGuardValueName, value);
            }
        }

        public PrivacyKeeperState CurrentState { get { return _currentState; } }
        public PrivacyDataController PrivacyController
        {
            get
            {
                return _privacyController;
            }
            set
            {
                _privacyController = value;
                RaisePropertyChanged("PrivacyController");
            }
        }

        public FunctionalButtonViewModel FirstButton { get { return _firstButton; } set { _firstButton = value; RaisePropertyChanged("FirstButton"); } }
        public FunctionalButtonViewModel SecondButton { get { return _secondButton; } set { _secondButton = value; RaisePropertyChanged("SecondButton"); } }

        public CleanMyPCItemsControlState ScanningState
        {
            get { return _scanningState; }
            set
            {
                // Equal values are ignored, so setting the same state twice raises no
                // notification.
                if (_scanningState == value) return;

                _scanningState = value;
                RaisePropertyChanged("ScanningState");
            }
        }

        public bool IsCleanEnabled
        {
            get { return _isCleanEnabled; }
            set
            {
                _isCleanEnabled = value;
                RaisePropertyChanged("IsCleanEnabled");
            }
        }

        #endregion Properties

        #region PublicMethods

        /// <summary>
        /// Runs once per instance. SelectedMenuItem calls it on every menu selection, and later
        /// calls only send the analytics.
        /// </summary>
        public void Initialize()
        {
            if (IsInitialize)
                return;
            IsInitialize = true;

            this.MainFunctionalButton = new FunctionalButtonViewModel();
            this.MainFunctionalButton.CleanAction = this.StartUsingAction;
            this.HelpView = new PrivacyGuardHelp();

            // A stored true makes the first visit show the tutorial instead of starting a scan.
            _isWithTutorial = RegistryHelper.CheckTutorialBoolValue(RegistryHelper.TutorialPrivacyGuardValueName);
            PrivacyController = new PrivacyDataController();
            PrivacyController.ProgramsNeedToBeClosed += privacyController_ProgramsNeedToBeClosed;

            FirstButton = new FunctionalButtonViewModel();
            FirstButton.SetDefaultClean();
            FirstButton.CleanAction = CleanAction;
            FirstButton.StopAction = StopAction;

            SecondButton = new FunctionalButtonViewModel();
            SecondButton.FunctionalButton = FunctionalButtonEnum.Refresh;
            SecondButton.ButtonContent = "Read more about"; ;
            SecondButton.RefreshAction = RefreshAction;

            if (this.IsWithTutorial)
            {
                RunFromTutorialView();
            }
            else
            {
                RunFromMainView();
            }
        }
        #endregion PublicMethods

        #region Help methods

        public void SelectedMenuItem(SelectedType selectedType)
        {
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.PrivacyKeeper);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.Scanning, ActionAnalytics.ScreenOpen);

            this.Initialize();
        }

        /// <summary>
        /// Re-evaluates after the user toggles a record, so Clean is enabled only while something
        /// is marked for deletion.
        /// </summary>
        public void OnUserStateInteraction(object sender, RoutedEventArgs e)
        {
            IsCleanEnabled = _privacyController.IsNeedToDelete;
        }

        #endregion Help methods

        /// <summary>
        /// ShowDialog returns a nullable bool. Both null and false count as a refusal, so this
        /// returns true only when the user confirms the ForceQuit dialog. Raised on the erase's
        /// worker thread, so the dialog is shown on the UI thread.
        /// </summary>
        public bool privacyController_ProgramsNeedToBeClosed(HolderProgramMonitor monitor)
        {
            bool? result = null;
            DispatcherHelper.Invoke(DispatcherPriority.Normal, () =>
            {
                var f = new CleanMyPC.Windows.ForceQuit() { Monitor = monitor, Owner = App.CurrentApp.MainWindow };
                result = f.ShowDialog();
            });

            if (result != true) return false;
            else return true;
        }

        /// <summary>
        /// Clearing the flag also persists it, so later visits go straight to the main view and
        /// scan.
        /// </summary>
        private void StartUsingAction(object obj)
        {
            IsWithTutorial = false;
            SetMainView();

            StartScan();
        }

        /// <summary>
        /// Saves the current choices before rescanning, or ApplyGrayList would overwrite them.
        /// </summary>
        private void RefreshAction(object o)
        {
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper, CategoryAnalytics.Scanning, ActionAnalytics.Refresh);
            this.CreateGrayList();
            this.StartScan();
        }

        /// <summary>
        /// StartScan and StartClean each take the token of a fresh source, so cancelling stops the
        /// scan or erase in progress. The state switch then restores the Clean and Refresh buttons.
        /// </summary>
        private void StopAction(object o)
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            this.SetState(PrivacyKeeperState.ScanCompleted);
        }

        /// <summary>
        /// A fresh token source for every clean, so a Stop from an earlier run cannot cancel this
        /// one.
        /// </summary>
        private void CleanAction(object o)
        {
            _cancellationTokenSource = new CancellationTokenSource();

            // An activated copy skips the allowance check and goes straight to StartClean below.
            if (!ActivationApp.IsActivated)
            {
                // PrivacyGuardUpdateValue(0) is called before the allowance check. After a
                // finished erase it is called with 1.
                UnlockWindowsHelper.Current.PrivacyGuardUpdateValue(0);

                if (UnlockWindowsHelper.Current.CanCleanPrivacyGuard())
                {
                    StartClean(_cancellationTokenSource.Token);
                    return;
                }
                // When the allowance is used up, only the unlock dialog is shown. Cleaning never
                // starts from this path, whatever the dialog returns, so the user has to press
                // Clean again.
                try
                {
                    _isShowTrialAction = true;

                    var w = new UniversalActivationView();

                    var viewModel = w.DataContext as UniversalActivationViewModel;
                    if (viewModel != null)
                    {
                        viewModel.SetNewWindows(ScreensAnalytics.ShowPrivacyCleaner,
                            "Unlock",
                            UniversalActivationStep.None,
                            UniversalActivationType.UnlockPrivacyGuardCleaning,
                            UniversalActivationTime.FiveMinute);

                        w.Owner = MainWindowHelper.Current.MainShellView;
                        var result = w.ShowDialog();
                    }
                    return;
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    // Cleared even if the dialog throws, so IsShowTrialAction reports true only
                    // while the dialog is open.
                    _isShowTrialAction = false;
                }
            }

            StartClean(_cancellationTokenSource.Token);
        }

        /// <summary>
        /// Writes the user's choices to the persisted keep list. Only records with at least one
        /// path are touched: Delete false adds the record and Delete true removes it. The list is
        /// saved to disk on every call, even if nothing changed.
        /// </summary>
        private void CreateGrayList()
        {
            for (int i = 0; i < _privacyController.Finders.Count; i++)
            {
                var provider = _privacyController.Finders[i];
                for (int j = 0; j < provider.Records.Count; j++)
                {
                    var record = provider.Records[j];
                    if (record.Paths.Count > 0)
                    {
                        if (!record.Delete)
                        {
                            global::Common.UserLists.Current.CheckedRecordsList.AddRecord(record.ApplicationName, record.InfoType.ToString());
                        }
                        else if (record.Delete)
                        {
                            bool result = global::Common.UserLists.Current.CheckedRecordsList.Remove(record.ApplicationName, record.InfoType.ToString());
                        }
                    }
                }
            }

            global::Common.XmlParser<global::Common.UserLists>.SaveObject(global::Common.UserLists.Current, global::Common.UserLists.PathToSave);
        }

        /// <summary>
        /// Resets every record's Delete flag from the saved keep list. A listed record is kept, and
        /// any other record, including one never seen before, is marked for deletion.
        /// </summary>
        private void ApplyGrayList()
        {
            for (int i = 0; i < _privacyController.Finders.Count; i++)
            {
                var provider = _privacyController.Finders[i];
                for (int j = 0; j < provider.Records.Count; j++)
                {
                    var record = provider.Records[j];

                    if (global::Common.UserLists.Current.CheckedRecordsList.Contains(record.ApplicationName, record.InfoType.ToString()))
                    {
                        record.Delete = false;
                    }
                    else
                    {
                        record.Delete = true;
                    }
                }
            }
        }

        #region Main methods

        /// <summary>
        /// Runs the scan on a worker thread. Progress and IsCleanEnabled are set from that thread,
        /// and only SetState is marshalled to the dispatcher. With skipShow true the buttons and
        /// ScanningState are left alone until the scan ends, so a rescan after cleaning does not
        /// flip the view back to Scanning.
        /// </summary>
        protected void StartScan(bool skipShow = false)
        {
            if (!skipShow)
            {
                this.SetState(PrivacyKeeperState.Scanning);
            }

            IsInProgress = true;
            IsIndeterminate = true;
            _cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = _cancellationTokenSource.Token;

            Task.Factory.StartNew(
                () =>
                {
                    PrivacyController.StartSearch(true, cancellationToken);
                    this.ApplyGrayList();
                    this.ProgressValue = 100;
                    this.IsIndeterminate = false;
                    this.IsInProgress = false;
                    this.IsCleanEnabled = PrivacyController.IsNeedToDelete;
                    DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, () =>
                      {
                          this.SetState(PrivacyKeeperState.ScanCompleted);
                      }, true);
                });
        }


        /// <summary>
        /// Order matters here. CreateGrayList first saves the user's current keep/delete choices,
        /// so the rescan that follows the erase (through ApplyGrayList) restores them instead of
        /// marking everything for deletion.
        /// </summary>
        public void StartClean(CancellationToken cancellationToken)
        {
            IsInProgress = true;
            IsIndeterminate = true;
            this.SetState(PrivacyKeeperState.Cleaning);
            this.CreateGrayList();
            Task.Factory.StartNew(() => PrivacyController.Erase((res) =>
            {
                DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, () =>
                {
                    Common.UnlockWindowsHelper.Current.PrivacyGuardUpdateValue(1);
                    // StartScan(true) returns at once, so the lines below run before the rescan
                    // finishes. The buttons stay disabled until the rescan task sets IsCleanEnabled
                    // and the ScanCompleted state.
                    this.StartScan(true);
                    this.ProgressValue = 100;
                    this.IsIndeterminate = false;
                    this.IsInProgress = false;
                }, true);
            }, cancellationToken, SendAnalytics));
        }

        private void SetState(PrivacyKeeperState newState)
        {
            switch (newState)
            {
                case PrivacyKeeperState.Scanning:
                    SetScaning();
                    ScanningState = CleanMyPCItemsControlState.Scanning;
                    break;

                case PrivacyKeeperState.ScanCompleted:
                    SetStop();
                    ProgressValue = 100;
                    IsIndeterminate = false;
                    IsInProgress = false;
                    if (Application.Current != null)
                    {
                        // Raised again at DataBind priority so bindings re-read the finder records
                        // after a scan or clean. Skipped when Application.Current is null, and any
                        // exception from the notification is ignored.
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                            new Action(() =>
                            {
                                try
                                {
                                    base.RaisePropertyChanged("PrivacyController");
                                }
                                catch { }
                            }));
                    }
                    ScanningState = CleanMyPCItemsControlState.Normal;
                    break;

                case PrivacyKeeperState.Cleaning:
                    SetCleaning();
                    ScanningState = CleanMyPCItemsControlState.Cleaning;
                    break;

                default:
                    break;
            }
            // Assigned after the switch, so code run from inside the switch still sees the
            // previous state in CurrentState.
            _currentState = newState;
        }

        /// <summary>
        /// Refresh is hidden during a scan, and the first button becomes Stop.
        /// </summary>
        private void SetScaning()
        {
            FirstButton.Visible();
            FirstButton.SetEnabled(true);
            FirstButton.SetDefaultStop();
            SecondButton.Hidden();
        }

        private void SetStop()
        {
            this.FirstButton.Visible();
            this.FirstButton.SetDefaultClean();
            this.FirstButton.SetEnabled(true);

            this.SecondButton.Visible();
            this.SecondButton.SetDefaultRefresh();
            this.SecondButton.SetEnabled(true);
        }

        /// <summary>
        /// Both buttons are disabled while erasing. SecondButton keeps whatever visibility it had.
        /// </summary>
        private void SetCleaning()
        {
            FirstButton.SetEnabled(false);
            FirstButton.Visible();
            FirstButton.SetDefaultStop();

            SecondButton.SetEnabled(false);
            SecondButton.SetDefaultRefresh();
        }

        #endregion Main methods

        #region Google Analytics

        /// <summary>
        /// Each record reports at most once. IsSentGA is set before the event is sent, so a failure
        /// is not retried. Only records marked for deletion send an event, and types not listed
        /// send none.
        /// </summary>
        private void SendAnalytics(PrivacyInfoRecord privacyInfoRecord)
        {
            try
            {
                if (privacyInfoRecord.IsSentGA)
                    return;
                privacyInfoRecord.IsSentGA = true;
                switch (privacyInfoRecord.InfoType)
                {
                    case PrivacyInfoType.AutomaticDestinations:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper,
                            CategoryAnalytics.Scanning, ActionAnalytics.DeleteAutomaticDestinationsSystemWindows, privacyInfoRecord.ApplicationName);
                        }
                        break;

                    case PrivacyInfoType.Files:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper,
                            CategoryAnalytics.Scanning, ActionAnalytics.DeleteFilesSystemWindows, privacyInfoRecord.ApplicationName);
                        }
                        break;

                    case PrivacyInfoType.JumpListsApplication:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper,
                            CategoryAnalytics.Scanning, ActionAnalytics.DeleteJumpListsApplication, privacyInfoRecord.ApplicationName);
                        }
                        break;

                    case PrivacyInfoType.RecordSearch:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper,
                            CategoryAnalytics.Scanning, ActionAnalytics.DeleteRecordSearch, privacyInfoRecord.ApplicationName);
                        }
                        break;

                    case PrivacyInfoType.RunComand:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper,
                            CategoryAnalytics.Scanning, ActionAnalytics.DeleteRunCommand, privacyInfoRecord.ApplicationName);
                        }
                        break;

                    case PrivacyInfoType.ThumbCache:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper,
                            CategoryAnalytics.Scanning, ActionAnalytics.DeleteThumbCache, privacyInfoRecord.ApplicationName);
                        }
                        break;

                    case PrivacyInfoType.TypedPath:
                        if (privacyInfoRecord.Delete)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PrivacyKeeper,
                            CategoryAnalytics.Scanning, ActionAnalytics.DeleteTypedPath, privacyInfoRecord.ApplicationName);
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        #endregion Google Analytics

        #region Tutorial

        private void RunFromMainView()
        {
            SetStartMainView();
            StartScan();
        }

        private void RunFromTutorialView()
        {
            SetTutorialView();
        }

        #endregion Tutorial

        #region Inner Methods

        private void SetStartMainView()
        {
            RunStartMainViewAnimation = true;
            ModuleViewNavigate = ModuleView.MainView;
        }

        private void SetTutorialView()
        {
            MainFunctionalButton.SetDefaultClean("Start");
            RunTutorialViewAnimation = true;
            ModuleViewNavigate = ModuleView.TutorialView;
        }

        private void SetMainView()
        {
            RunMainViewAnimation = true;
            ModuleViewNavigate = ModuleView.MainView;
        }

        private void SetCompletedView()
        {
            RunCompletedViewAnimation = true;
            ModuleViewNavigate = ModuleView.CompletedView;
        }

        #endregion Inner Methods
    }
}
