/*
 * Backs the preferences window: the constructor clones the user settings and reminder settings
 * into their TempCurrent objects, builds the list of installed languages, and starts watching the
 * reminder settings file. The window's controls edit the TempCurrent objects. OK compares each
 * TempCurrent value with Current, sends one analytics event per difference, fills Current from
 * TempCurrent, saves it, sends a custom command to the update service, and then writes the
 * reminder flags. Cancel, Escape and the close command only close the window. The Closed handler
 * then restores the interface language captured at construction unless OK set _doNotSaveLanguage
 * first. The update button shows a modal updater whose install action shuts the application down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CleanMyPC.Common;
using CleanMyPC.Updates;
using CleanMyPC.Windows;
using Common;
using DevMateKit.DMUpdates.API;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using ReminderSystem.Reminders;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Application = System.Windows.Application;

namespace CleanMyPC.ViewModel.HelpControls
{
    /// <summary>
    /// View model for the preferences window. It shares state through static members (UserSettings,
    /// ReminderSettingsGhost, AnalyticsTracker, LanguageManager), so only one preferences window
    /// should be editing them at a time.
    /// </summary>
    internal sealed class PreferencesViewModel : ViewModelBase, IPreferencesViewModel
    {
        private long _advancedRecycleMonitorSize;

        /// <summary>
        /// Stored from the constructor; no member of this class reads it.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Bound list of language settings, replaced by the dispatched step at the end of
        /// GetLanguages; it stays empty when there is no WPF Application.
        /// </summary>
        private List<LocaleViewModel> _languages = new List<LocaleViewModel>();
        private ICommand _closeWindowCommand;
        private ICommand _okBtnCommand;
        private ICommand _cancelBtnCommand;
        private ICommand _ignorBtnCommand;
        private ICommand _updateBtnCommand;
        /// <summary>
        /// Watches the reminder settings file so edits written by other code are reloaded into the
        /// window; disposed by the close command.
        /// </summary>
        private FileSystemWatcher _watcher;
        /// <summary>
        /// Set by OK just before it closes the window, so the Closed handler keeps the newly chosen
        /// language instead of restoring the old one.
        /// </summary>
        private bool _doNotSaveLanguage;
        /// <summary>
        /// Interface language at the moment the window opened; the Closed handler puts it back when
        /// the window is left without OK.
        /// </summary>
        private string _currentLanguage;

        /// <summary>
        /// Full reminder list, including the SpeedFan entry that the public property hides from the
        /// view.
        /// </summary>
        private List<ReminderSettingsForType> _reminderSettingsForTypes = new List<ReminderSettingsForType>();

        /// <summary>
        /// Candidate language codes. GetLanguages uses only the keys; the display names it stores
        /// come from AppLocale, not from these values.
        /// </summary>
        private Dictionary<string, string> _allLanguageList = new Dictionary<string, string>
        {
            { "en", "English (United States)" },
            { "zh", "简体中文" },
            { "fr", "Français" },
            { "th", "ภาษาไทย" },
            { "hu", "Magyar" },
            { "it", "Italiano" },
            { "ja", "日本語" },
            { "km", "ភាសាខ្មែរ" },
            { "pl", "polski" },
            { "ru", "русский" },
            { "es", "Español" },
            { "vi", "Tiếng Việt" }
        };

        /// <summary>
        /// Placeholder until the constructor calls GetLanguages, which replaces it with the
        /// languages found on disk.
        /// </summary>
        private Dictionary<string, string> _languageList = new Dictionary<string, string>
        {
            { "en", "English (United States)" }
        };

        /// <summary>
        /// Sets up the commands, takes the working copies and the language list, and starts the
        /// watcher last, so a file change can only reload reminders after TempCurrent already
        /// exists.
        /// </summary>
        public PreferencesViewModel(IUnityContainer container)
        {
            _container = container;

            CloseWindowCommand = new CommandModel(CloseWindowsCommand);
            OkBtnCommand = new CommandModel(OkBtn_OnClick);
            CancelBtnCommand = new CommandModel(CancelBtn_OnClick);
            IgnorBtnCommand = new CommandModel(IgnorBtn_OnClick);
            UpdateBtnCommand = new CommandModel(UpdateBtn_OnClick);

            UserSettings.TempCurrent = UserSettings.Current.Clone();
            // Captured before any edit, so the Closed handler can tell whether the language was
            // changed while the window was open.
            _currentLanguage = UserSettings.Current.InterfaceLanguage;
            
            // TempCurrent is given a copy of Current, so OK can compare the two and Cancel leaves
            // Current as it was. TempCurrentChanged starts false so that OK writes reminders only
            // after DisabledByUserChanged has fired.
            ReminderSettingsGhost.TempCurrent = ReminderSettingsGhost.Current.Clone();
            ReminderSettingsGhost.TempCurrentChanged = false;
            
            // Runs after UserSettings.TempCurrent is assigned, because the dispatched part of
            // GetLanguages reads TempCurrent.LanguageSettings.
            GetLanguages();
            ReminderSettingsForTypes = ReminderSettingsGhost.TempCurrent.TypedSettings;

            // Only last-write changes to the one reminder settings file in the save directory
            // raise events.
            _watcher = new FileSystemWatcher
            {
                Path = ReminderSettings.PathToSaveDir,
                NotifyFilter = NotifyFilters.LastWrite,
                Filter = ReminderSettings.FileName,
                EnableRaisingEvents = true
            };

            _watcher.Changed += OnChanged;
        }

        /// <summary>
        /// FileSystemWatcher raises Changed on a thread-pool thread, not the UI thread. Reloading
        /// replaces TempCurrent, so unsaved reminder toggles made in the window are discarded and
        /// the view is rebound to the reloaded list.
        /// </summary>
        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            // The watcher filter already selects this file; the name check guards against any
            // other name reaching the handler.
            if (e.Name == ReminderSettings.FileName)
            {
                // Current is invalidated first so the clone below is taken from the state just
                // written to disk rather than from the values loaded earlier.
                ReminderSettingsGhost.Current.Invalidate();

                ReminderSettingsGhost.TempCurrent = ReminderSettingsGhost.Current.Clone();
                ReminderSettingsForTypes = ReminderSettingsGhost.TempCurrent.TypedSettings;
            }
        }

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
        public ICommand CancelBtnCommand
        {
            get { return _cancelBtnCommand; }
            set
            {
                _cancelBtnCommand = value;
                RaisePropertyChanged("CancelBtnCommand");
            }
        }
        public ICommand IgnorBtnCommand
        {
            get { return _ignorBtnCommand; }
            set
            {
                _ignorBtnCommand = value;
                RaisePropertyChanged("IgnorBtnCommand");
            }
        }
        public ICommand UpdateBtnCommand
        {
            get { return _updateBtnCommand; }
            set
            {
                _updateBtnCommand = value;
                RaisePropertyChanged("UpdateBtnCommand");
            }
        }

        public List<LocaleViewModel> Languages
        {
            get { return _languages; }
            set
            {
                _languages = value;
                RaisePropertyChanged("Languages");
            }
        }
        
        public Dictionary<string, string> LanguageList
        {
            get { return _languageList; }
            set
            {
                _languageList = value;
                RaisePropertyChanged("LanguageList");
            }
        }

        /// <summary>
        /// Each read builds a new filtered list, so adding or removing items in the returned list
        /// does not change the stored list. SpeedFan is left out of the view here, yet OK still
        /// checks it for analytics.
        /// </summary>
        public List<ReminderSettingsForType> ReminderSettingsForTypes
        {
            get { return _reminderSettingsForTypes.Where(item => item.CurrentType != ReminderType.SpeedFan).ToList(); }
            set
            {
                _reminderSettingsForTypes = value;
                RaisePropertyChanged("ReminderSettingsForTypes");
            }
        }

        #region Event's methods

        /// <summary>
        /// SelectionChanged bubbles up from selectors nested inside the tabs, so only an added item
        /// that is a TabItem counts. Tabs whose Name matches none of the five cases send no event.
        /// </summary>
        public void TabCtrlMain_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                var added = e.AddedItems[0] as TabItem;
                if (added != null)
                {
                    var tabItemName = added.Name;
                    switch (tabItemName)
                    {
                        case "General":
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                                CategoryAnalytics.PreferencesWindow,
                                ActionAnalytics.PreferencesTabMenuClick, "General");
                            break;
                        case "Language":
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                                CategoryAnalytics.PreferencesWindow,
                                ActionAnalytics.PreferencesTabMenuClick, "Language");
                            break;
                        case "Advanced":
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                                CategoryAnalytics.PreferencesWindow,
                                ActionAnalytics.PreferencesTabMenuClick, "Advanced");
                            break;
                        case "Reminders":
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                                CategoryAnalytics.PreferencesWindow,
                                ActionAnalytics.PreferencesTabMenuClick, "Reminders");
                            break;
                        case "Privacy":
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                                CategoryAnalytics.PreferencesWindow,
                                ActionAnalytics.PreferencesTabMenuClick, "Privacy");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// DragMove lets the borderless window be moved by dragging anywhere on it; WPF allows it
        /// only while the left button is held, which this handler for a left-button press ensures.
        /// </summary>
        public void PreferencesView_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as Window)?.DragMove();
        }
        
        /// <summary>
        /// Escape closes the window the same way Cancel does: nothing is copied into Current and
        /// the Closed handler restores the language.
        /// </summary>
        public void PreferencesView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                (sender as Window)?.Close();
            }
        }

        public void PreferencesView_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        public void PreferencesView_OnInitialized(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// The only place that sets TempCurrentChanged; OK writes reminder settings only after this
        /// has fired for some reminder toggle.
        /// </summary>
        public void DisabledByUserChanged(object sender, RoutedEventArgs e)
        {
            ReminderSettingsGhost.TempCurrentChanged = true;
        }
        
        /// <summary>
        /// Runs on every close path. Example: opened in "en", the combo box changed the language to
        /// "fr", then Cancel is clicked; "fr" differs from "en" and _doNotSaveLanguage is false, so
        /// "en" is put back and the language event is raised so the UI switches back.
        /// </summary>
        public void PreferencesView_OnClosed(object sender, EventArgs e)
        {
            if (UserSettings.Current.InterfaceLanguage != _currentLanguage)
            {
                if (!_doNotSaveLanguage)
                {
                    UserSettings.Current.InterfaceLanguage = _currentLanguage;
                    LanguageManager.Current?.RaiseLanguageEvent();
                }
            }
        }

        /// <summary>
        /// Raises the language event on each selection so the UI previews the chosen language at
        /// once; the Closed handler undoes the preview when OK was not used.
        /// </summary>
        public void LangCBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LanguageManager.Current?.RaiseLanguageEvent();
        }

        #endregion

        #region Commands handling.

        /// <summary>
        /// Closes the window passed as the command parameter, if any, and disposes the watcher even
        /// when no window was passed.
        /// </summary>
        private void CloseWindowsCommand(object obj)
        {
            var window = obj as Window;
            if (window != null)
            {
                window.Close();
            }

            _watcher?.Dispose();
        }

        /// <summary>
        /// Sends the click event, asks the update framework to check, then blocks in the modal
        /// update window. The last-check date is written only after that window returns.
        /// </summary>
        private void UpdateBtn_OnClick(object obj)
        {          
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow, CategoryAnalytics.PreferencesWindow,
                ActionAnalytics.CheckUpdatesClick, "");
            DevMateCmpc.Current.CheckUpdates();
            RunUpdateWindow();
            
            UserSettings.Current.PrivacyLastCheckDate = DateTime.Now;
        }

        /// <summary>
        /// Static so it can be used without a preferences window. The update arguments and the
        /// pre-start action are written to static framework settings before the window is built, so
        /// the window and the updater see them.
        /// </summary>
        internal static void RunUpdateWindow()
        {
            var registryHelper = new RegistryHelper();
            RegistryKey cpmpcInformationSubKey = null;
            var currentVersionString = string.Empty;

            try
            {
                // Any exception while opening the key or reading the value is logged and
                // swallowed, which leaves the string empty.
                cpmpcInformationSubKey = registryHelper.rkHKLM.OpenSubKey(Constants.CpmpcPath, true);
                if (cpmpcInformationSubKey != null)
                {
                    currentVersionString = Convert.ToString(cpmpcInformationSubKey.GetValue("InstalledVersion"));
                }
            }
            catch (Exception)
            {
                Logger.Log(DateTime.Now, "Error in RunUpdateWindow()");
            }

            // A missing key, a failed read or an empty value falls back to "en" for the /language
            // argument.
            if (string.IsNullOrEmpty(currentVersionString))
            {
                currentVersionString = "en";
            }

            DMUpdatesFrameworkSettings.UpdateArguments = string.Format(
                " /language={0}",
                currentVersionString);
            
            // The same shutdown routine is given both as the framework's pre-start action and as
            // the window's install callback.
            DMUpdatesFrameworkSettings.ActionBeforeStartUpdater = () =>
            {
                InstallUpdate();
            };

            var dmUpdateWindow = new DMUpdatesWindow(null, InstallUpdate, null, ScreensAnalytics.PreferencesWindow, false)
            {
                BigIconSource =
                    new BitmapImage(new Uri(@"pack://application:,,,/Resources/DeviceExtensionsWindow.png"))
            };
            
            // ShowDialog blocks until the update window closes; its result is not used.
            var result = dmUpdateWindow.ShowDialog();
        }

        private static void InstallUpdate()
        {
            // Ends the WPF application. It is used so the running program exits before the updater
            // starts installing.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Opens the blacklist editor as a modal child of the preferences window passed in; with no
        /// window parameter nothing happens.
        /// </summary>
        private void IgnorBtn_OnClick(object obj)
        {
            var popupBlackListWindow = obj as Window;
            if (popupBlackListWindow != null)
            {
                var blackListWindow = new BlackListWindow {Owner = popupBlackListWindow};
                var result = blackListWindow.ShowDialog();
            }
        }

        private void CancelBtn_OnClick(object obj)
        {
            var window = obj as Window;
            window?.Close();
        }

        /// <summary>
        /// Order matters here: every analytics comparison reads the old values in Current, so it
        /// has to run before TempCurrent is copied into Current. Nothing happens unless the window
        /// is passed as the command parameter.
        /// </summary>
        private void OkBtn_OnClick(object obj)
        {
            var popupSettingsWindow = obj as Window;
            if (popupSettingsWindow != null)
            {
                // Set before Close so the Closed handler sees that OK was used and does not
                // restore the old language.
                _doNotSaveLanguage = true;

                #region Analytics

                // Reminders are matched by type. A type missing from Current, or one with no
                // analytics action in the switch, sends nothing. Example: MalwareScan going from
                // enabled to disabled sends MalwareScanPreferenceDeside with "Disable".
                foreach (var tempReminder in ReminderSettingsGhost.TempCurrent.TypedSettings)
                {
                    var currentReminder = ReminderSettingsGhost.Current.TypedSettings.FirstOrDefault(
                        item => item.CurrentType == tempReminder.CurrentType);

                    if (currentReminder != null && 
                        currentReminder.IsDisabledByUser != tempReminder.IsDisabledByUser)
                    {
                        var action = ActionAnalytics.NoEvent;
                        switch (tempReminder.CurrentType)
                        {
                            case ReminderType.RamReboot:
                                action = ActionAnalytics.RamRebootPreferenceDeside;
                                break;
                            case ReminderType.MalwareScan:
                                action = ActionAnalytics.MalwareScanPreferenceDeside;
                                break;
                            case ReminderType.Tuning:
                                action = ActionAnalytics.TuningPreferenceDeside;
                                break;
                            case ReminderType.Clean:
                                action = ActionAnalytics.CleanPreferenceDeside;
                                break;
                            case ReminderType.LowerCPU:
                                action = ActionAnalytics.LowerCPUPreferenceDeside;
                                break;
                            case ReminderType.SpeedFan:
                                action = ActionAnalytics.SpeedFanPreferenceDeside;
                                break;
                        }

                        if (action != ActionAnalytics.NoEvent)
                        {
                            if (tempReminder.IsDisabledByUser)
                            {
                                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                                    CategoryAnalytics.PreferencesWindow, action, "Disable");
                            }
                            else
                            {
                                AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                                    CategoryAnalytics.PreferencesWindow, action, "Enable");
                            }
                        }
                    }
                }

                // The tracker flag is turned on before the Enable event is sent; the Disable path
                // sends the event and leaves the flag as it is here.
                if (UserSettings.TempCurrent.PrivacyShareSystemInfo != UserSettings.Current.PrivacyShareSystemInfo)
                {
                    if (UserSettings.TempCurrent.PrivacyShareSystemInfo)
                    {
                        AnalyticsTracker.Current.PrivacyShareSystemInfo = true;
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.ShareSystemInfoPreferenceDeside, "Enable");
                    }
                    else
                    {
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.ShareSystemInfoPreferenceDeside, "Disable");
                    }
                }

                if (UserSettings.TempCurrent.PrivacyCheckForUpdatesAutomatically != UserSettings.Current.PrivacyCheckForUpdatesAutomatically)
                {
                    if (UserSettings.TempCurrent.PrivacyCheckForUpdatesAutomatically)
                    {
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.CheckForUpdatesPreferenceDeside,
                            "Enable");
                        // This writes the update-check setting through its own save routine on
                        // Current, before Current is filled from TempCurrent below.
                        UserSettings.Current.CheckForUpdatesAutomaticallySave(true);
                    }
                    else
                    {
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.CheckForUpdatesPreferenceDeside,
                            "Disable");
                        UserSettings.Current.CheckForUpdatesAutomaticallySave(false);
                    }
                }

                if (UserSettings.TempCurrent.AutomaticCleanSystemJunk != UserSettings.Current.AutomaticCleanSystemJunk)
                {
                    if (UserSettings.TempCurrent.AutomaticCleanSystemJunk)
                    {
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.AutomaticCleanSystemJunkPreferenceDeside,
                            "Enable");
                    }
                    else
                    {
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.AutomaticCleanSystemJunkPreferenceDeside,
                            "Disable");
                    }
                }

                if (UserSettings.TempCurrent.EnableSecureEraseDropAgent != UserSettings.Current.EnableSecureEraseDropAgent)
                {
                    if (UserSettings.TempCurrent.EnableSecureEraseDropAgent)
                    {
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.EnableSecureEraseDropAgentPreferenceDeside,
                            "Enable");
                    }
                    else
                    {
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.EnableSecureEraseDropAgentPreferenceDeside,
                            "Disable");
                    }
                }

                if (UserSettings.TempCurrent.EnableSounds != UserSettings.Current.EnableSounds)
                {
                    if (UserSettings.TempCurrent.EnableSounds)
                    {
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.EnableSoundsPreferenceDeside,
                            "Enable");
                    }
                    else
                    {
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.EnableSoundsPreferenceDeside,
                            "Disable");
                    }
                }

                // The size is stored in bytes and reported in whole megabytes. Example: 5242880
                // bytes gives 5.0, sent as 5. Any failure in the conversion or the send is
                // ignored, so it cannot stop OK from saving.
                if (UserSettings.TempCurrent.AdvancedRecycleMonitorSize != UserSettings.Current.AdvancedRecycleMonitorSize)
                {
                    try
                    {
                        var value = ConvertBytesToMegabytes(UserSettings.TempCurrent.AdvancedRecycleMonitorSize);
                        AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                            CategoryAnalytics.PreferencesWindow, ActionAnalytics.AdvancedRecycleMonitorSizePreferenceDeside,
                            null, Convert.ToInt32(value));
                    }
                    catch
                    {
                        
                    }
                }
                
                // Sent only when the language in TempCurrent differs from Current; the label is
                // the value held in Current at this point.
                if (UserSettings.TempCurrent.InterfaceLanguage != UserSettings.Current.InterfaceLanguage)
                {
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow, CategoryAnalytics.PreferencesWindow,
                        ActionAnalytics.LanguagePreferenceDeside, UserSettings.Current.InterfaceLanguage);
                }

                // Language entries are matched by Name. Each entry whose IsChecked differs sends
                // an enable or a disable event carrying that name.
                foreach (var tempCurrentLanguageSetting in UserSettings.TempCurrent.LanguageSettings)
                {
                    var currentLanguageSetting = UserSettings.Current.LanguageSettings.FirstOrDefault(
                        item => item.Name == tempCurrentLanguageSetting.Name);

                    if (currentLanguageSetting != null &&
                        tempCurrentLanguageSetting.IsChecked != currentLanguageSetting.IsChecked)
                    {
                        if (tempCurrentLanguageSetting.IsChecked)
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                                CategoryAnalytics.PreferencesWindow, ActionAnalytics.LanguagesPreferenceDeside,
                                tempCurrentLanguageSetting.Name);
                        }
                        else
                        {
                            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.PreferencesWindow,
                                CategoryAnalytics.PreferencesWindow, ActionAnalytics.LanguagesPreferenceDisableDeside,
                                tempCurrentLanguageSetting.Name);
                        }
                    }
                }

                #endregion

                // Fills Current from TempCurrent and then saves it. From here on the
                // Current-versus-TempCurrent checks above would find no differences.
                UserSettings.TempCurrent.Clone(UserSettings.Current);
                UserSettings.Current.Save(true);

                try
                {
                    // 128 is the lowest value Windows accepts as a custom service command. A
                    // missing or stopped service throws, and that exception is ignored so the
                    // window still closes.
                    var sc = new ServiceController(Constants.UpdateManagerServiceName);
                    sc.ExecuteCommand(128);
                }
                catch (Exception)
                {
                }

                // Only the IsDisabledByUser flags are copied into Current before it is saved;
                // other reminder fields in TempCurrent are not written.
                if (ReminderSettingsGhost.TempCurrentChanged)
                {
                    var current = ReminderSettingsGhost.Current;
                    ReminderSettingsGhost.CopyIsDisabledByUser(ReminderSettingsGhost.TempCurrent, current);
                    var isSave = current.Save();
                }

                popupSettingsWindow.Close();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Float division. Example: 1572864 bytes gives 1.5; Convert.ToInt32 rounds half to even,
        /// so 1.5 is sent as 2 and 2.5 as 2.
        /// </summary>
        private double ConvertBytesToMegabytes(long bytes)
        {
            return (bytes / 1024f) / 1024f;
        }

        /// <summary>
        /// Fills _languageList directly without raising change notification, which is enough when
        /// called from the constructor. The default system language is always listed. Every other
        /// key is listed only when its language file exists at UriLanguageFiles + key +
        /// LanguagePath, and a key that matches no AppLocale constant is skipped. Dictionary.Add
        /// throws on a duplicate key, so the keys in _allLanguageList must stay distinct.
        /// </summary>
        private void GetLanguages()
        {
            _languageList = new Dictionary<string, string>();

            foreach (var item in _allLanguageList)
            {
                // The system default is added without checking for a file, using AppLocale's
                // default name.
                if (item.Key == AppLocale.DefaultSystemLanguage)
                {
                    _languageList.Add(AppLocale.DefaultSystemLanguage, AppLocale.DefaultSystemLanguageName);
                }
                else
                {
                    if (File.Exists(AppLocale.UriLanguageFiles + item.Key + AppLocale.LanguagePath))
                    {
                        if (item.Key == AppLocale.en)
                        {
                            _languageList.Add(AppLocale.en, AppLocale.enName);
                        }
                        else if (item.Key == AppLocale.zh)
                        {
                            _languageList.Add(AppLocale.zh, AppLocale.zhName);
                        }
                        else if (item.Key == AppLocale.fr)
                        {
                            _languageList.Add(AppLocale.fr, AppLocale.frName);
                        }
                        else if (item.Key == AppLocale.th)
                        {
                            _languageList.Add(AppLocale.th, AppLocale.thName);
                        }
                        else if (item.Key == AppLocale.hu)
                        {
                            _languageList.Add(AppLocale.hu, AppLocale.huName);
                        }
                        else if (item.Key == AppLocale.it)
                        {
                            _languageList.Add(AppLocale.it, AppLocale.itName);
                        }
                        else if (item.Key == AppLocale.ja)
                        {
                            _languageList.Add(AppLocale.ja, AppLocale.jaName);
                        }
                        else if (item.Key == AppLocale.km)
                        {
                            _languageList.Add(AppLocale.km, AppLocale.kmName);
                        }
                        else if (item.Key == AppLocale.pl)
                        {
                            _languageList.Add(AppLocale.pl, AppLocale.plName);
                        }
                        else if (item.Key == AppLocale.ru)
                        {
                            _languageList.Add(AppLocale.ru, AppLocale.ruName);
                        }
                        else if (item.Key == AppLocale.es)
                        {
                            _languageList.Add(AppLocale.es, AppLocale.esName);
                        }
                        else if (item.Key == AppLocale.vi)
                        {
                            _languageList.Add(AppLocale.vi, AppLocale.viName);
                        }
                    }
                }
            }

            // Without a WPF Application there is no dispatcher, and Languages stays empty.
            if (Application.Current != null)
            {
                // Queued at DataBind priority, so the bound list is replaced after the constructor
                // returns rather than during it. Any exception inside is swallowed.
                var result = Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.DataBind,
                    new Action(() =>
                    {
                        try
                        {
                            // Clears the initial list before the property is pointed at
                            // TempCurrent.LanguageSettings; the assignment raises change
                            // notification so the view rebinds.
                            Languages.Clear();

                            if (UserSettings.TempCurrent != null)
                            {
                                Languages = UserSettings.TempCurrent.LanguageSettings;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }));
            }
        }

        #endregion
    }
}
