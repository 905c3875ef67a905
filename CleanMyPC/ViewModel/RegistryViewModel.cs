/*
 * Scanning and cleaning share the RegistryErrors collection and both end by refreshing the
 * left-menu text. Initialize runs on the first selection and opens the tutorial view. ScanAction
 * replaces the list with fresh results and moves to the main view. CleanAction takes the checked
 * items, stops at the activation window on a copy that is not activated, and otherwise deletes
 * them, records the totals in the user settings, drops them from the list and moves to the
 * completed view.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CleanMyPC.Common;
using CleanMyPC.HelpControls;
using CleanMyPC.View.Activation;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// Left-menu module that scans the registry for entries pointing at files that no longer
    /// exist (uninstall and startup entries) and cleans the checked ones. Cleaning needs an
    /// activated copy; otherwise the activation window opens and nothing is cleaned.
    /// </summary>
    internal sealed class RegistryViewModel : MainMenuItem, IRegistryViewModel, IMainViewModel
    {
        /// <summary>
        /// A scan replaces this collection through the setter. A clean removes items from it in
        /// place, so unchecked entries stay listed.
        /// </summary>
        private ObservableCollection<RegistryErrorItem> registryErrors = new ObservableCollection<RegistryErrorItem>();

        /// <summary>
        /// Set only while the activation window is open.
        /// </summary>
        private volatile bool isShowTrialAction;

        public RegistryViewModel()
        {
            NameItem = "Registry Maintenance";
            ItemDescription = "Fixes registry entries that point at programs and files that no longer exist.";
            IconFile = "Images/registry.png";

            ScanCommand = new CommandModel(ScanAction);
            CleanCommand = new CommandModel(CleanAction);
        }

        #region Properties

        public ObservableCollection<RegistryErrorItem> RegistryErrors
        {
            get { return registryErrors; }
            // Raising the change lets the bound list switch to the new collection that each scan
            // creates.
            private set
            {
                registryErrors = value;
                RaisePropertyChanged("RegistryErrors");
            }
        }

        public ICommand ScanCommand { get; private set; }

        public ICommand CleanCommand { get; private set; }

        #endregion

        #region Implementation of IMainViewModel

        public IMainView ViewCore { get; set; }

        public bool IsShowTrialAction
        {
            get { return isShowTrialAction; }
            set { isShowTrialAction = value; }
        }

        public void Initialize()
        {
            // Runs once; later selections only send analytics.
            if (IsInitialize) return;
            IsInitialize = true;

            // These are set only on the first run, before any scan, so the tutorial is what the
            // module first shows.
            HelpView = new RegistryHelp();

            RunTutorialViewAnimation = true;
            ModuleViewNavigate = ModuleView.TutorialView;
        }

        public void SelectedMenuItem(SelectedType selectedType)
        {
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.RegistryMaintenance, true);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.RegistryMaintenance, CategoryAnalytics.RegistryMaintenance, ActionAnalytics.Leftmenu);
            Initialize();
        }

        #endregion

        /// <summary>
        /// Lists every broken entry, checked, and shows the list.
        /// </summary>
        private void ScanAction(object obj)
        {
            // A new collection is built rather than the old one cleared, so unchecks from an
            // earlier scan do not carry over. FindBrokenEntries runs inside this call, so progress
            // is set straight to 100 once it returns.
            RegistryErrors = new ObservableCollection<RegistryErrorItem>(RegistryHelper.FindBrokenEntries().Select(error => new RegistryErrorItem(error)));
            ProgressValue = 100;
            UpdateLeftPanel();

            RunMainViewAnimation = true;
            ModuleViewNavigate = ModuleView.MainView;
        }

        /// <summary>
        /// Deletes the checked entries and counts them into the settings' registry statistics.
        /// Without activation only the activation window opens.
        /// </summary>
        private void CleanAction(object obj)
        {
            // ToList takes a snapshot because the loop below removes these items from
            // RegistryErrors. With nothing checked, the method returns before the activation
            // check, so no window opens.
            var entries = RegistryErrors.Where(item => item.IsChecked).ToList();
            if (entries.Count == 0) return;

            if (!ActivationApp.IsActivated)
            {
                ShowActivation(entries.Count);
                return;
            }

            // The total accumulates and the last count is replaced: cleaning 3 and then 5 entries
            // leaves a total of 8 and a last count of 5.
            int cleaned = RegistryHelper.DeleteEntries(entries.Select(item => item.Error));
            var settings = UserSettings.Current;
            settings.RegistryTotalCleaned += cleaned;
            settings.RegistryLastTimeCleaned = cleaned;
            settings.Save();

            // Every checked item leaves the list whatever count DeleteEntries returned.
            foreach (var item in entries)
                RegistryErrors.Remove(item);
            ProgressValue = 100;
            UpdateLeftPanel();

            RunCompletedViewAnimation = true;
            ModuleViewNavigate = ModuleView.CompletedView;
        }

        private void ShowActivation(int errorsCount)
        {
            try
            {
                // The flag is raised before the window is built, and the finally block clears it
                // even if building or showing the window throws. The catch lets CleanAction return
                // normally.
                isShowTrialAction = true;
                var view = new UniversalActivationView();
                var ctx = view.DataContext as UniversalActivationViewModel;
                // If the view's DataContext is not that view model, no dialog is shown.
                if (ctx != null)
                {
                    ctx.SetNewWindows(ScreensAnalytics.ActivationRegistry
                        , ScreensAnalytics.RegistryMaintenance.ToString()
                        , UniversalActivationStep.Activation
                        , UniversalActivationType.RegistryBefore
                        , UniversalActivationTime.None
                        , errorsCount);
                    // Owning the dialog keeps it above the main shell. ShowDialog blocks here
                    // until the dialog closes.
                    view.Owner = MainWindowHelper.Current.MainShellView;
                    view.ShowDialog();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                isShowTrialAction = false;
            }
        }

        private void UpdateLeftPanel()
        {
            // The locale's word is used, or "errors" if it has none: 12 items give "12 errors".
            InfoTextItem = RegistryErrors.Count + " " + (Locale.Current.RegistryItems ?? "errors");
        }
    }
}
