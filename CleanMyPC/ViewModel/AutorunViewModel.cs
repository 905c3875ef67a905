using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CleanMyPC.Common;
using CleanMyPC.View.Activation;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Microsoft.Practices.Unity;
using SearchHelper.StartupManager;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// Left-menu module listing the programs Windows starts (the Run keys and the Startup
    /// folders, section by section). Each entry is turned off or on again through its IsEnabled,
    /// which StartupList carries out; the entries turned off are kept in
    /// UserSettings.PathToXmlAutorun. Without activation only the activation window is shown.
    /// </summary>
    sealed class AutorunViewModel : MainMenuItem, IAutorunViewModel, IMainViewModel
    {
        private readonly IUnityContainer _container;

        private readonly StartupList _startupList;

        private List<StartupElement> _elements = new List<StartupElement>();

        /// <summary>
        /// Set only while the activation window is open.
        /// </summary>
        private volatile bool _isShowTrialAction;

        public AutorunViewModel(IUnityContainer container)
        {
            _container = container;
            NameItem = Locale.Current.AutorunServices;
            ItemDescription = Locale.Current.AutorunServicesDescription;
            IconFile = "Images/autorun.png";
            _startupList = new StartupList(UserSettings.PathToXmlAutorun);
            // Created with the view model: the view binds it when the shell builds it.
            RefreshCommand = new CommandModel(RefreshAction);
        }

        #region Properties

        /// <summary>
        /// The entries of every section, those turned off included; the view groups them by
        /// Section.
        /// </summary>
        public List<StartupElement> Elements
        {
            get { return _elements; }
            set
            {
                _elements = value;
                RaisePropertyChanged("Elements");
            }
        }

        /// <summary>
        /// Turns the entry given as parameter off when it is on, on when it is off.
        /// </summary>
        public ICommand ToggleCommand { get; private set; }

        public ICommand RefreshCommand { get; private set; }

        public IMainView ViewCore { get; set; }

        public bool IsShowTrialAction
        {
            get { return _isShowTrialAction; }
            set { _isShowTrialAction = value; }
        }

        #endregion

        #region Implementation of IMainViewModel

        /// <summary>
        /// Runs once: reads the entries and shows the tutorial part, whose button opens the list.
        /// </summary>
        public void Initialize()
        {
            if (IsInitialize) return;
            IsInitialize = true;

            MainFunctionalButton = new FunctionalButtonViewModel();
            MainFunctionalButton.SetDefaultClean(App.CurrentApp["Start Using"]);
            MainFunctionalButton.CleanAction = StartUsingAction;
            ExpandedHelpViewBtn = new CommandModel(ExpandedHelpViewBtn_OnClick);
            ToggleCommand = new CommandModel(ToggleAction);
            HelpView = Locale.Current.AutorunServicesHelpView;

            Refresh();
            SetTutorialView();
        }

        public void SelectedMenuItem(SelectedType selectedType)
        {
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.AutorunView, true);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.AutorunView, CategoryAnalytics.Autorun, ActionAnalytics.Leftmenu);
            Initialize();
        }

        #endregion

        private void ExpandedHelpViewBtn_OnClick(object obj)
        {
            IsExpandedHelpView = true;
        }

        private void StartUsingAction(object obj)
        {
            RunMainViewAnimation = true;
            ModuleViewNavigate = ModuleView.MainView;
        }

        private void RefreshAction(object obj)
        {
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.AutorunView, CategoryAnalytics.Autorun, ActionAnalytics.Refresh);
            Refresh();
            StartUsingAction(obj);
        }

        /// <summary>
        /// Reads every section again. A section that cannot be opened (no rights) leaves the list
        /// as it was.
        /// </summary>
        private void Refresh()
        {
            IsInProgress = true;
            try
            {
                _startupList.Refresh();
            }
            catch (Exception ex)
            {
                global::Common.Logger.Log("Autorun refresh: " + ex.Message);
            }
            finally
            {
                IsInProgress = false;
                ProgressValue = 100;
            }
            Elements = _startupList.Elements.ToList();
        }

        private void ToggleAction(object obj)
        {
            var element = obj as StartupElement;
            if (element == null) return;

            // Without activation the entry stays as it is; the activation window names it and
            // says whether it was to be turned off or on.
            if (!ActivationApp.IsActivated)
            {
                try
                {
                    _isShowTrialAction = true;

                    var installView = new UniversalActivationView();
                    var ctx = installView.DataContext as UniversalActivationViewModel;
                    if (ctx != null)
                    {
                        ctx.SetNewWindows(ScreensAnalytics.ActivationAutorun
                            , NameItem
                            , UniversalActivationStep.First
                            , UniversalActivationType.AutoRuns
                            , UniversalActivationTime.None
                            , 0, element.Value);
                        ctx.IsDisableEnable = !element.IsEnabled;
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
                    // The check box was clicked: a new list makes the view show the entries'
                    // unchanged state again.
                    Elements = _startupList.Elements.ToList();
                }
                return;
            }

            try
            {
                element.IsEnabled = !element.IsEnabled;
                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.AutorunView, CategoryAnalytics.Autorun,
                    element.IsEnabled ? ActionAnalytics.AppEnabled : ActionAnalytics.AppDisabled, element.Value);
            }
            catch (Exception ex)
            {
                // The key or the shortcut could not be changed (no rights): show what is there.
                global::Common.Logger.Log("Autorun change: " + ex.Message);
                Refresh();
            }
        }

        private void SetTutorialView()
        {
            RunTutorialViewAnimation = true;
            ModuleViewNavigate = ModuleView.TutorialView;
        }
    }
}
