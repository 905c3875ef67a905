namespace Alvario.Infrastructure
{
    using System.ComponentModel;

    /// <summary>
    /// Google analytics hit type.
    /// </summary>
    public enum HitType
    {
        none, pageview, screenview, @event, transaction, item, social, exception, timing,

        AppView,
    }

    /// <summary>
    /// Event Value in Mixpanel Analytics
    /// </summary>
    public enum MixpanelEventAnalytics
    {
        /// <summary>
        /// The none
        /// </summary>
        [DescriptionAttribute("None")]
        None = 0,

        /// <summary>
        /// The launch
        /// </summary>
        [DescriptionAttribute("Launch")]
        Launch = 1,

        [DescriptionAttribute("Activation")]
        Activation = 2,

        [Description("ANALYSIS")]
        ANALYSIS,

        [Description("ActivationResult")]
        ActivationResult,

        [Description("AppStatus")]
        AppStatus,

        [Description("UnlockBeforeClean")]
        UnlockBeforeClean,
    }

    /// <summary>
    /// Property Value in Mixpanel Analytics
    /// </summary>
    public enum MixpanelPropertyAnalytics
    {
        /// <summary>
        /// The none
        /// </summary>
        [DescriptionAttribute("None")]
        None = 0,

        /// <summary>
        /// The place
        /// </summary>
        [DescriptionAttribute("Place")]
        Place = 1,

        /// <summary>
        /// The total
        /// </summary>
        [DescriptionAttribute("Total")]
        Total = 2,

        /// <summary>
        /// The type
        /// </summary>
        [DescriptionAttribute("Type")]
        Type = 3,

        /// <summary>
        /// The source
        /// </summary>
        [DescriptionAttribute("Source")]
        Source = 4,

        [Description("ACTIVE_DURATIONS")]
        ACTIVE_DURATIONS,

        [Description("AppStatus")]
        AppStatus,

        [Description("Option")]
        Option,

        [Description("Result")]
        Result,
    }

    /// <summary>
    /// Source type in Mixpanel Analytics
    /// </summary>
    public enum MixpanelSourceAnalytics
    {
        /// <summary>
        /// The none
        /// </summary>
        [DescriptionAttribute("None")]
        None,

        /// <summary>
        /// normal type from normal users
        /// </summary>
        [DescriptionAttribute("Normal")]
        Normal,

        [DescriptionAttribute("App Uninstall")]
        AppUninstall,

        [DescriptionAttribute("Empty Trash Bin")]
        EmptyTrashBin,

        [Description("CleanMyCPanel")]
        CleanMyCPanel,
    }

    public enum MixpanelValueAnalytics
    {
        /// <summary>
        /// The none
        /// </summary>
        [DescriptionAttribute("None")]
        None,

        /// <summary>
        /// The trial
        /// </summary>
        [DescriptionAttribute("Trial")]
        Trial,

        /// <summary>
        /// The paid
        /// </summary>
        [DescriptionAttribute("Paid")]
        Paid,

        /// <summary>
        /// The cracked
        /// </summary>
        [DescriptionAttribute("Cracked")]
        Cracked,

        /// <summary>
        /// The menu tab
        /// </summary>
        [DescriptionAttribute("Menu")]
        Menu,

        /// <summary>
        /// The clean
        /// </summary>
        [DescriptionAttribute("Clean")]
        Clean,

        /// <summary>
        /// The hibernation
        /// </summary>
        [DescriptionAttribute("Hibernation")]
        Hibernation,

        /// <summary>
        /// The registry
        /// </summary>
        [DescriptionAttribute("Registry")]
        Registry,

        /// <summary>
        /// The uninstall
        /// </summary>
        [DescriptionAttribute("Uninstall")]
        Uninstall,

        /// <summary>
        /// The gadgets
        /// </summary>
        [DescriptionAttribute("Gadgets")]
        Gadgets,

        /// <summary>
        /// The autorun
        /// </summary>
        [DescriptionAttribute("Autorun")]
        Autorun,

        /// <summary>
        /// The privacy
        /// </summary>
        [DescriptionAttribute("Privacy")]
        Privacy,

        /// <summary>
        /// The erase
        /// </summary>
        [DescriptionAttribute("Erase")]
        Erase,

        [Description("AppActivating")]
        AppActivating,

        [Description("AppLaunch")]
        AppLaunch,

        [Description("AppLicensing")]
        AppLicensing,

        [Description("AppMainWindows")]
        AppMainWindows,

        [Description("AppNotFreeDisk")]
        AppNotFreeDisk,

        [Description("AppQuit")]
        AppQuit,

        [Description("AppReinstall")]
        AppReinstall,

        [Description("AppTutorial")]
        AppTutorial,

        [Description("AppUnknownError")]
        AppUnknownError,

        [Description("AppUpdate")]
        AppUpdate,

        [Description("AppWarranty")]
        AppWarranty,

        [Description("AutorunAddActivation")]
        AutorunAddActivation,

        [Description("BeforeClean")]
        BeforeClean,

        [Description("Best")]
        Best,

        [Description("CleanRegCustomActivation")]
        CleanRegCustomActivation,

        [Description("CriticalErrorsActivation")]
        CriticalErrorsActivation,

        [Description("Extreme_High")]
        Extreme_High,

        [Description("FullVersionActivated")]
        FullVersionActivated,

        [Description("High")]
        High,

        [Description("Low")]
        Low,

        [Description("Medium")]
        Medium,

        [Description("Medium_High")]
        Medium_High,

        [Description("Medium_Low")]
        Medium_Low,

        [Description("PermanentCheckingActivation")]
        PermanentCheckingActivation,

        [Description("PermanentUpdateActivation")]
        PermanentUpdateActivation,

        [Description("SecuritySpySettingsActivation")]
        SecuritySpySettingsActivation,

        [Description("SpyActivation")]
        SpyActivation,

        [Description("TotalReportActivation")]
        TotalReportActivation,

        [Description("Very_High")]
        Very_High,
    }

    /// <summary>
    /// Defines Region names
    /// </summary>
    public static class RegionNames
    {
        /// <summary>
        /// The main region name
        /// </summary>
        public const string MainRegion = "MainRegion";

        /// <summary>
        /// The Second region name
        /// </summary>
        public const string SecondRegion = "SecondRegion";

        /// <summary>
        /// The Header region name
        /// </summary>
        public const string HeaderRegion = "HeaderRegion";

        /// <summary>
        /// The menu region name
        /// </summary>
        public const string MenuRegion = "MenuRegion";
    }

    public enum StartAppType
    {
        none, start, end,

        None,

        Start,

        Stop,

        System,

        Undefined,
    }

    /// <summary>
    /// Enums for the Uninstall Fully Finished Page
    /// </summary>
    public enum UninstallFullyFinishedType : long
    {
        /// <summary>
        /// The no leftovers
        /// </summary>
        NoLeftovers = 0,

        /// <summary>
        /// The there are leftovers but none were selected for cleanup
        /// </summary>
        ThereAreLeftoversButNoneWereSelectedForCleanup = 1,

        /// <summary>
        /// The leftovers cleaned
        /// </summary>
        LeftoversCleaned = 2,

        /// <summary>
        /// The leftovers cleaned using registry traces
        /// </summary>
        LeftoversCleanedUsingTraces = 3,
    }
}
