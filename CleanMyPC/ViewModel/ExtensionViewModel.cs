/*
 * Lets the user scan the browsers' profiles for extensions and remove the ticked ones, as one
 * left-menu screen. Initialize, reached through SelectedMenuItem, makes the main button a Scan
 * button that runs ScanAction. ScanAction runs ExtensionsController.Scan on a worker thread and
 * groups what it finds into Browsers on the UI thread. CleanAction collects the checked items from
 * Browsers and hands them to the same controller's Remove; if a holder program is running, it
 * shows ForceQuit with the returned monitor. The removal's callback comes back through Removed,
 * which switches to the completed part, and IsInProgress stops a new scan or removal from starting
 * while one runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using CleanMyPC.Common;
using CleanMyPC.View.Activation;
using CleanMyPC.Windows;
using Common.Helpers.UninstallList;
using Alvario.Common.DispatherUtilities;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Microsoft.Practices.Unity;
using SearchHelper.Extensions;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// Left-menu module listing the extensions installed in the browsers' profiles, browser by
    /// browser, and removing the checked ones. A running browser is waited for (ForceQuit asks
    /// to close it) before its extensions are removed. Without activation only the activation
    /// window is shown.
    /// </summary>
    sealed class ExtensionViewModel : MainMenuItem, IExtensionViewModel, IMainViewModel
    {
        private readonly IUnityContainer _container;

        /// <summary>
        /// Shared by ScanAction and CleanAction and kept for the view model's whole life.
        /// </summary>
        private readonly ExtensionsController _controller = new ExtensionsController();

        private List<BrowserExtensionsGroup> _browsers = new List<BrowserExtensionsGroup>();

        private bool _isScanning;

        private int _removedCount;

        /// <summary>
        /// Set only while the activation window is open.
        /// </summary>
        private volatile bool _isShowTrialAction;

        /// <summary>
        /// Sets the menu entry's name, description and icon right away, so the left menu can show
        /// the entry before Initialize runs.
        /// </summary>
        public ExtensionViewModel(IUnityContainer container)
        {
            _container = container;
            NameItem = Locale.Current.ExtensionManager;
            ItemDescription = Locale.Current.ExtensionManagerDescription;
            IconFile = "Images/extensions.png";
            // Created with the view model: the view binds them when the shell builds it.
            ScanCommand = new CommandModel(ScanAction);
            CleanCommand = new CommandModel(CleanAction);
        }

        #region Properties

        /// <summary>
        /// The browsers with extensions found by the last scan.
        /// </summary>
        public List<BrowserExtensionsGroup> Browsers
        {
            get { return _browsers; }
            set
            {
                _browsers = value;
                RaisePropertyChanged("Browsers");
            }
        }

        public bool IsScanning
        {
            get { return _isScanning; }
            set
            {
                _isScanning = value;
                RaisePropertyChanged("IsScanning");
            }
        }

        /// <summary>
        /// How many extensions the last removal removed.
        /// </summary>
        public int RemovedCount
        {
            get { return _removedCount; }
            set
            {
                _removedCount = value;
                RaisePropertyChanged("RemovedCount");
            }
        }

        public ICommand ScanCommand { get; private set; }

        public ICommand CleanCommand { get; private set; }

        public IMainView ViewCore { get; set; }

        public bool IsShowTrialAction
        {
            get { return _isShowTrialAction; }
            set { _isShowTrialAction = value; }
        }

        #endregion

        #region Implementation of IMainViewModel

        /// <summary>
        /// Runs once: shows the tutorial part, whose button opens the list and scans.
        /// </summary>
        public void Initialize()
        {
            // Because of IsInitialize, selecting the menu entry again skips this setup and leaves
            // the button and the current part of the screen as they are.
            if (IsInitialize) return;
            IsInitialize = true;

            MainFunctionalButton = new FunctionalButtonViewModel();
            // The tutorial's button is a Scan button labelled with the "Start Using" resource.
            // Pressing it runs ScanAction, which also moves the screen to its main part.
            MainFunctionalButton.SetDefaultScan(App.CurrentApp["Start Using"]);
            MainFunctionalButton.ScanAction = ScanAction;
            ExpandedHelpViewBtn = new CommandModel(ExpandedHelpViewBtn_OnClick);
            HelpView = Locale.Current.ExtensionManagerHelpView;

            RunTutorialViewAnimation = true;
            ModuleViewNavigate = ModuleView.TutorialView;
        }

        public void SelectedMenuItem(SelectedType selectedType)
        {
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.ExtensionsView, true);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ExtensionsView, CategoryAnalytics.GadgetsExtensionsManager, ActionAnalytics.Leftmenu);
            Initialize();
        }

        #endregion

        private void ExpandedHelpViewBtn_OnClick(object obj)
        {
            IsExpandedHelpView = true;
        }

        /// <summary>
        /// Lists the extensions on a worker thread; the tree is filled on the UI thread.
        /// </summary>
        private void ScanAction(object obj)
        {
            // Ignored while a scan or a removal is under way. Both set IsInProgress, and only
            // their completion on the UI thread clears it.
            if (IsInProgress) return;

            RunMainViewAnimation = true;
            ModuleViewNavigate = ModuleView.MainView;
            IsScanning = true;
            IsInProgress = true;
            IsIndeterminate = true;
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ExtensionsView, CategoryAnalytics.GadgetsExtensionsManager, ActionAnalytics.ScanStarted);

            // The continuation runs whether Scan finished or threw. A fault counts as finding
            // nothing, so the screen still leaves its busy state.
            Task.Factory.StartNew(() => _controller.Scan()).ContinueWith(task =>
            {
                List<BrowserExtension> found = task.IsFaulted ? new List<BrowserExtension>() : task.Result;
                // Browsers and the progress properties are bound to the view, so they are set
                // through the dispatcher and not on the pool thread.
                DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, () =>
                {
                    // Extensions are grouped by their Browser value, and each group takes
                    // BrowserInfo's AppName, or the value's own text when AppName is null. For
                    // example, two extensions of one browser and one of another give two groups,
                    // of two items and of one item.
                    Browsers = found.GroupBy(e => e.Browser)
                        .Select(g => new BrowserExtensionsGroup(new BrowserInfo(g.Key).AppName ?? g.Key.ToString(),
                            g.Select(e => new BrowserExtensionItem(e)).ToList()))
                        .ToList();
                    // The info line under the menu entry shows the total across all browsers, for
                    // example "3" in the case above.
                    InfoTextItem = found.Count.ToString();
                    IsScanning = false;
                    IsIndeterminate = false;
                    IsInProgress = false;
                    ProgressValue = 100;
                }, true);
            });
        }

        /// <summary>
        /// Removes the checked extensions once their browsers are closed: while one runs, ForceQuit
        /// asks the user to close it, and the removal waits for it.
        /// </summary>
        private void CleanAction(object obj)
        {
            if (IsInProgress) return;

            // Without activation the activation window opens modally and nothing is removed. The
            // method returns once the window closes.
            if (!ActivationApp.IsActivated)
            {
                try
                {
                    _isShowTrialAction = true;

                    var installView = new UniversalActivationView();
                    var ctx = installView.DataContext as UniversalActivationViewModel;
                    if (ctx != null)
                    {
                        ctx.SetNewWindows(ScreensAnalytics.ActivationExtensions
                            , NameItem
                            , UniversalActivationStep.First
                            , UniversalActivationType.Extensions);
                        installView.Owner = MainWindowHelper.Current.MainShellView;
                        installView.ShowDialog();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    _isShowTrialAction = false;
                }
                return;
            }

            // Flattens every browser's items and keeps the extensions of the checked ones. When
            // none are checked, the press does nothing and no progress is shown.
            List<BrowserExtension> chosen = Browsers.SelectMany(b => b.Extensions).Where(e => e.IsChecked).Select(e => e.Extension).ToList();
            if (chosen.Count == 0) return;

            IsInProgress = true;
            IsIndeterminate = true;
            // Remove hands back a monitor of the programs holding the chosen extensions. Its
            // callback, carrying the number removed, is passed to the UI thread through the
            // dispatcher before Removed runs.
            HolderProgramMonitor monitor = _controller.Remove(chosen, removed =>
                DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, () => Removed(removed), true));
            // ForceQuit opens only when a holder program is running. It is modal, so CleanAction
            // returns only after it closes.
            if (monitor.RunningHolders.Count > 0)
            {
                new ForceQuit { Owner = MainWindowHelper.Current.MainShellView, Monitor = monitor }.ShowDialog();
            }
        }

        /// <summary>
        /// Runs on the UI thread with the controller's count. It clears the busy state that
        /// CleanAction set and moves the screen to its completed part.
        /// </summary>
        private void Removed(int removed)
        {
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.ExtensionsView, CategoryAnalytics.GadgetsExtensionsManager, ActionAnalytics.Removed, removed.ToString());
            RemovedCount = removed;
            IsIndeterminate = false;
            IsInProgress = false;
            ProgressValue = 100;
            RunCompletedViewAnimation = true;
            ModuleViewNavigate = ModuleView.CompletedView;
        }
    }
}
