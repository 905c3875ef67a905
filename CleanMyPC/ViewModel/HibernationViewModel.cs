/*
 * Drives the hibernation menu module. It shows whether the hibernation file is on and how large it
 * is, and toggles it. Initialize runs once per instance: it reads the registry state through
 * StartScan and switches to the tutorial view. Setting IsHiberfileChecked relabels the main button
 * and rebuilds the left-panel text from the checked flag and the file size. Both of the button's
 * actions go to StartUsingAction. That method shows an activation dialog when the app is not
 * activated. Otherwise it deletes or enables the hibernation file and rescans.
 */
using CleanMyPC.Common;
using CleanMyPC.Converters;
using CleanMyPC.View.Activation;
using Common.DM.GroupPolicies;
using DevMateKit;
using Microsoft.Practices.Unity;
using System;
using System.Windows;
using CleanMyPC.ADepricatedSDK.Resources;
using CleanMyPC.Windows.Activation.InformationWindows;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Mvvm;
using Alvario.Mvvm.Commands;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Settings;


namespace CleanMyPC.ViewModel
{
    sealed class HibernationViewModel : MainMenuItem, IHibernationViewModel, IMainViewModel
    {
        #region fields

        readonly IUnityContainer container;

        /// <summary>
        /// Reused by UpdateLeftPanel to turn the checked flag and the file size into the left-panel
        /// text.
        /// </summary>
        readonly HibIsEnabledToTitleMultiConverter hibIsEnabledToTitle;

        #endregion

        private long hiberfileSize;

        /// <summary>
        /// True only when a scan finds the hibernation file enabled and its size above zero.
        /// </summary>
        private bool isHiberfileChecked;

        /// <summary>
        /// Starts true. StartUsingAction clears it while a change is in progress, and its finally
        /// block sets it back to true.
        /// </summary>
        private bool isHiberfileEnabled = true;

        /// <summary>
        /// True only while the activation dialog opened from StartUsingAction is on screen.
        /// </summary>
        private volatile bool isShowTrialAction;

        #region ctor

        /// <summary>
        /// CleanAction and StopAction both point at StartUsingAction. Whichever label the button
        /// shows, a click takes one path that branches on IsHiberfileChecked.
        /// </summary>
        public HibernationViewModel(IUnityContainer containe)
        {
            container = containe;
            NameItem = Properties.Resources.LeftMenuSubHibernation;
            ItemDescription = Properties.Resources.ModuleHibernateDescription;

            IconFile = App.HibernationIconFile;

            hibIsEnabledToTitle = new HibIsEnabledToTitleMultiConverter();

            MainFunctionalButton = new FunctionalButtonViewModel();
            MainFunctionalButton.CleanAction = StartUsingAction;
            MainFunctionalButton.StopAction = StartUsingAction;
            HelpView = new CleanMyPC.HelpControls.HibernationHelp();
        }

        #endregion

        #region Properties

        public long HiberfileSize
        {
            get { return hiberfileSize; }
            set
            {
                hiberfileSize = value;
                RaisePropertyChanged("HiberfileSize");
            }
        }

        /// <summary>
        /// Every assignment, even of the same value, reruns the side effects. True offers the
        /// disable label, false offers the enable label, and the left-panel text is then refreshed.
        /// </summary>
        public bool IsHiberfileChecked
        {
            get { return isHiberfileChecked; }
            set
            {
                isHiberfileChecked = value;
                RaisePropertyChanged("IsHiberfileChecked");
                if (value)
                    SetTurnOff();
                else
                    SetTurnOn();
                UpdateLeftPanel();
            }
        }

        public bool IsHiberfileEnabled
        {
            get { return isHiberfileEnabled; }
            set
            {
                isHiberfileEnabled = value;
                RaisePropertyChanged("IsHiberfileEnabled");
            }
        }

        public bool IsShowTrialAction
        {
            get { return isShowTrialAction; }
            set { isShowTrialAction = value; }
        }

        #endregion

        #region Implementation of IMainViewModel

        public IMainView ViewCore { get; set; }

        /// <summary>
        /// The IsInitialize guard makes repeated calls do nothing. The language handler is
        /// therefore added once, and only the first call scans.
        /// </summary>
        public void Initialize()
        {
            if (IsInitialize) return;

            LanguageManager.Current.ChangeLanguageEvent += CurrentChangeLanguageEvent;
            IsInitialize = true;

            ExpandedHelpViewBtn = new CommandModel(ExpandedHelpViewBtn_OnClick);

            StartScan();

            SetTutorialView();
        }

        /// <summary>
        /// Each menu selection sends analytics, but only the first one triggers Initialize's scan
        /// and tutorial view.
        /// </summary>
        public void SelectedMenuItem(SelectedType selectedType)
        {
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.Hibernation, true);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Hibernation, CategoryAnalytics.Hibernation, ActionAnalytics.Leftmenu);
            Initialize();
        }

        #endregion

        /// <summary>
        /// Rebuilds the left-panel text when the UI language changes.
        /// </summary>
        private void CurrentChangeLanguageEvent(object sender, EventArgs e)
        {
            UpdateLeftPanel();
        }

        void ExpandedHelpViewBtn_OnClick(object obj)
        {
            IsExpandedHelpView = true;
        }

        private void SetCompletedView()
        {
            RunCompletedViewAnimation = true;
            ModuleViewNavigate = ModuleView.CompletedView;
        }

        private void SetMainView()
        {
            RunMainViewAnimation = true;
            ModuleViewNavigate = ModuleView.MainView;
        }

        private void SetTurnOff()
        {
            MainFunctionalButton.SetDefaultClean(Properties.Resources.ButtonDisableDEF);
        }

        private void SetTurnOn()
        {
            MainFunctionalButton.SetDefaultStop(Properties.Resources.ButtonEnableDEF);
        }

        private void SetTutorialView()
        {
            RunTutorialViewAnimation = true;
            ModuleViewNavigate = ModuleView.TutorialView;
        }

        /// <summary>
        /// HiberfileSize is read first because the IsHiberfileChecked setter uses it through
        /// UpdateLeftPanel. If the registry reads throw, the earlier values stay. ProgressValue
        /// reaches 100 either way.
        /// </summary>
        private void StartScan()
        {
            try
            {
                var regHelper = new RegistryHelper();
                HiberfileSize = regHelper.GetHiberfileSize();

                // For example, hibernation enabled in the registry with a size of 0 still counts
                // as unchecked.
                IsHiberfileChecked = regHelper.IsHibernateFileEnabled() && HiberfileSize > 0;
            }
            catch (Exception)
            {
            }

            ProgressValue = 100;
        }

        private void StartUsingAction(object obj)
        {
            if (!ActivationApp.IsActivated)
            {
                try
                {
                    isShowTrialAction = true;

                    var installView = new UniversalActivationView();
                    var ctx = installView.DataContext as UniversalActivationViewModel;
                    if (ctx != null)
                    {
                        ctx.SetNewWindows(ScreensAnalytics.HibernationActivation
                            , Properties.Resources.Hibernation
                            , UniversalActivationStep.First
                            , UniversalActivationType.SimpleInDetailedView
                            , UniversalActivationTime.None
                            , 0, "");
                        // The activation dialog receives the opposite of the current state: true
                        // when the file is off.
                        ctx.IsDisableEnable = !IsHiberfileChecked;
                        installView.Owner = MainWindowHelper.Current.MainShellView;
                        var result = installView.ShowDialog();
                    }
                    return;
                }
                catch (Exception ex)
                {
                    return;
                }
                finally
                {
                    isShowTrialAction = false;
                }
            }
            else
            {
                try
                {
                    // Set false for the duration of the change. The finally block sets it back to
                    // true on every path, including the early return.
                    IsHiberfileEnabled = false;
                    if (IsHiberfileChecked)
                    {
                        //Analytics Hibernation DisableClick
                        if (new RegistryHelper().DeleteHibernateFile())
                        {
                            IsHiberfileEnabled = false;
                            //Analytics Hibernation Disable
                            if (RegistryValueHelper.EnableOrDisableHibernationTotal() == 0)
                                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Hibernation, CategoryAnalytics.Hibernation,
                                    ActionAnalytics.HibernationDisable);
                            //Analytics Hibernation Enable
                            else
                                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Hibernation, CategoryAnalytics.Hibernation,
                                    ActionAnalytics.HibernationEnable);
                        }
                    }
                    else
                    {
                        //Enable Hibernation
                        if (new RegistryHelper().EnableHibernateFile())
                        {
                            //check
                            var regHelper = new RegistryHelper();
                            // The size is read again after enabling. A size of zero or less shows
                            // the hibernation-disabled message and returns, which also skips the
                            // rescan at the end.
                            HiberfileSize = regHelper.GetHiberfileSize();
                            if (HiberfileSize <= 0)
                            {
                                var result = MessageManager.ShowMessage(MessageManager.MessageTypes.HibernationDisabled, MainWindowHelper.Current.MainShellView);
                                return;
                            }

                            //Analytics Hibernation DisableClick  
                            if (RegistryValueHelper.EnableOrDisableHibernationTotal() == 0)
                                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Hibernation, CategoryAnalytics.Hibernation,
                                    ActionAnalytics.HibernationDisableClick);
                            //Analytics Hibernation EnableClick
                            else
                                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Hibernation, CategoryAnalytics.Hibernation,
                                    ActionAnalytics.HibernationEnableClick);
                            IsHiberfileEnabled = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsHiberfileEnabled = true;
                }
                // The rescan refreshes the size and the checked state. The checked state in turn
                // relabels the button and updates the left panel.
                StartScan();
            }
        }

        /// <summary>
        /// The converter is called directly with [IsHiberfileChecked, HiberfileSize] and null
        /// target type, parameter and culture.
        /// </summary>
        private void UpdateLeftPanel()
        {
            InfoTextItem = (string)hibIsEnabledToTitle.Convert(new object[] { IsHiberfileChecked, HiberfileSize }, null, null, null);
        }
    }
}
