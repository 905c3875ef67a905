/*
 * Lists the analytics actions as an enum whose members take implicit values from 0 upward in
 * declaration order, since none is assigned a number. Each member carries a DescriptionAttribute
 * string that a reader of that attribute receives, while ToString() yields the member name. For
 * many members the two differ in spacing, punctuation or wording. Because the values are
 * positional, inserting, removing or reordering a member shifts the number of every member after
 * it, so an integer saved earlier would then map to a different member.
 */
#region using directives

using System.ComponentModel;

#endregion

namespace Alvario.Infrastructure
{
    #region ActionAnalytics

    /// <summary>
    /// ActionAnalytics enum.
    /// </summary>
    public enum ActionAnalytics
    {
        /// <summary>
        /// None is 0 and is therefore the value of any ActionAnalytics field left unassigned, for
        /// example in a freshly constructed object. NoEvent near the end is a separate member with
        /// value 197 and the text "NoEvent".
        /// </summary>
        [Description("None")]
        None,

        /// <summary>
        /// Open is 1 and ScanStarted is 2. Each member is one above the one before it, so the value
        /// of any member equals the count of members declared ahead of it.
        /// </summary>
        [Description("Open")]
        Open,

        [Description("Scan Started")]
        ScanStarted,

        /// <summary>
        /// Its text, "First Scan Completed", is also the text of FirstScanCompleted further down,
        /// so the two can only be told apart by value: this one is 3 and that one is 93. A lookup
        /// from description back to member finds two matches.
        /// </summary>
        [Description("First Scan Completed")]
        FirstScanCompletedTotalFound,

        /// <summary>
        /// Shares the text "Scan Completed" with ScanCompleted. The value is 4 here and 94 there,
        /// so mapping text to member is ambiguous for this pair as well.
        /// </summary>
        [Description("Scan Completed")]
        ScanCompletedTotalFound,

        /// <summary>
        /// The trailing colon and the slash-separated stage are part of the returned description
        /// string, so any consumer of the text receives them. ScanStarted's text has neither.
        /// </summary>
        [Description("Scan Completed / Smart Selected:")]
        ScanCompletedSmartSelected,

        [Description("Scan Completed / Time Elapsed:")]
        ScanCompletedTimeElapsed,

        /// <summary>
        /// Values 7 to 10 are the interrupted-scan members, declared in the order total found,
        /// smart selected, time elapsed, module.
        /// </summary>
        [Description("Scan Interrupted / Total Found:")]
        ScanInterruptedTotalFound,

        [Description("Scan Interrupted / Smart Selected:")]
        ScanInterruptedSmartSelected,

        [Description("Scan Interrupted / Time Elapsed:")]
        ScanInterruptedTimeElapsed,

        [Description("Scan Interrupted / Module:")]
        ScanInterruptedModule,

        /// <summary>
        /// The apostrophe here is the typographic U+2019, not ASCII, so an ordinal comparison with
        /// "What's New" typed with a plain apostrophe returns false. The notification text further
        /// down uses the ASCII apostrophe instead.
        /// </summary>
        [Description("What’s New")]
        WhatIsNew,

        [Description("Cleanup Started")]
        CleanupStarted,

        [Description("Cleanup Completed / Cleaned:")]
        CleanupCompletedCleaned,

        [Description("Cleanup Completed / Time Elapsed:")]
        CleanupCompletedTimeElapsed,

        [Description("Cleanup Interrupted / Module:")]
        CleanupInterruptedModule,

        [Description("Cleanup Interrupted / Time Elapsed")]
        CleanupInterruptedTimeElapsed,

        /// <summary>
        /// UninstallStarted is 17. It opens the uninstall members, whose values run through 24 for
        /// StoreAppUninstallCompleted.
        /// </summary>
        [Description("Uninstall Started")]
        UninstallStarted,

        [Description("Multi Uninstall Started")]
        MultiUninstallStarted,

        [Description("Multi Uninstall Completed")]
        MultiUninstallCompleted,

        [Description("Multi Uninstall Cleanup Started")]
        MultiUninstallCleanupStarted,

        [Description("Multi Uninstall Cleanup Completed")]
        MultiUninstallCleanupCompleted,

        [Description("Store App Uninstall Started")]
        StoreAppUninstallStarted,

        [Description("Uninstall Completed")]
        UninstallCompleted,

        [Description("Store App Uninstall Completed")]
        StoreAppUninstallCompleted,

        /// <summary>
        /// CleanupCompleted, value 25, is declared apart from the other cleanup members at 12 to
        /// 16, so grouping by value range does not gather every cleanup action.
        /// </summary>
        [Description("Cleanup Completed")]
        CleanupCompleted,

        [Description("Complete Uninstall Completed / Time Elapsed:")]
        CompleteUninstallCompletedTimeElapsed,

        [Description("Complete Uninstall Interrupted / Time Elapsed:")]
        CompleteUninstallInterruptedTimeElapsed,

        [Description("Module Cleaned")]
        ModuleCleaned,

        [Description("Module Selected")]
        ModuleSelected,

        [Description("App Disabled")]
        AppDisabled,

        [Description("App Enabled")]
        AppEnabled,

        [Description("App Name")]
        AppName,

        [Description("Add Item")]
        AddItem,

        [Description("Items Deleted")]
        ItemsDeleted,

        /// <summary>
        /// Activation is 35 here, while CategoryAnalytics.Activation, with the same text, is 13.
        /// Casting a value from one enum to the other therefore lands on an unrelated member.
        /// </summary>
        [Description("Activation")]
        Activation,

        [Description("Re-Activation")]
        ReActivation,

        [Description("Launch")]
        Launch,

        [Description("App Launch Total")]
        AppLaunchTotal,

        [Description("Quit")]
        Quit,

        [Description("Launch Source")]
        LaunchSource,

        /// <summary>
        /// The dash is an en dash (U+2013), not a hyphen, so this text will not equal a version
        /// typed with '-'.
        /// </summary>
        [Description("Amount Deleted – Twitter Total")]
        AmountDeletedTwitterTotal,

        [Description("List Other Places")]
        ListOtherPlaces,

        [Description("Open Options")]
        OpenOptions,

        [Description("Manage Ignore List")]
        ManageIgnoreList,

        [Description("Select/Deselect Language")]
        SelectDeselectLanguage,

        [Description("Select/Deselect Removal on Connected devices")]
        SelectDeselectRemovalonConnecteddevices,

        [Description("Select/Deselect Enable Safe Erase drop agent")]
        SelectDeselectEnableSafeErasedropagent,

        /// <summary>
        /// RecycleBinMonitorSet is 48 and RecycleBinMonitor is 78. Their texts differ only by the
        /// word Set, so a prefix match on "Recycle Bin Monitor" catches both.
        /// </summary>
        [Description("Recycle Bin Monitor Set")]
        RecycleBinMonitorSet,

        [Description("Enable/Disable Sounds")]
        EnableDisableSounds,

        [Description("Select Interface Language")]
        SelecInterfaceLanguage,

        [Description("Select/Deselect Anonymous Reports")]
        SelectDeselectAnonymousReports,

        [Description("Select/Deselect Auto Updates")]
        SelectDeselectAutoUpdates,

        [Description("Check for Auto Update")]
        CheckforAutoUpdate,

        [Description("Select Notification Autorun")]
        SelectNotificationAutorun,

        [Description("Select Notification Browser Closed")]
        SelectNotificationBrowserClosed,

        [Description("Select Notification File Deleted")]
        SelectNotificationFileDeleted,

        [Description("Select Notification Application Link Deleted")]
        SelectNotificationApplicationLinkDeleted,

        [Description("Select Notification Regular Maintenance")]
        SelectNotificationRegularMaintenance,

        /// <summary>
        /// Unlike WhatIsNew's text, this apostrophe is the ASCII one.
        /// </summary>
        [Description("Select Notification You're logged in")]
        SelectNotificationYouAreloggedIn,

        [Description("Open Help")]
        OpenHelp,

        [Description("Open Support Center")]
        OpenSupportCenter,

        [Description("Open Report Issue")]
        OpenReportIssue,

        [Description("Open About")]
        OpenAbout,

        [Description("Open License")]
        OpenLicense,

        [Description("Submit Issue")]
        SubmitIssue,

        [Description("Check for Updates automatically")]
        CheckForUpdatesautomatically,

        [Description("Send anonymous system profile")]
        SendAnonymousSystemProfile,

        [Description("Uninstalled")]
        Uninstalled,

        [Description("Refresh")]
        Refresh,

        [Description("Anonymous Reports")]
        AnonymousReports,

        [Description("Auto Updates")]
        AutoUpdates,

        /// <summary>
        /// Four update-check members have distinct texts and values: CheckforAutoUpdate 53,
        /// CheckForUpdatesautomatically 66, CheckForUpdate 72 and CheckUpdatesClick 165.
        /// </summary>
        [Description("Check for Update")]
        CheckForUpdate,

        [Description("Open Tab")]
        OpenTab,

        [Description("Cleaning Language Enable")]
        CleaningLanguageEnable,

        [Description("Cleaning Language Disable")]
        CleaningLanguageDisable,

        [Description("Connected Drives Cleaning")]
        ConnectedDrivesCleaning,

        [Description("Shredder Drop Agent")]
        ShredderDropAgent,

        [Description("Recycle Bin Monitor")]
        RecycleBinMonitor,


        /// <summary>
        /// The extra blank line above does not affect numbering, because only declaration order
        /// counts: RecycleBinMonitor is 78 and Sounds is 79.
        /// </summary>
        [Description("Sounds")]
        Sounds,

        [Description("Interface Language")]
        InterfaceLanguage,

        [Description("Free Space")]
        FreeSpace,

        [Description("Used Space")]
        UsedSpace,

        [Description("Installed")]
        Installed,

        /// <summary>
        /// The four update members take 84 to 87 in the order shown: available, dismissed, started,
        /// complete.
        /// </summary>
        [Description("Update Available Shown")]
        UpdateAvailableShown,

        [Description("Update Available Dismissed")]
        UpdateAvailableDismissed,

        [Description("Update Started")]
        UpdateStarted,

        [Description("Update Complete")]
        UpdateComplete,

        [Description("Add to Ignore List")]
        AddToIgnoreList,

        [Description("Remove from Ignore List")]
        RemovefromIgnoreList,

        [Description("Show Scan Details")]
        ShowScanDetails,

        /// <summary>
        /// ScanInterrupted (91) and CleanupInterrupted (92) carry bare texts. The earlier
        /// interrupted members at 7 to 10 and 15 to 16 add a stage after a slash.
        /// </summary>
        [Description("Scan Interrupted")]
        ScanInterrupted,

        [Description("Cleanup Interrupted")]
        CleanupInterrupted,

        /// <summary>
        /// Second holder of the text "First Scan Completed", with value 93.
        /// FirstScanCompletedTotalFound, value 3, has the same text.
        /// </summary>
        [Description("First Scan Completed")]
        FirstScanCompleted,

        [Description("Scan Completed")]
        ScanCompleted,

        [Description("First Enable")]
        FirstEnable,

        [Description("First Disable")]
        FirstDisable,

        [Description("Enable")]
        Enable,

        [Description("Disable")]
        Disable,

        /// <summary>
        /// CompleteUninstallTime is 99. CompleteUninstallCompletedTimeElapsed near the top, value
        /// 26, is a separate member with different text.
        /// </summary>
        [Description("Complete Uninstall Time")]
        CompleteUninstallTime,

        [Description("Complete Uninstall Interrupted Time")]
        CompleteUninstallInterruptedTime,

        [Description("Uninstall Fully Finished")]
        UninstallFullyFinished,

        [Description("Uninstall Time")]
        UninstallTime,

        [Description("Store App Uninstall Time")]
        StoreAppUninstallTime,

        [Description("Cleanup Time")]
        CleanupTime,

        [Description("Uninstall Interrupted Time")]
        UninstallInterruptedTime,

        [Description("Cleanup Interrupted Time")]
        CleanupInterruptedTime,

        /// <summary>
        /// LeftoverSearchError is 107, and the leftover search members stay contiguous through
        /// LeftoverSearchInterruptedTime at 111.
        /// </summary>
        [Description("Leftover Search Error")]
        LeftoverSearchError,

        [Description("Leftover Search Started")]
        LeftoverSearchStarted,

        [Description("Leftover Search Completed")]
        LeftoverSearchCompleted,

        [Description("Leftover Search Time")]
        LeftoverSearchTime,

        [Description("Leftover Search Interrupted Time")]
        LeftoverSearchInterruptedTime,

        [Description("Cleanup Error")]
        CleanupError,

        [Description("Removed")]
        Removed,

        /// <summary>
        /// The cleanup-completed members from cache through authorization run from 114 to 120.
        /// </summary>
        [Description("Cache Cleanup Completed")]
        CacheCleanupCompleted,

        [Description("Cookies Cleanup Completed")]
        CookiesCleanupCompleted,

        [Description("Session Cleanup Completed")]
        SessionCleanupCompleted,

        [Description("History Cleanup Completed")]
        HistoryCleanupCompleted,

        [Description("Storage Cleanup Completed")]
        StorageCleanupCompleted,

        [Description("Downloads History Cleanup Completed")]
        DownloadsHistoryCleanupCompleted,

        [Description("Authorization  Cleanup Completed")]
        AuthorizationCleanupCompleted,

        [Description("Files Deleted")]
        FilesDeleted,

        [Description("Link Deleted")]
        LinkDeleted,

        [Description("Autorun Added")]
        AutorunAdded,

        [Description("Browser Closed")]
        BrowserClosed,

        [Description("Registry Dirty")]
        RegistryDirty,

        [Description("Regular Clean")]
        RegularClean,

        [Description("Background Interaction")]
        BackgroundInteraction,

        [Description("Secure Empty Recycle Bin Shown")]
        SecureEmptyRecycleBinShown,

        [Description("Christmas Notification")]
        ChristmasNotification,

        [Description("Cleaning Reminder Shown")]
        CleaningReminderShown,

        [Description("Registry Cleaning Shown")]
        RegistryCleaningShown,

        [Description("Browser Cleaning Shown")]
        BrowserCleaningShown,

        [Description("Uninstall Shown")]
        UninstallShown,

        [Description("Autorun Shown")]
        AutorunShown,

        [Description("Monitor Interaction")]
        MonitorInteraction,

        [Description("Twitter")]
        Twitter,

        [Description("Facebook")]
        Facebook,

        [Description("Normal Launch")]
        NormalLaunch,

        /// <summary>
        /// The blank lines around these launch members leave numbering untouched:
        /// ContextUninstallLaunch is 139, NotificationAutorunLaunch 140 and
        /// NotificationUninstallLaunch 141.
        /// </summary>
        [Description("Context Uninstall Launch")]
        ContextUninstallLaunch,


        [Description("Notification Autorun Launch")]
        NotificationAutorunLaunch,


        [Description("Notification Uninstall Launch")]
        NotificationUninstallLaunch,

        [Description("Notification Browser Cleaning")]
        NotificationBrowserCleaning,

        [Description("Notification Cleaning Reminder\t")]
        NotificationCleaningReminder,

        [Description("Notification Registry Cleaning")]
        NotificationRegistryCleaning,

        [Description("Module Limit")]
        ModuleLimit,

        [Description("Activation Screen")]
        ActivationScreen,

        [Description("Activation Limit Screen")]
        ActivationLimitScreen,

        /// <summary>
        /// Shown is 148, Dismissed 149, ClickBuy 150, ClickEnterCode 151 and Success 152.
        /// </summary>
        [Description("Shown")]
        Shown,

        [Description("Dismissed")]
        Dismissed,

        [Description("Click Buy")]
        ClickBuy,

        [Description("Click Enter Code")]
        ClickEnterCode,

        [Description("Success")]
        Success,

        [Description("Cleaned Space")]
        CleanedSpace,

        [Description("Error")]
        Error,

        [Description("Discount Shown")]
        DiscountShown,

        /// <summary>
        /// From ANALYYSED, value 156, to the last member, every description equals the member name,
        /// so an attribute reader and ToString() return the same string. Renaming one of these
        /// members changes ToString() but not the description.
        /// </summary>
        [Description("ANALYYSED")]
        ANALYYSED,

        [Description("ActionOpen")]
        ActionOpen,

        [Description("ActivationClosedWindowButtonClicked")]
        ActivationClosedWindowButtonClicked,

        [Description("ActivationWindowEnterKeyClicked")]
        ActivationWindowEnterKeyClicked,

        [Description("ActivationWindowGetOneInStoreClicked")]
        ActivationWindowGetOneInStoreClicked,

        [Description("ActivationWindowOpened")]
        ActivationWindowOpened,

        [Description("AdvancedRecycleMonitorSizePreferenceDeside")]
        AdvancedRecycleMonitorSizePreferenceDeside,

        [Description("AutomaticCleanSystemJunkPreferenceDeside")]
        AutomaticCleanSystemJunkPreferenceDeside,

        [Description("CheckForUpdatesPreferenceDeside")]
        CheckForUpdatesPreferenceDeside,

        [Description("CheckUpdatesClick")]
        CheckUpdatesClick,

        [Description("CleanPreferenceDeside")]
        CleanPreferenceDeside,

        [Description("CleanUninstallApp")]
        CleanUninstallApp,

        [Description("CleanerRun")]
        CleanerRun,

        [Description("CleanersFound")]
        CleanersFound,

        [Description("CleanersFoundAndCleaned")]
        CleanersFoundAndCleaned,

        [Description("CleanersRun")]
        CleanersRun,

        [Description("CleanersSize")]
        CleanersSize,

        [Description("Click")]
        Click,

        [Description("DeleteAutomaticDestinationsSystemWindows")]
        DeleteAutomaticDestinationsSystemWindows,

        [Description("DeleteFilesSystemWindows")]
        DeleteFilesSystemWindows,

        [Description("DeleteJumpListsApplication")]
        DeleteJumpListsApplication,

        [Description("DeleteRecordSearch")]
        DeleteRecordSearch,

        [Description("DeleteRunCommand")]
        DeleteRunCommand,

        [Description("DeleteThumbCache")]
        DeleteThumbCache,

        [Description("DeleteTypedPath")]
        DeleteTypedPath,

        [Description("EnableSecureEraseDropAgentPreferenceDeside")]
        EnableSecureEraseDropAgentPreferenceDeside,

        [Description("EnableSoundsPreferenceDeside")]
        EnableSoundsPreferenceDeside,

        [Description("Growth_OpenPurchasePage")]
        Growth_OpenPurchasePage,

        [Description("HelpsPageButtonClick")]
        HelpsPageButtonClick,

        [Description("HelpsTermsClick")]
        HelpsTermsClick,

        [Description("HibernationDisable")]
        HibernationDisable,

        [Description("HibernationDisableClick")]
        HibernationDisableClick,

        [Description("HibernationEnable")]
        HibernationEnable,

        [Description("HibernationEnableClick")]
        HibernationEnableClick,

        [Description("LanguagePreferenceDeside")]
        LanguagePreferenceDeside,

        [Description("LanguagesPreferenceDeside")]
        LanguagesPreferenceDeside,

        [Description("LanguagesPreferenceDisableDeside")]
        LanguagesPreferenceDisableDeside,

        /// <summary>
        /// The text is "Leftmenu" with a lowercase m, while CategoryAnalytics.LeftMenu's text is
        /// "LeftMenu". An ordinal string comparison treats them as different.
        /// </summary>
        [Description("Leftmenu")]
        Leftmenu,

        [Description("LowerCPUPreferenceDeside")]
        LowerCPUPreferenceDeside,

        [Description("MalwareScanPreferenceDeside")]
        MalwareScanPreferenceDeside,

        [Description("More")]
        More,

        /// <summary>
        /// NoEvent is 197 with the text "NoEvent". It is not the default value, which is None at 0.
        /// </summary>
        [Description("NoEvent")]
        NoEvent,

        [Description("OpenActivateWindow")]
        OpenActivateWindow,

        [Description("OpenWindow")]
        OpenWindow,

        [Description("PreferencesTabMenuClick")]
        PreferencesTabMenuClick,

        [Description("RamRebootPreferenceDeside")]
        RamRebootPreferenceDeside,

        [Description("ReportToDevelopersButtonClick")]
        ReportToDevelopersButtonClick,

        [Description("ScreenOpen")]
        ScreenOpen,

        [Description("ShareSystemInfoPreferenceDeside")]
        ShareSystemInfoPreferenceDeside,

        [Description("SpeedFanPreferenceDeside")]
        SpeedFanPreferenceDeside,

        [Description("Start")]
        Start,

        [Description("StartFinish")]
        StartFinish,

        [Description("Statistics")]
        Statistics,

        [Description("SuccessCleanUninstall")]
        SuccessCleanUninstall,

        [Description("SuccessUninstall")]
        SuccessUninstall,

        [Description("TuningPreferenceDeside")]
        TuningPreferenceDeside,

        [Description("UninstallApp")]
        UninstallApp,

        /// <summary>
        /// Last member, with value 213. Appending a new member after it gives 214 and keeps every
        /// existing value, whereas inserting one anywhere earlier renumbers all the members that
        /// follow.
        /// </summary>
        [Description("UninstallerScanCompleted")]
        UninstallerScanCompleted,
    }

    #endregion
}
