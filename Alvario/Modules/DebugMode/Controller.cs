/*
 * Reads a debug flag from a machine-wide registry value and, when it is set, has a debug-mode view
 * model resolved from the Unity container load its settings. Initialize must run first, because it
 * sets the view model field that ShowDebugModeWindow also uses. IsDebugMode raises property-change
 * notification when set, but the group of Load properties only stores values. CheckActivation asks
 * an activation framework for a delegate by numeric id and treats a result of 1 as activated.
 * SetGaLog forwards a toggle to subscribers through the GALogStatusChange event.
 */
using Alvario.Infrastructure.Interfaces;
using System;

namespace Alvario.Modules.DebugMode
{
    using Alvario.Common;
    using Microsoft.Practices.Unity;
    using Microsoft.Win32;
    using Alvario.Infrastructure;
    using Alvario.Modules.DebugMode.Interfaces;
    using System.Collections.Generic;

    /// <summary>
    /// 除错模式控制器
    /// </summary>
    class Controller : ViewModelBase, IDebugModeOperation, IController
    {
        /// <summary>
        /// 容器
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="container">注入容器</param>
        public Controller(IUnityContainer container)
        {
            // Only the container is stored here; nothing is resolved until Initialize runs.
            this.container = container;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            // The view model has to be resolved before DebugModeInitialize, which may call
            // LoadDebugModeSettings on it; until this line runs the field is null.
            this._debugModeViewModel = this.container.Resolve<IDebugModeViewModel>();
            this.DebugModeInitialize();
        }

        /// <summary>
        /// 运行
        /// </summary>
        public void Run()
        {
        }

        /// <summary>
        /// 检查激活
        /// </summary>
        /// <returns>true:已激活,false:未激活</returns>
        public bool CheckActivation()
        {
            // This call sits outside the try, so an exception from it reaches the caller instead
            // of turning into a false result.
            DevMateCmpc.Current.CheckDevMate();
            try
            {
                // The cast uses "as", so a missing delegate or one with another signature becomes
                // null, and the call on the next line throws into the catch, which gives false.
                Func<int> IsCallingClass = DevMateKit.DMActivation.API.ActivationFramework.Current.FindDelegate(14027587) as Func<int>;
                int data = IsCallingClass();
                // Only exactly 1 counts as activated; 0, -1 or 2 all fall through to false.
                if (data == 1)
                {
                    return true;
                }
            }
            catch
            {
                //this happens when class cant be found
            }
            return false;
        }

        /// <summary>
        /// 是否是除错模式
        /// </summary>
        public bool IsDebugMode
        {
            get
            {
                return this._isDebugMode;
            }
            private set
            {
                this._isDebugMode = value;
                // Only DebugModeInitialize sets this, and each assignment raises the notification
                // under the AppConstants.IS_DEBUG_MODE name, even when the value has not changed.
                RaisePropertyChanged(AppConstants.IS_DEBUG_MODE);
            }
        }

        /// <summary>
        /// 是否使用加载GA代码
        /// </summary>
        public bool LoadIsUseGaCode
        {
            // These Load properties are plain storage with no change notification, so bindings are
            // not told when one of them is assigned.
            get { return this._loadIsUseGaCode; }
            set { this._loadIsUseGaCode = value; }
        }

        /// <summary>
        /// 加载代码
        /// </summary>
        public string LoadGaCode
        {
            get { return this._loadGaCode; }
            set { this._loadGaCode = value; }
        }

        /// <summary>
        /// 是否使用加载Mixpanel代码
        /// </summary>
        public bool LoadIsUseMixPanelCode
        {
            get { return this._loadIsUseMixPanelCode; }
            set { this._loadIsUseMixPanelCode = value; }
        }

        /// <summary>
        /// 加载代码
        /// </summary>
        public string LoadMixPanelCode
        {
            get { return this._loadMixPanelCode; }
            set { this._loadMixPanelCode = value; }
        }

        /// <summary>
        /// 是否使用加载Mixpanel Log
        /// </summary>
        public bool LoadIsEnableMixpanelLog
        {
            get { return this._loadIsEnableMixpanelLog; }
            set { this._loadIsEnableMixpanelLog = value; }
        }

        /// <summary>
        /// Stores the DataHub log flag the same way as the other Load properties.
        /// </summary>
        public bool LoadIsEnableDataHubLog
        {
            get { return this._loadIsEnableDataHubLog; }
            set { this._loadIsEnableDataHubLog = value; }
        }

        /// <summary>
        /// 是否使用加载Google Analytics Log
        /// </summary>
        public bool LoadIsEnableGaLog
        {
            get { return this._loadIsEnableGaLog; }
            set { this._loadIsEnableGaLog = value; }
        }

        /// <summary>
        /// 是否使用加载Crash功能
        /// </summary>
        public bool LoadIsCrashMe
        {
            get { return this._loadIsCrashMe; }
            set { this._loadIsCrashMe = value; }
        }

        /// <summary>
        /// 是否使用加载测试新版本更新功能
        /// </summary>
        public bool LoadIsTestUpdate
        {
            get { return this._loadIsTestUpdate; }
            set { this._loadIsTestUpdate = value; }
        }

        /// <summary>
        /// 是否使用加载假清理功能
        /// </summary>
        public bool LoadIsFakeClean
        {
            get { return this._loadIsFakeClean; }
            set { this._loadIsFakeClean = value; }
        }

        /// <summary>
        /// 是否使用加载除错远程配置
        /// </summary>
        public bool LoadIsDebugRemoteConfiguration
        {
            get { return this._loadIsDebugRemoteConfiguration; }
            set { this._loadIsDebugRemoteConfiguration = value; }
        }

        /// <summary>
        /// GA Log状态变更事件
        /// </summary>
       public event EventHandler<GALogEventArgs> GALogStatusChange;

        /// <summary>
        /// Toggle Ga Log
        /// </summary>
        public void SetGaLog(bool value)
        {
            // The null check means a toggle with no subscribers does nothing.
            if (GALogStatusChange != null)
            {
                this.GALogStatusChange(this, new GALogEventArgs(value));
            }
        }

        /// <summary>
        /// 显示除错视窗
        /// </summary>
        public void ShowDebugModeWindow()
        {
            // Relies on Initialize having resolved the view model.
            this._debugModeViewModel.Show();
        }

        /// <summary>
        /// 除错模式初始化
        /// </summary>
        private void DebugModeInitialize()
        {
            // The flag is read once during initialization, so later registry edits take effect
            // only on the next Initialize.
            this.IsDebugMode = this.GetDebugMode();
            if (this.IsDebugMode)
            {
                // Settings are loaded only in debug mode; otherwise the Load properties keep their
                // defaults of false and null.
                this._debugModeViewModel.LoadDebugModeSettings();
            }
        }

        /// <summary>
        /// 取得除错模式
        /// </summary>
        /// <returns>除错Flag</returns>
        private bool GetDebugMode()
        {
            int debugFlag = 0;
            RegistryKey cmdpath = null;
            try
            {
                // The single-argument OpenSubKey opens the key read-only and returns null when the
                // key does not exist, which leads to false.
                cmdpath = Registry.LocalMachine.OpenSubKey(AppConstants.SMC_DBG_REG_PATH);
                if (cmdpath != null)
                {
                    string[] valueNameArray = cmdpath.GetValueNames();
                    List<string> valueNameList = new List<string>(valueNameArray);

                    // The value names are checked first so that a missing value gives false rather
                    // than a null GetValue result.
                    if (valueNameList.Contains(AppConstants.DEBUG_VALUE_NAME))
                    {
                         string debugModeValue = cmdpath.GetValue(AppConstants.DEBUG_VALUE_NAME).ToString();
                        // The value goes through ToString, so a string "1" and a DWORD 1 both
                        // parse to 1, and "01" does too; text such as "true" fails to parse and
                        // gives false.
                        if (int.TryParse(debugModeValue, out debugFlag) && debugFlag == 1)
                        {
                            return true;
                        }
                    }
                }
            }
            finally
            {
                // The finally block closes the key on every exit, including the early return true
                // and any exception, which still propagates because there is no catch.
                if (cmdpath != null)
                {
                    cmdpath.Close();
                }
            }

            // Reached when the key or value is missing, the text does not parse, or the number is
            // anything other than 1.
            return false;
        }

        /// <summary>
        /// 除错模式视窗操作
        /// </summary>
        private IDebugModeViewModel _debugModeViewModel;

        /// <summary>
        /// 是否是除错模式
        /// </summary>
        private bool _isDebugMode;

        /// <summary>
        /// 是否使用加载GA代码
        /// </summary>
        private bool _loadIsUseGaCode;

        /// <summary>
        /// 加载GA代码
        /// </summary>
        private string _loadGaCode;

        /// <summary>
        /// 是否使用加载Mixpanel代码
        /// </summary>
        private bool _loadIsUseMixPanelCode;

        /// <summary>
        /// 加载Mixpanel代码
        /// </summary>
        private string _loadMixPanelCode;
        
        /// <summary>
        /// 是否使用加载Mixpanel Log
        /// </summary>
        private bool _loadIsEnableMixpanelLog;

        /// <summary>
        /// 是否使用加载DataHub Log
        /// </summary>
        private bool _loadIsEnableDataHubLog;

        /// <summary>
        /// 是否使用加载Google Analytics Log
        /// </summary>
        private bool _loadIsEnableGaLog;

        /// <summary>
        /// 是否使用Crash功能
        /// </summary>
        private bool _loadIsCrashMe;

        /// <summary>
        /// 是否使用测试新版功能
        /// </summary>
        private bool _loadIsTestUpdate;

        /// <summary>
        /// 是否使用假清理功能
        /// </summary>
        private bool _loadIsFakeClean;

        /// <summary>
        /// 是否使用除错远程配置
        /// </summary>
        private bool _loadIsDebugRemoteConfiguration;
    }
}
