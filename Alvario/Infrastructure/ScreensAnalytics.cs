/*
 * Lists the analytics screens as an enum numbered implicitly 0 to 50 in declaration order, each
 * member with a DescriptionAttribute text. The text and member name differ for some members, so
 * code reading descriptions and code calling ToString() report different strings for the same
 * value.
 */
#region using directives

using System.ComponentModel;

#endregion

namespace Alvario.Infrastructure
{
    /// <summary>
    /// Screens Analytics.
    /// </summary>
    public enum ScreensAnalytics
    {
        /// <summary>
        /// None is 0, the default for an unassigned ScreensAnalytics value.
        /// </summary>
        [Description("None")]
        None,
        
        [Description("My Computer")]
        MyComputer,
        
        /// <summary>
        /// Hibernation is 2 here but 4 in CategoryAnalytics.
        /// </summary>
        [Description("Hibernation")]
        Hibernation,

        [Description("Registry Maintenance")]
        RegistryMaintenance,

        [Description("Complete Uninstall")]
        CompleteUninstall,

        [Description("Autorun")]
        Autorun,

        [Description("Privacy Guard")]
        PrivacyGuard,

        [Description("Secure Erase")]
        SecureErase,

        [Description("Gadgets & Extensions Manager")]
        GadgetsExtensionsManager,

        /// <summary>
        /// Preferences, value 9, has the text "Options", so ToString() gives "Preferences" and the
        /// description gives "Options". PreferencesWindow at 38 is a separate member.
        /// </summary>
        [Description("Options")]
        Preferences,

        /// <summary>
        /// Help (10, text "Help") and HELP (34, text "HELP") are distinct members. An ordinal
        /// comparison of their texts or names tells them apart, but a case-insensitive one does
        /// not.
        /// </summary>
        [Description("Help")]
        Help,

        [Description("Activation")]
        Activation,

        [Description("Activation Clean Limit")]
        ActivationCleanLimit,

        [Description("Activation Registry")]
        ActivationRegistry,

        [Description("Activation Hibernation")]
        ActivationHibernation,

        [Description("Activation Uninstaller")]
        ActivationUninstaller,

        [Description("Activation Extensions")]
        ActivationExtensions,

        [Description("Activation Autorun")]
        ActivationAutorun,

        [Description("Activation Privacy")]
        ActivationPrivacy,

        [Description("Activation Shredder")]
        ActivationShredder,

        [Description("Secure Erase Agent")]
        SecureEraseAgent,

        [Description("Notification System")]
        NotificationSystem,

        [Description("Background")]
        Background,

        [Description("Monitor Empty Recycle Bin")]
        MonitorEmptyRecycleBin,

        [Description("Monitor USB")]
        MonitorUsb,
        
        [Description("Recycle Bin")]
        RecycleBin,

        [Description("Ignore List")]
        IgnoreList,

        /// <summary>
        /// ActivationMain (27) and ActivationWindow (29) sit apart from the activation screens at
        /// 11 to 19, so a value-range check over 11 to 19 misses them.
        /// </summary>
        [Description("Activation Main")]
        ActivationMain,

        /// <summary>
        /// From ABOUT_US, value 28, to the end, each description equals the member name.
        /// </summary>
        [Description("ABOUT_US")]
        ABOUT_US,

        [Description("ActivationWindow")]
        ActivationWindow,

        [Description("AutorunView")]
        AutorunView,

        [Description("CompleteUninstallView")]
        CompleteUninstallView,

        [Description("EulaView")]
        EulaView,

        [Description("ExtensionsView")]
        ExtensionsView,

        [Description("HELP")]
        HELP,

        [Description("HibernationActivation")]
        HibernationActivation,

        [Description("MainWindow")]
        MainWindow,

        [Description("Other")]
        Other,

        [Description("PreferencesWindow")]
        PreferencesWindow,

        [Description("PrivacyGuardView")]
        PrivacyGuardView,

        [Description("PrivacyKeeper")]
        PrivacyKeeper,

        [Description("RegistryView")]
        RegistryView,

        [Description("ScrBuyProduct")]
        ScrBuyProduct,

        [Description("Settings")]
        Settings,

        [Description("ShowPrivacyCleaner")]
        ShowPrivacyCleaner,

        [Description("ShredderView")]
        ShredderView,

        [Description("Shropper")]
        Shropper,

        [Description("Smash")]
        Smash,

        [Description("StandardMainActivation")]
        StandardMainActivation,

        [Description("UninstallPromoView")]
        UninstallPromoView,

        /// <summary>
        /// Last member, with value 50. Only appending here leaves every earlier value unchanged.
        /// </summary>
        [Description("UninstallView")]
        UninstallView,
    }
}
