/*
 * Backs a debug settings window whose options feed a working DebugSettings copy, which
 * ExectuteState compares with a baseline copy to pick a DebugModeState; that state in turn sets
 * the confirm and cancel button labels and visibility. LoadDebugModeSettings reads the baseline
 * from a binary file, creating the file with defaults if it is missing, and copies it into the
 * backing fields, the working copy, the baseline and the IDebugModeOperation load properties.
 * Confirm writes the working copy back, refreshes the baseline and operation values, and may
 * restart the application. Cancel either closes the window or restores every option from the
 * baseline. Tutorial flags go straight to and from the registry, and other commands launch helper
 * processes or call resolved services.
 */
using Microsoft.Practices.Unity;
using Alvario.Common;
using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Utilities;
using Alvario.Infrastructure.WindowsHelper;
using Alvario.Modules.DebugMode.Interfaces;
using Alvario.Modules.DebugMode.View;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Alvario.Modules.DebugMode.ViewModel
{
    /// <summary>
    /// Until LoadDebugModeSettings runs, the working and baseline copies are both newly constructed
    /// DebugSettings objects, so change detection compares their initial values.
    /// </summary>
    internal class DebugModeViewModel : ViewModelBase, IDebugModeViewModel
    {
        private readonly IUnityContainer _container;
        /// <summary>
        /// Receives loaded and saved values through its Load* properties, and live GA log toggles
        /// through SetGaLog.
        /// </summary>
        private IDebugModeOperation _debugModeOperation;

        #region Properties

        private bool _isInitialize;

        private string _gaCode;
        public string GaCode
        {
            get { return _gaCode; }
            set
            {
                _gaCode = value;
                RaisePropertyChanged(L.L156607242("段粍殂粉461龤"));
                // Mirrors the value into the working copy before ExectuteState, so the comparison
                // with the baseline sees it. The state is recomputed even when the value did not
                // change. A changed code alone asks for SaveChange, and it asks for a restart only
                // while IsUseGaCode is true.
                _debugSettings.GaCode = GaCode;
                ExectuteState();
            }
        }


        private bool _isUseGaCode;
        public bool IsUseGaCode
        {
            get { return _isUseGaCode; }
            set
            {
                _isUseGaCode = value;
                RaisePropertyChanged(L.L156607242("段粍段Ga龃牭唳560"));
                // Any change to this flag makes ExectuteState choose SaveChangeAndRestart.
                _debugSettings.IsUseGaCode = IsUseGaCode;
                ExectuteState();
            }
        }


        private string _mixpanelCode;
        public string MixpanelCode
        {
            get { return _mixpanelCode; }
            set
            {
                _mixpanelCode = value;
                RaisePropertyChanged(L.L156607242("朗洩牭唳"));
                // Like GaCode, a changed code asks for a restart only while IsUseMixpanelCode is
                // true; otherwise it asks for SaveChange.
                _debugSettings.MixpanelCode = MixpanelCode;
                ExectuteState();
            }
        }


        private bool _isUseMixpanelCode;
        public bool IsUseMixpanelCode
        {
            get { return _isUseMixpanelCode; }
            set
            {
                _isUseMixpanelCode = value;
                RaisePropertyChanged(L.L156607242("朗洩牭唳牬牭唳"));
                // Any change to this flag requires SaveChangeAndRestart.
                _debugSettings.IsUseMixpanelCode = IsUseMixpanelCode;
                ExectuteState();
            }
        }

        private bool _isEnableGaLog;
        public bool IsEnableGaLog
        {
            get { return _isEnableGaLog; }
            set
            {
                _isEnableGaLog = value;
                RaisePropertyChanged(L.L156607242("段粍Ga牭庞"));
                _debugSettings.IsEnableGaLog = IsEnableGaLog;
                // Applied through the operation object at once, ahead of any save, so the switch
                // takes effect while still unsaved. Cancelling sets this property back and so
                // calls SetGaLog again with the baseline value.
                _debugModeOperation.SetGaLog(value);
                ExectuteState();
            }
        }

        private bool _isCrashMe;

        public bool IsCrashMe
        {
            get { return _isCrashMe; }
            set
            {
                _isCrashMe = value;
                RaisePropertyChanged(L.L156607242("粗木烟庞"));
                // Stored and compared only; a change asks for SaveChange, not a restart.
                _debugSettings.IsCrashMe = IsCrashMe;
                ExectuteState();
            }
        }

        private bool _isEnableDataHubLog;
        public bool IsEnableDataHubLog
        {
            get { return _isEnableDataHubLog; }
            set
            {
                _isEnableDataHubLog = value;
                RaisePropertyChanged(L.L156607242("段粍念煦牭庞"));
                // A change here asks for SaveChange only.
                _debugSettings.IsEnableDataHubLog = IsEnableDataHubLog;
                ExectuteState();
            }
        }

        private bool _isEnableMixpanelLog;
        public bool IsEnableMixpanelLog
        {
            get { return _isEnableMixpanelLog; }
            set
            {
                _isEnableMixpanelLog = value;
                RaisePropertyChanged(L.L156607242("段粍朗洩牭庞"));
                // A change here asks for SaveChange only.
                _debugSettings.IsEnableMixpanelLog = IsEnableMixpanelLog;
                ExectuteState();
            }
        }

        private bool _isTestUpdate;
        public bool IsTestUpdate
        {
            get { return _isTestUpdate; }
            set
            {
                _isTestUpdate = value;
                RaisePropertyChanged(L.L156607242("粗眨龠牭吹"));
                // A change here asks for SaveChange only.
                _debugSettings.IsTestUpdate = IsTestUpdate;
                ExectuteState();
            }
        }

        private bool _isShowHideDebugMode;
        public bool IsShowHideDebugMode
        {
            get { return _isShowHideDebugMode; }
            set
            {
                _isShowHideDebugMode = value;
                // Display-only flag set by Show; it is not copied into the settings and does not
                // trigger ExectuteState.
                RaisePropertyChanged(L.L156607242("粗匼匦木匼力匼厾砤牭吹刭"));
            }
        }

        private bool _isFakeClean;

        public bool IsFakeClean
        {
            get { return _isFakeClean; }
            set
            {
                _isFakeClean = value;
                RaisePropertyChanged(L.L156607242("段粍段匼叝匼叉匼叟庞"));
                // Any change to this flag requires SaveChangeAndRestart in ExectuteState.
                _debugSettings.IsFakeClean = IsFakeClean;
                ExectuteState();
            }
        }

        private DebugModeState _modeState;
        public DebugModeState ModeState
        {
            get { return _modeState; }
            set
            {
                // The button labels and visibility are updated before the field is stored. No
                // change notification is raised for ModeState itself, only for the button
                // properties that SetModeState assigns.
                SetModeState(value);
                _modeState = value;

            }
        }

        private bool _buttonConfirmVisibility;
        public bool ButtonConfirmVisibility
        {
            get { return _buttonConfirmVisibility; }
            set
            {
                _buttonConfirmVisibility = value;
                RaisePropertyChanged(L.L156607242("牬唳牭粁叁力匼叇力匼叼段粍唳牭粁叁力匼叇段粍叾"));
            }
        }

        private bool _buttonCacelVisibility;
        public bool ButtonCacelVisibility
        {
            get { return _buttonCacelVisibility; }
            set
            {
                _buttonCacelVisibility = value;
                RaisePropertyChanged(L.L156607242("牬唳牭粁叁力匼叇力匼叾段粍牬唳牭粁叁力匼叇段粍叾"));
            }
        }

        private string _buttonConfirm;
        public string ButtonConfirm
        {
            get { return _buttonConfirm; }
            set
            {
                _buttonConfirm = value;
                RaisePropertyChanged(L.L156607242("牬唳牭粁叁力匼叇段粍牬唳"));
            }
        }

        private string _buttonCacel;

        public string ButtonCacel
        {
            get { return _buttonCacel; }
            set
            {
                _buttonCacel = value;
                RaisePropertyChanged(L.L156607242("牬唳牭粁叁力匼叇段拡段烦力匼叼段力匼厸段拡"));
            }
        }

        private ICommand _buttonConfirmCommand;
        /// <summary>
        /// This command and the ones below are created once in the constructor and exposed
        /// read-only.
        /// </summary>
        public ICommand ButtonConfirmCommand
        {
            get
            {
                return _buttonConfirmCommand;
            }
        }

        private ICommand _buttonCacelCommand;
        public ICommand ButtonCacelCommand
        {
            get
            {
                return _buttonCacelCommand;
            }
        }

        private ICommand _buttonCrashMeCommand;
        public ICommand ButtonCrashMeCommand
        {
            get
            {
                return _buttonCrashMeCommand;
            }
        }

        private ICommand _buttonShowDialogWindowsCommand;
        public ICommand ButtonShowDialogWindowsCommand
        {
            get
            {
                return _buttonShowDialogWindowsCommand;
            }
        }

        private ICommand _buttonShowReminderWindowsCommand;
        public ICommand ButtonShowReminderWindowsCommand
        {
            get
            {
                return _buttonShowReminderWindowsCommand;
            }
        }

        private ICommand _buttonShowAgentWindowsCommand;
        public ICommand ButtonShowAgentWindowsCommand
        {
            get
            {
                return _buttonShowAgentWindowsCommand;
            }
        }
        private ICommand _buttonShowCleanWindowsCommand;
        public ICommand ButtonShowCleanWindowsCommand
        {
            get
            {
                return _buttonShowCleanWindowsCommand;
            }
        }
        private ICommand _buttonShowWindowsCommand;
        private ICommand _buttonResetStoreValueCommand;
        public ICommand ButtonResetStoreValueCommand
        {
            get { return _buttonResetStoreValueCommand; }
        }

        private readonly IUserSettings userSettings;
        /// <summary>
        /// Null when resolving the settings service or reading user settings throws in the
        /// constructor, because that failure is swallowed.
        /// </summary>
        public IUserSettings CurrentSettings
        {
            get { return userSettings; }
        }

        /// <summary>
        /// Window currently bound to this instance; Show replaces it once it is no longer visible,
        /// and the Normal-state confirm or cancel closes it.
        /// </summary>
        private DebugModeView _window;

        /// <summary>
        /// Working copy that every option setter writes into and that SaveDebugModeSettings
        /// persists.
        /// </summary>
        private DebugSettings _debugSettings;

        /// <summary>
        /// Baseline holding the last loaded or saved values; ExectuteState compares against it and
        /// CancelebugModeSettings restores from it.
        /// </summary>
        private DebugSettings _debugSettingsTemp;

        /// <summary>
        /// Path of the binary settings file, read from PathManager when the instance is created.
        /// </summary>
        private string FileName = PathManager.DebugModeBinaryPath;

        #endregion
        public DebugModeViewModel(IUnityContainer container, IDebugModeOperation debugModeOperation)
        {
            _container = container;
            _debugModeOperation = debugModeOperation;

            // Both copies start equal, so the state is Normal before any settings are loaded.
            _debugSettings = new DebugSettings();
            _debugSettingsTemp = new DebugSettings();

            _buttonConfirmCommand = new CommandModel(ConfirmCommand);
            _buttonCacelCommand = new CommandModel(CacelCommand);
            _buttonCrashMeCommand = new CommandModel(CrashMeCommand);
            _buttonShowDialogWindowsCommand = new CommandModel(ShowDialogWindows);
            _buttonShowReminderWindowsCommand = new CommandModel(ShowReminderWindows);
            _buttonShowAgentWindowsCommand = new CommandModel(ShowAgentWindows);
            _buttonShowCleanWindowsCommand = new CommandModel(ShowCleanWindows);
            _buttonResetStoreValueCommand = new CommandModel(ResetStoreValue);

            // A failure to resolve the service or read user settings is ignored, and
            // CurrentSettings then stays null.
            try
            {
                userSettings = container.Resolve<ISettingsService>().GetUserSettings();
            }
            catch
            {

            }

            // Goes through SetModeState, so the button labels exist before any window binds to
            // them.
            ModeState = DebugModeState.Normal;
        }

        /// <summary>
        /// Sets nothing up: the option setters and commands rely on fields that only the other
        /// constructor assigns.
        /// </summary>
        public DebugModeViewModel()
        {
        }

        #region Constant
        private bool _isRegistryTutorial;
        public bool IsRegistryTutorial
        {
            get { return _isRegistryTutorial; }
            set
            {
                _isRegistryTutorial = value;
                RaisePropertyChanged(L.L156607242("粁匼匼叽匼匼叚段拡"));
                // Written to the registry at once, outside the save and cancel flow, so these
                // tutorial flags never affect ModeState.
                RegistryHelper.SetDataValue(L.L156607242("力匼匼匼厊匼匼厯匼叫段粗匼匼厶匼匼芶段力匼匼叽匼匼匼匼匼匼匼压匼匼叚段俇匼匼匼匼匼匼匼"), value);
            }
        }

        private bool _isCompleteUninstallTutorial;
        public bool IsCompleteUninstallTutorial
        {
            get { return _isCompleteUninstallTutorial; }
            set
            {
                _isCompleteUninstallTutorial = value;
                RaisePropertyChanged(L.L156607242("粁匼匼厰匼厼匼匼匼段拡"));
                RegistryHelper.SetDataValue(L.L156607242("力匼匼匼厊匼匼厯匼叫段粗匼匼厶匼匼芶段力匼匼厰匼厼匼匼匼匼匼匼匼匼厱匼匼厶匼匼匼匼匼匼匼匼厲匼匼厼匼匼匼匼匼"), value);
            }
        }

        private bool _isExtensionTutorial;
        public bool IsExtensionTutorial
        {
            get { return _isExtensionTutorial; }
            set
            {
                _isExtensionTutorial = value;
                RaisePropertyChanged(L.L156607242("粁匼匼厰匼匼匼厹匼匼厾匼匼芶段俇匼匼匼匼匼匼匼段拡"));
                RegistryHelper.SetDataValue(L.L156607242("力匼匼匼厊匼匼厯匼叫段粗匼匼厶匼匼芶段力匼匼厰匼匼匼厹匼匼厾匼匼匼匼匼匼匼匼厾匼匼匼匼匼匼匼匼厰匼匼匼匼匼匼匼"), value);
            }
        }

        private bool _isPrivacyGuardTutorial;
        public bool IsPrivacyGuardTutorial
        {
            get { return _isPrivacyGuardTutorial; }
            set
            {
                _isPrivacyGuardTutorial = value;
                RaisePropertyChanged(L.L156607242("粁匼匼厥匼匼厰匼匼匼厲匼叕段拡"));
                RegistryHelper.SetDataValue(L.L156607242("力匼匼匼厊匼匼厯匼叫段粗匼匼厶匼匼芶段力匼匼厥匼厰匼厲匼匼匼匼匼匼匼匼厡匼厸匼叕匼匼匼匼匼匼匼匼匼匼匼"), value);
            }
        }

        private bool _isAutorunTutorial;
        public bool IsAutorunTutorial
        {
            get { return _isAutorunTutorial; }
            set
            {
                _isAutorunTutorial = value;
                RaisePropertyChanged(L.L156607242("粁匼匼厭匼匼厾匼匼厵匼匼匼匼匼匼匼段拡"));
                RegistryHelper.SetDataValue(L.L156607242("力匼匼匼厊匼匼厯匼叫段愐段粁匼匼厭匼厾匼厵匼匼匼匼匼匼匼匼匼"), value);
            }
        }

        private bool _isDebugRemoteConfiguration;
        public bool IsDebugRemoteConfiguration
        {
            get { return _isDebugRemoteConfiguration; }
            set
            {
                _isDebugRemoteConfiguration = value;
                RaisePropertyChanged(L.L156607242("粗匼匼段匼匼匼匼烟庞"));
                // Follows the settings pattern despite its region; any change requires
                // SaveChangeAndRestart.
                _debugSettings.IsDebugRemoteConfiguration = IsDebugRemoteConfiguration;
                ExectuteState();
            }
        }

        /// <summary>
        /// Starts at 1 and is recomputed at the end of LoadDebugModeSettings.
        /// </summary>
        private double _scalingNumber = 1;
        public double ScalingNumber
        {
            get { return _scalingNumber; }
            set
            {
                _scalingNumber = value;
                RaisePropertyChanged("ScalingNumber");
            }
        }
        #endregion

        #region ChangeDebugSettings
        private bool _isChangeUseGaCode;
        private bool _isChangeGaCode;
        private bool _isChangeEnableGaLog;
        #endregion

        #region Show
        public void Show()
        {
            try
            {
                // A registered IHideDebugModeOperation turns on the extra option. If resolution
                // throws, the exception is written to the console and the flag keeps its previous
                // value.
                if (_container.Resolve<IHideDebugModeOperation>() != null)
                    IsShowHideDebugMode = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Refreshes the tutorial flags from the registry before any window is created, so a
            // new window's bindings read current values.
            Initialize();
            
            // A closed WPF window cannot be shown again, so a new one is built when none exists or
            // the previous one is no longer visible. A visible window is reused and only brought
            // forward.
            if (_window == null)
            {
                _window = new DebugModeView();
                _window.DataContext = this;
            }
            else if (!_window.IsVisible)
            {
                _window = new DebugModeView();
                _window.DataContext = this;
            }
            // Setting Topmost around Show brings the window to the front without leaving it pinned
            // above other windows.
            _window.Topmost = true;
            _window.Show();
            _window.Topmost = false;
        }

        #endregion

        #region Load & Save DebugMode Settings
        /// <summary>
        /// Copies the stored values into the backing fields without change notifications or
        /// ExectuteState. Any exception other than a missing file skips every copy and is
        /// swallowed, leaving earlier values in place.
        /// </summary>
        public void LoadDebugModeSettings()
        {
            try
            {
                DebugSettings readSetting = null;
                try
                {
                    readSetting = BinaryFile.Instance.ReadFromBinaryFile<DebugSettings>(FileName);
                }
                catch (FileNotFoundException)
                {
                    // When the file does not exist it is created with default code strings and
                    // then read back, so the later steps work on what is actually stored.
                    DebugSettings temp = new DebugSettings();
                    temp.GaCode = L.L156607242("经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经经");
                    temp.MixpanelCode = L.L156607242("经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经经");

                    BinaryFile.Instance.WriteToBinaryFile<DebugSettings>(FileName, temp, false);

                    readSetting = BinaryFile.Instance.ReadFromBinaryFile<DebugSettings>(FileName);
                }

                if (readSetting != null)
                {
                    // Missing codes get the same default string used when creating the file, so no
                    // null code reaches the copies.
                    if (readSetting.GaCode == null)
                        readSetting.GaCode = L.L156607242("经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经经");

                    if (readSetting.MixpanelCode == null)
                        readSetting.MixpanelCode = L.L156607242("经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经經短网碍经经");

                    _isUseGaCode = readSetting.IsUseGaCode;
                    _gaCode = readSetting.GaCode;
                    _isUseMixpanelCode = readSetting.IsUseMixpanelCode;
                    _mixpanelCode = readSetting.MixpanelCode;
                    _isEnableGaLog = readSetting.IsEnableGaLog;
                    _isEnableMixpanelLog = readSetting.IsEnableMixpanelLog;
                    _isEnableDataHubLog = readSetting.IsEnableDataHubLog;
                    _isCrashMe = readSetting.IsCrashMe;
                    _isTestUpdate = readSetting.IsTestUpdate;
                    _isFakeClean = readSetting.IsFakeClean;
                    _isDebugRemoteConfiguration = readSetting.IsDebugRemoteConfiguration;

                    // The operation receives the loaded values through its Load* properties only;
                    // SetGaLog is not called here.
                    _debugModeOperation.LoadIsUseGaCode = readSetting.IsUseGaCode;
                    _debugModeOperation.LoadGaCode = readSetting.GaCode;
                    _debugModeOperation.LoadIsUseMixPanelCode = readSetting.IsUseMixpanelCode;
                    _debugModeOperation.LoadMixPanelCode = readSetting.MixpanelCode;
                    _debugModeOperation.LoadIsEnableGaLog = readSetting.IsEnableGaLog;
                    _debugModeOperation.LoadIsEnableDataHubLog = readSetting.IsEnableDataHubLog;
                    _debugModeOperation.LoadIsEnableMixpanelLog = readSetting.IsEnableMixpanelLog;
                    _debugModeOperation.LoadIsCrashMe = readSetting.IsCrashMe;
                    _debugModeOperation.LoadIsTestUpdate = readSetting.IsTestUpdate;
                    _debugModeOperation.LoadIsFakeClean = readSetting.IsFakeClean;
                    _debugModeOperation.LoadIsDebugRemoteConfiguration = readSetting.IsDebugRemoteConfiguration;


                    // The working copy and the baseline receive identical values, which makes
                    // ExectuteState report Normal right after loading.
                    _debugSettings.IsUseGaCode = readSetting.IsUseGaCode;
                    _debugSettings.GaCode = readSetting.GaCode;
                    _debugSettings.IsUseMixpanelCode = readSetting.IsUseMixpanelCode;
                    _debugSettings.MixpanelCode = readSetting.MixpanelCode;
                    _debugSettings.IsEnableGaLog = readSetting.IsEnableGaLog;
                    _debugSettings.IsEnableDataHubLog = readSetting.IsEnableDataHubLog;
                    _debugSettings.IsEnableMixpanelLog = readSetting.IsEnableMixpanelLog;
                    _debugSettings.IsCrashMe = readSetting.IsCrashMe;
                    _debugSettings.IsTestUpdate = readSetting.IsTestUpdate;
                    _debugSettings.IsFakeClean = readSetting.IsFakeClean;
                    _debugSettings.IsDebugRemoteConfiguration = readSetting.IsDebugRemoteConfiguration;

                    _debugSettingsTemp.IsUseGaCode = readSetting.IsUseGaCode;
                    _debugSettingsTemp.GaCode = readSetting.GaCode;
                    _debugSettingsTemp.IsUseMixpanelCode = readSetting.IsUseMixpanelCode;
                    _debugSettingsTemp.MixpanelCode = readSetting.MixpanelCode;
                    _debugSettingsTemp.IsEnableGaLog = readSetting.IsEnableGaLog;
                    _debugSettingsTemp.IsEnableDataHubLog = readSetting.IsEnableDataHubLog;
                    _debugSettingsTemp.IsEnableMixpanelLog = readSetting.IsEnableMixpanelLog;
                    _debugSettingsTemp.IsCrashMe = readSetting.IsCrashMe;
                    _debugSettingsTemp.IsTestUpdate = readSetting.IsTestUpdate;
                    _debugSettingsTemp.IsFakeClean = readSetting.IsFakeClean;
                    _debugSettingsTemp.IsDebugRemoteConfiguration = readSetting.IsDebugRemoteConfiguration;
                }
                
            }
            catch (Exception e)
            {

            }
            // Kept in its own try block, so a failed settings read does not skip scaling, and a
            // scaling failure leaves ScalingNumber at its previous value.
            try
            {
                ScalingNumber = GetScalingNumber();
            }
            catch (Exception e)
            {
            }
           
        }
        #endregion

        /// <summary>
        /// Reads the five tutorial flags straight into backing fields, so no registry write or
        /// change notification happens. The _isInitialize flag does not gate these reads.
        /// </summary>
        public void Initialize()
        {
            if (!_isInitialize)
            {
                _isInitialize = true;
            }
            _isRegistryTutorial = RegistryHelper.CheckTutorialBoolValue(L.L156607242("力匼匼匼厊匼匼厯匼叫段粗匼匼厶匼匼芶段力匼匼叽匼匼匼匼匼匼匼压匼匼叚段俇匼匼匼匼匼匼匼"));
            _isCompleteUninstallTutorial = RegistryHelper.CheckTutorialBoolValue(L.L156607242("力匼匼匼厊匼匼厯匼叫段粗匼匼厶匼匼芶段力匼匼厰匼厼匼匼匼匼匼匼匼匼厱匼匼厶匼匼匼匼匼匼匼匼厲匼匼厼匼匼匼匼匼"));
            _isExtensionTutorial = RegistryHelper.CheckTutorialBoolValue(L.L156607242("力匼匼匼厊匼匼厯匼叫段粗匼匼厶匼匼芶段力匼匼厰匼匼匼厹匼匼厾匼匼匼匼匼匼匼匼厾匼匼匼匼匼匼匼匼厰匼匼匼匼匼匼匼"));
            _isPrivacyGuardTutorial = RegistryHelper.CheckTutorialBoolValue(L.L156607242("力匼匼匼厊匼匼厯匼叫段粗匼匼厶匼匼芶段力匼匼厥匼厰匼厲匼匼匼匼匼匼匼匼厡匼厸匼叕匼匼匼匼匼匼匼匼匼匼匼"));
            _isAutorunTutorial = RegistryHelper.CheckTutorialBoolValue(L.L156607242("力匼匼匼厊匼匼厯匼叫段愐段粁匼匼厭匼厾匼厵匼匼匼匼匼匼匼匼匼"));
        }

        /// <summary>
        /// Returns the edited value, which can differ from the saved one until ConfirmCommand saves
        /// it.
        /// </summary>
        public string GetGaCode()
        {
            return GaCode;
        }

        #region Function
        /// <summary>
        /// Finds the largest 4:3 window whose width fits the work area, starting at 95 percent of
        /// the work-area height and shrinking by one percent per pass. It then scales that size
        /// against a 1080x720 reference, takes the smaller ratio and caps the result at 1.
        /// </summary>
        private double GetScalingNumber()
        {
            double scale = 1;
            double windowHeight, windowWidth;
            double standar_height, standar_width;
            double height_scale, width_scale;

            standar_height = 720;
            standar_width = 1080;
            height_scale = 1;
            width_scale = 1;
            double autoPercentage = 95;
            
            // The width test ends the loop. For a 1024x1280 work area it fails until the
            // percentage reaches 60, which gives height 768 and width 1024. The scales are then
            // 768/720 ≈ 1.067 and 1024/1080 ≈ 0.948, and 0.948 is returned.
            do
            {
                windowHeight = SystemParameters.WorkArea.Height;
                windowHeight = windowHeight / 100 * autoPercentage;
                windowWidth = windowHeight / 3 * 4;
                autoPercentage = autoPercentage - 1;
            } while (windowHeight > SystemParameters.WorkArea.Height || windowWidth > SystemParameters.WorkArea.Width);
            // Example for a 1366x768 work area: windowHeight = 729.6 and windowWidth = 972.8, which
            // fit on the first pass. Height scale = 1 + 9.6/720 ≈ 1.013 and width scale = 1 − 107.2/1080
            // ≈ 0.901. The smaller one, 0.901, is used.
            height_scale = scale - (standar_height - windowHeight) / (standar_height / 100) / 100;
            // Both expressions reduce to the computed size over the reference size, that is
            // windowHeight / 720 and windowWidth / 1080.
            width_scale = scale - (standar_width - windowWidth) / (standar_width / 100) / 100;
            if (height_scale != 1 || width_scale != 1)
            {
                if (height_scale < width_scale)
                {
                    scale = height_scale;
                }
                else
                {
                    scale = width_scale;
                }
            }

            // The cap means the window is never enlarged. On a 2560x1440 work area the smaller
            // ratio is about 1.69, which becomes 1.
            if (scale > 1)
                scale = 1;

            return scale;
        }

        /// <summary>
        /// Normal hides the confirm button, and both save states show it with different labels. The
        /// cancel label is the same literal in all three. Any other enum value leaves the buttons
        /// unchanged.
        /// </summary>
        private void SetModeState(DebugModeState debugModeState)
        {
            switch (debugModeState)
            {
                case DebugModeState.Normal:
                    {
                        ButtonConfirm = L.L156607242("厈匼匼厧匼匼厮匼匼厲匼匼匼匼厫");
                        ButtonConfirmVisibility = false;
                        ButtonCacel = L.L156607242("厅匼匼匼厳匼匼厳匼匼匼匼厔");
                    }
                    break;

                case DebugModeState.SaveChange:
                    {
                        ButtonConfirm = L.L156607242("厎匼匼厯匼匼厭匼匼匼厒㘴㤺厧匼匼厱匼匼厱匼厤匼匼厛匼匼厠匼匼匼匼厣");
                        ButtonConfirmVisibility = true;
                        ButtonCacel = L.L156607242("厅匼匼匼厳匼匼厳匼匼匼匼厔");
                    }
                    break;
                case DebugModeState.SaveChangeAndRestart:
                    {
                        ButtonConfirm = L.L156607242("唰售匼厯匼厱匼厯匼匼厤匼匼厇厜匼匼厔匼厼厫厹匼厶匼匼厓");
                        ButtonConfirmVisibility = true;
                        ButtonCacel = L.L156607242("厅匼匼匼厳匼匼厳匼匼匼匼厔");
                    }
                    break;
            }
        }

        /// <summary>
        /// Persists the working copy, makes it the new baseline and pushes it into the operation's
        /// Load* properties, so the following ExectuteState finds no differences and returns to
        /// Normal. If the write throws, none of these steps run, the exception is swallowed, the
        /// state is unchanged and no restart happens.
        /// </summary>
        private void SaveDebugModeSettings(bool isRestart = false)
        {
            try
            {
                BinaryFile.Instance.WriteToBinaryFile<DebugSettings>(FileName, _debugSettings, false);

                _debugSettingsTemp.IsUseGaCode = _debugSettings.IsUseGaCode;
                _debugSettingsTemp.GaCode = _debugSettings.GaCode;
                _debugSettingsTemp.IsUseMixpanelCode = _debugSettings.IsUseMixpanelCode;
                _debugSettingsTemp.MixpanelCode = _debugSettings.MixpanelCode;
                _debugSettingsTemp.IsEnableGaLog = _debugSettings.IsEnableGaLog;
                _debugSettingsTemp.IsEnableDataHubLog = _debugSettings.IsEnableDataHubLog;
                _debugSettingsTemp.IsEnableMixpanelLog = _debugSettings.IsEnableMixpanelLog;
                _debugSettingsTemp.IsCrashMe = _debugSettings.IsCrashMe;
                _debugSettingsTemp.IsTestUpdate = _debugSettings.IsTestUpdate;
                _debugSettingsTemp.IsFakeClean = _debugSettings.IsFakeClean;
                _debugSettingsTemp.IsDebugRemoteConfiguration = _debugSettings.IsDebugRemoteConfiguration;

                _debugModeOperation.LoadIsUseGaCode = _debugSettings.IsUseGaCode;
                _debugModeOperation.LoadGaCode = _debugSettings.GaCode;
                _debugModeOperation.LoadIsUseMixPanelCode = _debugSettings.IsUseMixpanelCode;
                _debugModeOperation.LoadMixPanelCode = _debugSettings.MixpanelCode;
                _debugModeOperation.LoadIsEnableGaLog = _debugSettings.IsEnableGaLog;
                _debugModeOperation.LoadIsEnableDataHubLog = _debugSettings.IsEnableDataHubLog;
                _debugModeOperation.LoadIsEnableMixpanelLog = _debugSettings.IsEnableMixpanelLog;
                _debugModeOperation.LoadIsCrashMe = _debugSettings.IsCrashMe;
                _debugModeOperation.LoadIsTestUpdate = _debugSettings.IsTestUpdate;
                _debugModeOperation.LoadIsFakeClean = _debugSettings.IsFakeClean;
                _debugModeOperation.LoadIsDebugRemoteConfiguration = _debugSettings.IsDebugRemoteConfiguration;

                ExectuteState();
                // The restart comes last, after the baseline and operation values are already
                // updated.
                if (isRestart)
                    Restart();
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Restores each option through its public setter, so notifications fire, SetGaLog gets the
        /// baseline value and ExectuteState runs after each assignment. The state may pass through
        /// intermediate values, but it ends at Normal once all eleven compared fields match the
        /// baseline.
        /// </summary>
        private void CancelebugModeSettings()
        {
            IsUseGaCode = _debugSettingsTemp.IsUseGaCode;
            GaCode = _debugSettingsTemp.GaCode;
            IsUseMixpanelCode = _debugSettingsTemp.IsUseMixpanelCode;
            MixpanelCode = _debugSettingsTemp.MixpanelCode;
            IsEnableGaLog = _debugSettingsTemp.IsEnableGaLog;
            IsEnableMixpanelLog = _debugSettingsTemp.IsEnableMixpanelLog;
            IsEnableDataHubLog = _debugSettingsTemp.IsEnableDataHubLog;
            IsCrashMe = _debugSettingsTemp.IsCrashMe;
            IsTestUpdate = _debugSettingsTemp.IsTestUpdate;
            IsFakeClean = _debugSettingsTemp.IsFakeClean;
            IsDebugRemoteConfiguration = _debugSettingsTemp.IsDebugRemoteConfiguration;
        }
        #endregion

        #region Command
        /// <summary>
        /// In Normal there is nothing to discard, so the window is closed. In either save state the
        /// edits are reverted and the window stays open.
        /// </summary>
        private void CacelCommand(object obj)
        {
            switch (ModeState)
            {
                case DebugModeState.Normal:
                    {
                        if (_window != null)
                            _window.Close();
                    }
                    break;

                case DebugModeState.SaveChange:
                    {
                        CancelebugModeSettings();
                    }
                    break;

                case DebugModeState.SaveChangeAndRestart:
                    {
                        CancelebugModeSettings();
                    }
                    break;
            }
        }

        private void CrashMeCommand(object obj)
        {
            // Only opens and at once disposes a reader on a fixed path. When the path cannot be
            // opened, the StreamReader constructor throws and nothing in this command catches it.
            using (StreamReader reader = new StreamReader(L.L156607242("䰀匼匼匼匼匼匼叐俀匼匼匼匼匼匼叐䰀匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼"))) ;
        }

        private void ShowCleanWindows(object obj)
        {
            // Forwards to FakeCallWindows.Current with a null argument.
            FakeCallWindows.Current.ShowCleanWindows(null);
        }

        /// <summary>
        /// Sets SaveChangeAndRestart directly without touching the working copy, so confirming
        /// writes unchanged settings and restarts. A later option edit reruns ExectuteState, which
        /// works from the copies alone and can drop back to Normal. If resolution or the reset
        /// throws, the exception goes to the console and the state is not changed.
        /// </summary>
        private void ResetStoreValue(object obj)
        {
            try
            {
                var hideDebugMode = _container.Resolve<IHideDebugModeOperation>();
                if (hideDebugMode != null)
                {
                    hideDebugMode.ResetStoreValue();
                }
                ModeState = DebugModeState.SaveChangeAndRestart;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

     
        }

        private void ShowAgentWindows(object obj)
        {
            // Starts the agent helper with a single fixed argument.
            RunSecureEraseDropAgent(L.L156607242("臕匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼"));
        }

        private void ShowReminderWindows(object obj)
        {
            // Starts six separate processes of the same helper executable, one per argument
            // string, without waiting for any of them.
            RunReminderSystem(L.L156607242("厬厯厲叽厲厳厤厮厳叒簈医厦厞摖萑快簈秐厭厸厰厼厮厬厯厲㚚厮厬厯厲叒簈医厦厞摖萑快簈秐厡厸厯厬厡厞厶厡厾厼厢厱叓厲厳厤厮厳叒簈医厦厞摖萑快簈秐厞厡厦厭厸厯厳厣厲厱厡厶厡厾厼厢厱漎舚徚"));

            RunReminderSystem(L.L156607242("厦厡厢厣厫厡厯叕叏厲厳厤厮厳叒簈医厦厞摖萑快簈秐厭厸厰厼厮厬厯厲㚚厾厡厥厣厣厡厯叕厲厳厤厮厳叒簈医厦厞摖萑快簈秐厡厸厯厬厡厞厶厡厾厼厢厱叓厲厳厤厮厳叒簈医厦厞摖萑快簈秐厞厡厦厭厸厯厳厣厲厱厡厶厡厾厼厢厱漎舚徚"));

            RunReminderSystem(L.L156607242("厬厯厲厳厣厤厧厤厯厫厳厡厰叏厲厳厤厮厳叒簈医厦厞摖萑快簈秐厭厸厰厼厮厬厯厲㚚去厳厭厢厤厳厣厤厧厲叓厲厳厤厮厳叒簈医厦厞摖萑快簈秐厡厸厯厬厡厞厶厡厾厼厢厱叓厲厳厤厮厳叒簈医厦厞摖萑快簈秐厞厡厦厭厸厯厳厣厲厱厡厶厡厾厼厢厱漎舚徚"));

            RunReminderSystem(L.L156607242("厱厡厾厳厡厰厭厢厲厲厤厮厳厤厯厶厾厶厳厢叏厲厳厤厮厳叒簈医厦厞摖萑快簈秐厭厸厰厼厮厬厯厲㚚叆厫厳厰厰厲厳厳厶厳厢叆厸厮厳叆厭厲厹叆厳厪厳厤叆厱厡厾厳厡厰厭厢厲厲厤厮厳厤厯厶厾厶厳厢叓厲厳厤厮厳叒簈医厦厞摖萑快簈秐厡厸厯厬厡厞厶厡厾厼厢厱叓厲厳厤厮厳叒簈医厦厞摖萑快簈秐厞厡厦厭厸厯厳厣厲厱厡厶厡厾厼厢厱漎舚徚"));

            RunReminderSystem(L.L156607242("厡厾厲厳厤厮厳叒簈医厦厞摖萑快簈秐厯厤厦厢厦厡厱叆厸厳厮厳厡厹厶厳厢叆厭厲厹叆厳厪厳厤叆㚚厳厰厰厦厶厲厤厥厡厤厳厢厳厠叓厲厳厤厮厳叒簈医厦厞摖萑快簈秐厡厸厯厬厡厞厶厡厾厼厢厱叓厲厳厤厮厳叒簈医厦厞摖萑快簈秐厞厡厦厭厸厯厳厣厲厱厡厶厡厾厼厢厱漎舚徚"));

            RunReminderSystem(L.L156607242("厪厡厲厳厧厣厡厯厶厳厫厳厥厳叒簈医厦厞摖萑快簈秐厭厸厰厼厮厬厯厲㚚厰厡厲厳厧厣厡厯厶厳厫厳厥厳叓厲厳厤厮厳叒簈医厦厞摖萑快簈秐厡厸厯厬厡厞厶厡厾厼厢厱叓厲厳厤厮厳叒簈医厦厞摖萑快簈秐厞厡厦厭厸厯厳厣厲厱厡厶厡厾厼厢厱漎舚徚"));
        }

        /// <summary>
        /// Builds the executable path from the directory of the executing assembly plus a fixed
        /// suffix, and uses that directory as the working directory. Failures of Process.Start,
        /// such as a missing file, propagate to the caller.
        /// </summary>
        private void RunReminderSystem(string arg)
        {
            string path = Assembly.GetExecutingAssembly().Location;
            ProcessStartInfo psiOpt = new ProcessStartInfo(Path.GetDirectoryName(path) +L.L156607242("厦厡厢厣厫厡厯厞厵厤厱叫厮厵厣厣爂"));
            psiOpt.WorkingDirectory = Path.GetDirectoryName(path);
            psiOpt.Arguments = arg;
            Process.Start(psiOpt);
        }

        /// <summary>
        /// Same launch scheme as RunReminderSystem, with a different fixed suffix.
        /// </summary>
        private void RunSecureEraseDropAgent(string arg)
        {
            string path = Assembly.GetExecutingAssembly().Location;
            ProcessStartInfo psiOpt = new ProcessStartInfo(Path.GetDirectoryName(path) + L.L156607242("衡衤装裄裍裄衤亓装甫襎襍牻琑畃司痢痤癣瞥矴抒痢畜衣装甫覚覙衯視覦裵衵裄裍裄衤句装甫襎襍牻琑畃司痢痤癣瞥矴句衤襏裏裉吽裄裍裄衤爂吽㕸父"));
            psiOpt.WorkingDirectory = Path.GetDirectoryName(path);
            psiOpt.Arguments = arg;
            Process.Start(psiOpt);
        }

        private void ShowDialogWindows(object obj)
        {
            FakeCallWindows.Current.ShowDialogWindows(null);
        }

        /// <summary>
        /// Mirrors CacelCommand: Normal closes the window, SaveChange saves, and
        /// SaveChangeAndRestart saves and then restarts.
        /// </summary>
        private void ConfirmCommand(object obj)
        {
            switch (ModeState)
            {
                case DebugModeState.Normal:
                    {
                        if (_window != null)
                            _window.Close();
                    }
                    break;

                case DebugModeState.SaveChange:
                    {
                        SaveDebugModeSettings();
                    }
                    break;

                case DebugModeState.SaveChangeAndRestart:
                    {
                        SaveDebugModeSettings(true);
                    }
                    break;
            }
        }

        #endregion

        #region ChangeFunction
        /// <summary>
        /// Each Change* method compares one field of the working copy with the baseline. Strings
        /// use value equality, and null against non-null counts as a change.
        /// </summary>
        private bool ChangeUseGaCode()
        {
            return _debugSettings.IsUseGaCode != _debugSettingsTemp.IsUseGaCode;
            
        }

        private bool ChangeGaCode()
        {
            return _debugSettings.GaCode != _debugSettingsTemp.GaCode;
        }

        private bool ChangeEnableGaLog()
        {
            return _debugSettings.IsEnableGaLog != _debugSettingsTemp.IsEnableGaLog;
        }

        private bool ChangeIsCrashMe()
        {
            return _debugSettings.IsCrashMe != _debugSettingsTemp.IsCrashMe;
        }

        private bool ChangeIsTestUpdate()
        {
            return _debugSettings.IsTestUpdate != _debugSettingsTemp.IsTestUpdate;
        }

        private bool ChangeIsDebugRemoteConfiguration()
        {
            return _debugSettings.IsDebugRemoteConfiguration != _debugSettingsTemp.IsDebugRemoteConfiguration;
        }

        private bool ChangeIsFakeClean()
        {
            return _debugSettings.IsFakeClean != _debugSettingsTemp.IsFakeClean;
        }

        private bool ChangeIsUseMixpanelCode()
        {
            return _debugSettings.IsUseMixpanelCode != _debugSettingsTemp.IsUseMixpanelCode;

        }

        private bool ChangeMixpanelCode()
        {
            return _debugSettings.MixpanelCode != _debugSettingsTemp.MixpanelCode;
        }

        private bool ChangeIsEnableMixpanelLog()
        {
            return _debugSettings.IsEnableMixpanelLog != _debugSettingsTemp.IsEnableMixpanelLog;
        }

        private bool ChangeIsEnableDataHubLog()
        {
            return _debugSettings.IsEnableDataHubLog != _debugSettingsTemp.IsEnableDataHubLog;
        }


        /// <summary>
        /// Makes two passes: any change among the plain fields asks for SaveChange, and a change
        /// needing a restart overrides it. Because &amp;&amp; binds tighter than ||, GaCode or
        /// MixpanelCode changes need a restart only while their use flag is true. Changing only
        /// GaCode with IsUseGaCode false gives SaveChange; with it true, SaveChangeAndRestart.
        /// </summary>
        private void ExectuteState()
        {
            var debugModeState = DebugModeState.Normal; 
            if (ChangeGaCode() || ChangeEnableGaLog() || ChangeIsCrashMe()
                || ChangeIsTestUpdate() || ChangeIsEnableMixpanelLog() || ChangeIsEnableDataHubLog()
                || ChangeMixpanelCode())
                debugModeState = DebugModeState.SaveChange;

            if (ChangeUseGaCode()
                || IsUseGaCode && ChangeGaCode() || ChangeIsUseMixpanelCode() || ChangeIsFakeClean() || ChangeIsDebugRemoteConfiguration()
                || IsUseMixpanelCode && ChangeMixpanelCode())
                debugModeState = DebugModeState.SaveChangeAndRestart;

            // Assigning through the property refreshes the buttons on every call, even when the
            // state is unchanged.
            ModeState = debugModeState;
           
        }

        #endregion

        /// <summary>
        /// Looks for the executable relative to the current directory of the process, not the
        /// assembly directory the helper launchers use. If the file is missing nothing happens,
        /// although the settings are already saved.
        /// </summary>
        private void Restart()
        {
            string path = Directory.GetCurrentDirectory() + L.L156607242("䰀匼匼匼匼匼匼匼匼䰀匼匼匼匼匼匼匼匼匼匼匼匼匼匼匼䰀匼匼匼匼匼匼匼堀匼匼匼匼匼匼");
            if (File.Exists(path))
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = path,
                    WorkingDirectory = Directory.GetCurrentDirectory(),
                    Arguments = L.L156607242("匼匼匼匼匼匼匼")
                });
                // Shutdown runs only after Process.Start returns, so the new instance is already
                // launching when this one exits.
                Application.Current.Shutdown();
            }
        }
    }
}
