/*
 * Lists the analytics categories as an enum, with implicit values from 0 to 41 in declaration
 * order and a DescriptionAttribute text per member that ToString() does not return. Names shared
 * with ScreensAnalytics or ActionAnalytics carry different numbers there, so values cannot be cast
 * across these enums.
 */
#region using directives

using System.ComponentModel;

#endregion

namespace Alvario.Infrastructure
{
    /// <summary>
    /// Category Analytics.
    /// </summary>
    public enum CategoryAnalytics
    {
        /// <summary>
        /// None is 0, the default for an unassigned CategoryAnalytics value.
        /// </summary>
        [Description("None")]
        None,

        [Description("My Computer")]
        MyComputer,

        [Description("Trash & Junk")]
        TrashJunk,

        [Description("Caches & Logs")]
        CachesLogs,

        /// <summary>
        /// Hibernation is 4 here but 2 in ScreensAnalytics, one example of why a cast between the
        /// enums picks the wrong member.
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
        /// Options is 11. ScreensAnalytics gives the text "Options" to its member Preferences
        /// instead.
        /// </summary>
        [Description("Options")]
        Options,

        [Description("Help")]
        Help,

        [Description("Activation")]
        Activation,

        [Description("Trial")]
        Trial,

        [Description("Navigation")]
        Navigation,

        [Description("Sharing")]
        Sharing,

        [Description("Updates Suggestion")]
        UpdatesSuggestion,

        [Description("Updater")]
        Updater,

        [Description("Uninstall")]
        Uninstall,

        [Description("User Data")]
        UserData,

        [Description("Notification")]
        Notification,

        [Description("Interaction")]
        Interaction,

        [Description("Launch Source")]
        LaunchSource,

        [Description("Deactivation")]
        Deactivation,
        
        [Description("Discount")]
        Discount,

        /// <summary>
        /// From Access on, each description equals its member name, so renaming one changes
        /// ToString() but not the text.
        /// </summary>
        [Description("Access")]
        Access,

        [Description("Action")]
        Action,

        [Description("ActionWithLicense")]
        ActionWithLicense,

        [Description("Activations")]
        Activations,

        [Description("Application")]
        Application,

        [Description("Button")]
        Button,

        [Description("Cleaners")]
        Cleaners,

        [Description("HelpWindow")]
        HelpWindow,

        [Description("LeftMenu")]
        LeftMenu,

        [Description("PC_SCORE")]
        PC_SCORE,

        [Description("PreferencesWindow")]
        PreferencesWindow,

        [Description("PreferencesWindows")]
        PreferencesWindows,

        [Description("Scanning")]
        Scanning,

        [Description("ScrBuyProduct")]
        ScrBuyProduct,

        [Description("System")]
        System,

        /// <summary>
        /// Last member, with value 41. Adding a member here keeps all existing values.
        /// </summary>
        [Description("Uninstaller")]
        Uninstaller,
    }
}
