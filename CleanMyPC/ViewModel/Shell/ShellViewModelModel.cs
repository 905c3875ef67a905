/*
 * Drives the main shell window. On load it fills the left menu with the view models of eight views
 * resolved from the Unity container. It swaps CurrentView when the selection changes, and opens
 * the activation, help, preferences and debug windows through commands. Two paths change the
 * selection: the bound LeftMenuSelectedItem setter, marked as a user action, and the
 * LeftMenuSelected* helpers, marked as script. Both refuse to switch while IsBusyForSelected
 * reports an open activation dialog here or an active trial prompt in any item. The helpers find
 * nothing until WindowLoaded has filled the list. Closing asks for confirmation while any item is
 * in progress.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using CleanMyPC.Common;
using CleanMyPC.Interfaces;
using CleanMyPC.View;
using CleanMyPC.View.Activation;
using CleanMyPC.View.HelpControls;
using CleanMyPC.ViewModel.HelpControls;
using CleanMyPC.ViewModel.MainControls;
using Microsoft.Practices.Unity;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Helper;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.ViewModel.Shell
{
    internal sealed class ShellViewModelModel : ViewModelBase, IShellViewModel
    {
        private readonly IUnityContainer _container;
        private readonly IHelpViewModel _helpViewModel;
        private object _currentTrialView;
        private object _currentView;
        private bool _isMain;
        /// <summary>
        /// Set while an activation dialog opened here is showing. It is volatile so that a read on
        /// another thread sees the latest write without a lock.
        /// </summary>
        private volatile bool _isShowTrialAction;
        private IMainMenuItem _leftMenuSelectedItem;
        /// <summary>
        /// Starts empty rather than null, so the lookups and IsInProgress work before WindowLoaded
        /// fills it.
        /// </summary>
        private ObservableCollection<IMainMenuItem> _leftMenuItems = new ObservableCollection<IMainMenuItem>();

        public ShellViewModelModel(IUnityContainer container, IDebugModeOperation debugModeOperation, IHelpViewModel helpViewModel)
        {
            this._container = container;
            this.DebugModeOperation = debugModeOperation;
            this._helpViewModel = helpViewModel;
            // Each handler ignores its parameter. The ShowActivation target binds to the private
            // object overload, not the public ActivationArg one.
            this.ShowDebugModeCommand = new CommandModel(new Action<object>(this.ShowDebugMode));
            this.HelpWindowsCommand = new CommandModel(new Action<object>(this.ShowHelpWindows));
            this.ActivationCommand = new CommandModel(new Action<object>(this.ShowActivation));
            this.OptionCommand = new CommandModel(new Action<object>(this.ShowOption));
        }

        public ICommand ActivationCommand { get; }

        public object CurrentTrialView
        {
            get
            {
                return this._currentTrialView;
            }
            set
            {
                this._currentTrialView = value;
                this.RaisePropertyChanged("7Uj3NFY6Vg==");
            }
        }

        public object CurrentView
        {
            get
            {
                return this._currentView;
            }
            set
            {
                this._currentView = value;
                this.RaisePropertyChanged("IF8WfP39xN4=");
            }
        }

        public IDebugModeOperation DebugModeOperation { get; }

        public ICommand HelpWindowsCommand { get; }

        /// <summary>
        /// Stops at the first item that reports progress. Any exception while enumerating, such as
        /// the collection changing mid-loop, yields false.
        /// </summary>
        public bool IsInProgress
        {
            get
            {
                var flag = false;
                try
                {
                    using (var enumerator = LeftMenuItems.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            if (!enumerator.Current.IsInProgress)
                                continue;
                            flag = true;
                            break;
                        }
                    }
                }
                catch
                {
                }
                return flag;
            }
        }

        public bool IsMain
        {
            get
            {
                return this._isMain;
            }
            set
            {
                this._isMain = value;
                this.RaisePropertyChanged("L9yDxUd8UCb/nNkoHJ/j0w==");
            }
        }

        /// <summary>
        /// Raises no change notification, so bindings on this property do not refresh when it
        /// changes.
        /// </summary>
        public bool IsShowTrialAction
        {
            get
            {
                return this._isShowTrialAction;
            }
            set
            {
                this._isShowTrialAction = value;
            }
        }

        public ObservableCollection<IMainMenuItem> LeftMenuItems
        {
            get
            {
                return this._leftMenuItems;
            }
            set
            {
                this._leftMenuItems = value;
                this.RaisePropertyChanged("/mKb2sSS+NU=");
            }
        }

        public IMainMenuItem LeftMenuSelectedItem
        {
            get
            {
                return this._leftMenuSelectedItem;
            }
            // The field is stored before the change runs. If IsBusyForSelected refuses, the stored
            // selection changes but CurrentView does not.
            set
            {
                this._leftMenuSelectedItem = value;
                this.LeftMenuSelectedItemChange(value);
            }
        }

        public ICommand OptionCommand { get; }

        public ICommand ShowDebugModeCommand { get; }

        /// <summary>
        /// Needs a selected item. Matching is by exact runtime class name, so a subclass or any
        /// unlisted type, My Computer included, maps to Other. For example, a selected
        /// RegistryViewModel gives RegistryView.
        /// </summary>
        public ScreensAnalytics GetScreensAnalytics()
        {
            var customSettingScreensType = ScreensAnalytics.Other;
            var name = this.LeftMenuSelectedItem.GetType().Name;
            switch (name)
            {
                case "CleanDesktop":
                    customSettingScreensType = ScreensAnalytics.AutorunView;
                    break;
                case "NClean":
                    customSettingScreensType = ScreensAnalytics.ExtensionsView;
                    break;
                case "CompleteUninstallViewModel":
                    customSettingScreensType = ScreensAnalytics.CompleteUninstallView;
                    break;
                case "RecommendCleaning":
                    customSettingScreensType = ScreensAnalytics.ShredderView;
                    break;
                case "RegistryViewModel":
                    customSettingScreensType = ScreensAnalytics.RegistryView;
                    break;
                case "PrivacyGuardViewModel":
                    customSettingScreensType = ScreensAnalytics.PrivacyGuardView;
                    break;
            }
            return customSettingScreensType;
        }

        /// <summary>
        /// True when this shell's own activation dialog is open, or when any item that implements
        /// IMainViewModel shows a trial. Items without that interface are skipped by OfType. An
        /// exception gives false.
        /// </summary>
        public bool IsBusyForSelected()
        {
            try
            {
                if (this._isShowTrialAction)
                    return true;

                return this.LeftMenuItems.OfType<IMainViewModel>().Any(item => item.IsShowTrialAction);
            }
            catch (Exception)
            { }

            return false;
        }

        /// <summary>
        /// Any mouse-up on the list hides the complete-uninstall suggestion, whatever was clicked.
        /// </summary>
        public void LeftMenuList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var completeUninstallViewModel = this._container.Resolve<ICompleteUninstallViewModel>();
            completeUninstallViewModel?.HideSuggest();
        }

        /// <summary>
        /// Every LeftMenuSelected* helper follows the same pattern. It does nothing while busy,
        /// takes the first item of its concrete type, and is a no-op when the list has none.
        /// </summary>
        public void LeftMenuSelectedAutorunView()
        {
            if (this.IsBusyForSelected())
                return;

            var autorunViewModel = this.LeftMenuItems.OfType<AutorunViewModel>().FirstOrDefault();
            if (autorunViewModel != null)
                this.LeftMenuSelectedView(autorunViewModel);
        }

        public void LeftMenuSelectedCompleteUninstallView(string appName, string eventLabel)
        {
            if (this.IsBusyForSelected())
                return;

            var item = this.LeftMenuItems.OfType<CompleteUninstallViewModel>().FirstOrDefault();

            if (item != null)
            {
                LeftMenuSelectedView(item);
                // The view switches first. The trial then runs on a pool thread so the caller
                // returns at once, and appName and eventLabel reach ShowTrial as a two-element
                // object array.
                ThreadPool.QueueUserWorkItem(str => item.ShowTrial.Execute(new object[] { appName, eventLabel }));
            }
        }

        public void LeftMenuSelectedMyComputerAndScan()
        {
            if (this.IsBusyForSelected())
                return;

            var myComputerViewModel = this.LeftMenuItems.OfType<MyComputerViewModel>().FirstOrDefault();
            if (myComputerViewModel != null)
            {
                this.LeftMenuSelectedView(myComputerViewModel);
                // Starts the scan right after switching, so the user lands on a running search.
                myComputerViewModel.SearchAndCleanCommand.Execute("SearchAndClean");
            }
        }

        public void LeftMenuSelectedPrivacyGuardView()
        {
            if (this.IsBusyForSelected())
                return;

            var privacyGuardViewModel = this.LeftMenuItems.OfType<PrivacyGuardViewModel>().FirstOrDefault();
            if (privacyGuardViewModel != null)
                this.LeftMenuSelectedView(privacyGuardViewModel);
        }

        public void LeftMenuSelectedRegistryView()
        {
            if (this.IsBusyForSelected())
                return;

            var registryViewModel = this.LeftMenuItems.OfType<RegistryViewModel>().FirstOrDefault();
            if (registryViewModel != null)
                this.LeftMenuSelectedView(registryViewModel);
        }

        public void LeftMenuSelectedShredderView(string eventLabel)
        {
            if (this.IsBusyForSelected())
                return;

            var item = this.LeftMenuItems.OfType<ShredderViewModel>().FirstOrDefault();

            if (item != null)
            {
                LeftMenuSelectedView(item);
                // As in the uninstall case, the view is switched on the calling thread, then
                // ShowTrial runs on a pool thread, here with the label alone.
                ThreadPool.QueueUserWorkItem(str => item.ShowTrial.Execute(eventLabel));
            }
        }

        public void LeftMenuSelectedView()
        {
            if (this.IsBusyForSelected())
                return;

            var myComputerViewModel = this.LeftMenuItems.OfType<MyComputerViewModel>().FirstOrDefault();
            if (myComputerViewModel != null)
                this.LeftMenuSelectedView(myComputerViewModel);
        }

        /// <summary>
        /// Writes the field directly instead of using the setter, so the change runs once and is
        /// marked as script, not user action. The busy check still happens inside
        /// LeftMenuSelectedItemChange.
        /// </summary>
        public void LeftMenuSelectedView(IMainMenuItem item)
        {
            this._leftMenuSelectedItem = item;
            this.LeftMenuSelectedItemChange(this._leftMenuSelectedItem, SelectedType.Script);
            // The window's list (and the content that follows it) shows the selection.
            this.RaisePropertyChanged(() => this.LeftMenuSelectedItem);
        }

        /// <summary>
        /// While any item is in progress, a stop-process prompt owned by the main window decides. A
        /// negative answer cancels the close, and an exception leaves the close to proceed.
        /// </summary>
        public void ShellView_OnClosing(object sender, CancelEventArgs e)
        {
            try
            {
                if (this.IsInProgress && !CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.StopProcess, MainWindowHelper.Current.MainShellView))
                    e.Cancel = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing once activated. The event label defaults to the name of
        /// StandardMainActivation unless the argument carries a non-blank label. The flag stays set
        /// for the whole modal dialog and is cleared in finally, even if the dialog throws.
        /// </summary>
        public void ShowActivation(ActivationArg activationArg)
        {
            if (ActivationApp.IsActivated)
                return;

            var eventLabel = ScreensAnalytics.StandardMainActivation.ToString();
            if (activationArg != null && !string.IsNullOrWhiteSpace(activationArg.EventLabel))
                eventLabel = activationArg.EventLabel;

            try
            {
                this._isShowTrialAction = true;
                var activationView = new UniversalActivationView();
                // If the view's DataContext is not a UniversalActivationViewModel, the dialog is
                // not shown, though the flag is still set and then cleared.
                IUniversalActivationViewModel dataContext = activationView.DataContext as UniversalActivationViewModel;
                if (dataContext != null)
                {
                    // Opens the dialog at the key-entry step.
                    dataContext.SetNewWindows(ScreensAnalytics.MainWindow, eventLabel, UniversalActivationStep.EnterKey);
                    activationView.Owner = MainWindowHelper.Current.MainShellView;
                    activationView.ShowDialog();
                }
            }
            catch (Exception)
            { }
            finally
            {
                this._isShowTrialAction = false;
            }
        }

        public void WindowKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.E)
                return;
            var ctrlDown = (e.KeyboardDevice.Modifiers & ModifierKeys.Control) != ModifierKeys.None;
            // Continues only for Ctrl+Shift+E, and only when DebugModeOperation exists, debug mode
            // is on and LoadIsCrashMe is set.
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == ModifierKeys.None || !ctrlDown || this.DebugModeOperation == null || !this.DebugModeOperation.IsDebugMode || !this.DebugModeOperation.LoadIsCrashMe)
                return;
            new StreamReader("42");
        }

        /// <summary>
        /// Each view is resolved from the container and its DataContext is taken as the menu item.
        /// The Add order is the menu order. A DataContext that is not an IMainMenuItem makes the
        /// cast throw and stops the rest of the loading.
        /// </summary>
        public void WindowLoaded(object sender, RoutedEventArgs e)
        {
            object myComputerItem = this._container.Resolve<MyComputerView>().DataContext;
            LeftMenuItems.Add((IMainMenuItem)myComputerItem);

            object registryItem = this._container.Resolve<RegistryView>().DataContext;
            LeftMenuItems.Add((IMainMenuItem)registryItem);

            object completeUninstallItem = this._container.Resolve<CompleteUninstallView>().DataContext;
            LeftMenuItems.Add((IMainMenuItem)completeUninstallItem);

            object hibernationItem = this._container.Resolve<HibernationView>().DataContext;
            LeftMenuItems.Add((IMainMenuItem)hibernationItem);

            object extensionItem = this._container.Resolve<ExtensionView>().DataContext;
            LeftMenuItems.Add((IMainMenuItem)extensionItem);

            object autorunItem = this._container.Resolve<AutorunView>().DataContext;
            LeftMenuItems.Add((IMainMenuItem)autorunItem);

            object privacyGuardItem = this._container.Resolve<PrivacyGuardView>().DataContext;
            LeftMenuItems.Add((IMainMenuItem)privacyGuardItem);

            object shredderItem = this._container.Resolve<ShredderView>().DataContext;
            LeftMenuItems.Add((IMainMenuItem)shredderItem);

            // Runs after the list is built and before the first screen is selected.
            ActivationApp.CheckOldKey();

            // Supplies a source only when none was set earlier, so a value set before load is
            // kept.
            if (AnalyticsTracker.Current.SourceApplication == MixpanelSourceAnalytics.None)
                AnalyticsTracker.Current.SourceApplication = MixpanelSourceAnalytics.CleanMyCPanel;
            AnalyticsTracker.Current.IsMainWindowsLoad = true;
            // Opens on the first screen, My Computer.
            this.LeftMenuSelectedView();
            // A due update check runs as Preferences' "Check now" does.
            if (UserSettings.Current.CheckCheckForUpdatesAutomatically())
            {
                // The update check runs before the update window opens.
                DevMateCmpc.Current.CheckUpdates();
                PreferencesViewModel.RunUpdateWindow();
            }
        }

        /// <summary>
        /// Only items implementing IMainViewModel change the view. Others are ignored silently.
        /// CurrentView is replaced before the item hears it was selected, so the item's handler
        /// runs with its view already current.
        /// </summary>
        private void LeftMenuSelectedItemChange(IMainMenuItem menuItem, SelectedType selectedType = SelectedType.UserAction)
        {
            if (this.IsBusyForSelected())
                return;
            var mainViewModel = menuItem as IMainViewModel;
            if (mainViewModel != null)
            {
                this.CurrentView = mainViewModel.ViewCore;
                mainViewModel.SelectedMenuItem(selectedType);
                this.RaisePropertyChanged("9WqVbIkFCkQ4Wji75PNHWa/EzUHdIlGN+Iy4DZjFiyo=");
            }
        }

        /// <summary>
        /// The command's version skips the IsActivated check and passes no step, so it opens even
        /// after activation. The flag handling is the same as the public overload.
        /// </summary>
        private void ShowActivation(object obj)
        {
            try
            {
                this._isShowTrialAction = true;
                var activationView = new UniversalActivationView();
                IUniversalActivationViewModel dataContext = activationView.DataContext as UniversalActivationViewModel;
                if (dataContext != null)
                {
                    dataContext.SetNewWindows(ScreensAnalytics.MainWindow, ScreensAnalytics.StandardMainActivation.ToString());
                    activationView.Owner = MainWindowHelper.Current.MainShellView;
                    activationView.ShowDialog();
                }
            }
            catch (Exception)
            { }
            finally
            {
                this._isShowTrialAction = false;
            }
        }

        private void ShowDebugMode(object obj)
        {
            this.DebugModeOperation.ShowDebugModeWindow();
        }

        private void ShowHelpWindows(object obj)
        {
            // The event is tagged with the current screen, so a menu item must already be
            // selected.
            AnalyticsTracker.Current.SendEvent(this.GetScreensAnalytics(), CategoryAnalytics.HelpWindow, ActionAnalytics.OpenWindow);
            this._helpViewModel.Show();
        }

        private void ShowOption(object obj)
        {
            // The preferences screen is reported before the modal dialog opens. After the dialog
            // closes, Other is reported with the true flag.
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.PreferencesWindow);
            AnalyticsTracker.Current.SendEvent(this.GetScreensAnalytics(), CategoryAnalytics.PreferencesWindows, ActionAnalytics.OpenWindow);
            this._container.Resolve<PreferencesView>().ShowDialog();
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.Other, true);
        }
    }
}
