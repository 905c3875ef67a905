using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using CleanMyPC.Common;
using CleanMyPC.Controls;
using CleanMyPC.Converters;
using CleanMyPC.HelpControls;
using CleanMyPC.MainControls;
using Common;
using Microsoft.Practices.Unity;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Link;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using SearchHelper;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// The My Computer screen: scans all My Computer for junk with the rules file and cleans the
    /// checked items. It runs the junk cleaner's own controls: it presses the buttons of the
    /// dashboard's cleaner, whose results are the My Computer tree (one category per scanner of
    /// the rules); the dashboard's slider follows that cleaner, and this view model shows the
    /// part of the view the slider's state calls for.
    /// </summary>
    internal sealed class MyComputerViewModel : MainMenuItem, IMyComputerViewModel
    {
        /// <summary>
        /// The category of the system junk: the scanner of its sections in the rules file.
        /// </summary>
        private const string SystemJunkCategory = "SystemJunk";

        private readonly IUnityContainer container;
        private readonly LeftMenuSizeToStringConverter infoTextConverter = new LeftMenuSizeToStringConverter();
        private MyComputerModuleView currentView = MyComputerModuleView.WelcomeView;
        private Dashboard dashboard;
        private ResultInfo myComputer;
        private string scanningPath;
        private bool isSuggestView;

        public MyComputerViewModel(IUnityContainer container)
        {
            this.container = container;
            NameItem = "My Computer";
            ItemDescription = "Finds and removes the junk files of Windows and of your programs.";
            IconFile = "Images/PCIcons/MyComputer.png";
            ZIndex = 20;

            SearchAndCleanCommand = new CommandModel(o =>
            {
                Initialize();
                StartScan();
            });
            ShowDetailsCommand = new CommandModel(o => ShowDetails());
            BuyCommand = new CommandModel(o => HelpfulClass.SafeStartBrowserLink(TdsLinks.GetBuyLink()));
        }

        #region Implementation of IMyComputerViewModel

        public IMainView ViewCore { get; set; }

        public bool IsShowTrialAction { get; set; }

        public ICommand SearchAndCleanCommand { get; private set; }

        public long SelectedSize
        {
            get { return myComputer == null ? 0 : myComputer.SelectedSize; }
        }

        public void SuggestChangeView()
        {
            IsSuggestView = false;
        }

        public void SelectedMenuItem(SelectedType selectedType)
        {
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.MyComputer, true);
            Initialize();
        }

        /// <summary>
        /// Runs once, on the first showing: builds My Computer's tree from the rules (the scanner
        /// finds it through ScannerMasterClass.Instance.MyComputer, the cleaner the system junk
        /// under "SystemJunkInfo"), its left-menu entry on the main window and the dashboard that
        /// scans and cleans it.
        /// </summary>
        public void Initialize()
        {
            if (IsInitialize)
            {
                return;
            }
            IsInitialize = true;

            myComputer = new ResultInfo("MyComputer") { ShowVisualChildren = true };
            PrepareCategories();
            ScannerMasterClass.Instance.MyComputer = myComputer;

            var menuItem = new UtilMenuItem();
            MainWindow.Current.myComputerMenu = menuItem;
            MainWindow.Current.LeftList.Items.Add(menuItem);
            dashboard = new Dashboard(menuItem, myComputer);

            dashboard.Slider.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "MasterState") UpdateView();
            };
            MainWindow.Current.ScanningStateChecked += UpdateView;
            menuItem.Progress.ValueChanged += (s, e) => ProgressValue = e.NewValue;
            myComputer.SizeChanged += (s, e) => SizesChanged();
            myComputer.SelectedSizeChanged += (s, e) => SizesChanged();
            dashboard.ChildCleaner.ScanningStarted += () =>
            {
                // A new scanner for each scan: it tells which rule section it walks.
                var scanner = dashboard.ChildCleaner.Scanner;
                if (scanner != null) scanner.StartScanningSection += section => ScanningPath = section.Name;
            };
            dashboard.ChildCleaner.CleaningEnded += CleaningEnded;

            MainFunctionalButton = new FunctionalButtonViewModel();
            MainFunctionalButton.ScanAction = o => StartScan();
            MainFunctionalButton.StopAction = o => Stop();
            MainFunctionalButton.CleanAction = o => Clean();
            MainFunctionalButton.SetDefaultScan();

            HelpView = new JunkHelp();
            ExpandedHelpViewBtn = new CommandModel(o => IsExpandedHelpView = !IsExpandedHelpView);
            RaisePropertyChanged("MyComputer");
            RaisePropertyChanged("Dashboard");
        }

        #endregion

        /// <summary>
        /// The root of the results: one category per scanner of the rules.
        /// </summary>
        public ResultInfo MyComputer
        {
            get { return myComputer; }
        }

        /// <summary>
        /// The junk cleaner's dashboard; the view hosts it (unseen) so its slider runs.
        /// </summary>
        public Dashboard Dashboard
        {
            get { return dashboard; }
        }

        public MyComputerModuleView CurrentView
        {
            get { return currentView; }
            set
            {
                currentView = value;
                RaisePropertyChanged("CurrentView");
            }
        }

        public long FoundSize
        {
            get { return myComputer == null ? 0 : myComputer.Size; }
        }

        /// <summary>
        /// The rule section being scanned.
        /// </summary>
        public string ScanningPath
        {
            get { return scanningPath; }
            set
            {
                scanningPath = value;
                RaisePropertyChanged("ScanningPath");
            }
        }

        /// <summary>
        /// The finished clean shows the uninstaller's suggestion.
        /// </summary>
        public bool IsSuggestView
        {
            get { return isSuggestView; }
            set
            {
                isSuggestView = value;
                RaisePropertyChanged("IsSuggestView");
            }
        }

        public ICommand ShowDetailsCommand { get; private set; }

        public ICommand BuyCommand { get; private set; }

        /// <summary>
        /// Starts a new scan of all My Computer unless a scan or a clean runs. The slider follows
        /// the cleaner once the view has loaded it, so a scan asked for before waits for that.
        /// </summary>
        private void StartScan()
        {
            if (!dashboard.Slider.IsLoaded)
            {
                RoutedEventHandler loaded = null;
                loaded = (s, e) =>
                {
                    dashboard.Slider.Loaded -= loaded;
                    StartScan();
                };
                dashboard.Slider.Loaded += loaded;
                return;
            }
            var state = dashboard.Slider.MasterState;
            if (state == CleanMyPCItemsControlState.Scanning || state == CleanMyPCItemsControlState.Cleaning)
            {
                return;
            }
            PrepareCategories();
            // The uninstaller counts the installed programs meanwhile, for its suggestion after
            // the clean.
            container.Resolve<ICompleteUninstallViewModel>().PrepareForSuggestUninstallerModule();
            IsSuggestView = false;
            ScanningPath = string.Empty;
            dashboard.SetCurrentViewType(Dashboard.ViewType.DashBoard);
            dashboard.ChildCleaner.ButtonsState.StartButtonProvider.RaiseClickEvent(this, new RoutedEventArgs());
        }

        /// <summary>
        /// The cleaner's Clean button: a copy that is not activated cleans only within its trial
        /// quota (past it the unlock window is shown instead).
        /// </summary>
        private void Clean()
        {
            dashboard.HideMonitorTips(false, false, true);
            dashboard.ChildCleaner.ButtonsState.CleanButtonProvider.RaiseClickEvent(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Stops the scan (the cleaner's Stop button) or the clean (its Clean button, which stops
        /// a running clean).
        /// </summary>
        private void Stop()
        {
            var buttons = dashboard.ChildCleaner.ButtonsState;
            if (dashboard.ChildCleaner.ScanningState == CleanMyPCItemsControlState.Cleaning)
                buttons.CleanButtonProvider.RaiseClickEvent(this, new RoutedEventArgs());
            else
                buttons.StopButtonProvider.RaiseClickEvent(this, new RoutedEventArgs());
        }

        private void ShowDetails()
        {
            if (CurrentView == MyComputerModuleView.ShowDetailsView)
            {
                dashboard.SetCurrentViewType(Dashboard.ViewType.DashBoard);
                CurrentView = MyComputerModuleView.ScanCompletedView;
            }
            else
            {
                dashboard.SetCurrentViewType(Dashboard.ViewType.List);
                CurrentView = MyComputerModuleView.ShowDetailsView;
            }
        }

        /// <summary>
        /// Every category of the rules stays in the tree between scans (the cleaner clears only
        /// what is under it), and the system junk's one is where the cleaner adds the restore
        /// points.
        /// </summary>
        private void PrepareCategories()
        {
            ProgramBase rules = ScannerMasterClass.LoadBase(false);
            if (rules != null && rules.Sections != null)
            {
                foreach (XmlSection section in rules.Sections)
                {
                    myComputer.FindOrCreate(section.Scanner).IsPermanent = true;
                }
            }
            ResultInfo systemJunk = myComputer.FindOrCreate(SystemJunkCategory);
            systemJunk.IsPermanent = true;
            Application.Current.Properties["SystemJunkInfo"] = systemJunk;
        }

        /// <summary>
        /// Shows the part of the view the slider's state calls for, and the main button's role.
        /// </summary>
        private void UpdateView()
        {
            var state = dashboard.Slider.MasterState;
            IsInProgress = state == CleanMyPCItemsControlState.Scanning || state == CleanMyPCItemsControlState.Cleaning;
            switch (state)
            {
                case CleanMyPCItemsControlState.Scanning:
                    CurrentView = MyComputerModuleView.ProgressScanView;
                    MainFunctionalButton.SetDefaultStop();
                    break;
                case CleanMyPCItemsControlState.Cleaning:
                    CurrentView = MyComputerModuleView.ProgressCleanView;
                    MainFunctionalButton.SetDefaultStop();
                    break;
                case CleanMyPCItemsControlState.ScanningPaused:
                case CleanMyPCItemsControlState.ScanningComplete:
                    // A scan that found nothing has nothing to clean.
                    if (myComputer.Size == 0)
                    {
                        CurrentView = MyComputerModuleView.CleanCompletedView;
                        MainFunctionalButton.SetDefaultScan();
                    }
                    else
                    {
                        if (CurrentView != MyComputerModuleView.ShowDetailsView)
                            CurrentView = MyComputerModuleView.ScanCompletedView;
                        MainFunctionalButton.SetDefaultClean();
                    }
                    break;
                case CleanMyPCItemsControlState.CleaningComplete:
                    CurrentView = MyComputerModuleView.CleanCompletedView;
                    MainFunctionalButton.SetDefaultScan();
                    break;
                default:
                    CurrentView = MyComputerModuleView.WelcomeView;
                    MainFunctionalButton.SetDefaultScan();
                    break;
            }
        }

        private void CleaningEnded()
        {
            var uninstaller = container.Resolve<ICompleteUninstallViewModel>();
            uninstaller.ShowSuggest();
            IsSuggestView = uninstaller.RunShowSuggestAnimation;
        }

        private void SizesChanged()
        {
            RaisePropertyChanged("SelectedSize");
            RaisePropertyChanged("FoundSize");
            InfoTextItem = (string)infoTextConverter.Convert(new object[] { dashboard.ChildCleaner.State, myComputer.Size },
                typeof(string), null, CultureInfo.CurrentCulture);
        }
    }
}
