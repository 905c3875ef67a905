namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// Where the activation window opens (IUniversalActivationViewModel.SetNewWindows) and the
    /// step it shows.
    /// </summary>
    public enum UniversalActivationStep
    {
        None,

        /// <summary>
        /// Opened the first time from a tool's limit.
        /// </summary>
        First,

        /// <summary>
        /// Opened from a limit with a count-down (the uninstaller's promotion).
        /// </summary>
        Timer,

        /// <summary>
        /// Opened at the key entry.
        /// </summary>
        EnterKey,

        /// <summary>
        /// The offer: buy a licence or enter a key.
        /// </summary>
        Activation,

        /// <summary>
        /// The key (and, for an upgrade key, name and e-mail) entry form.
        /// </summary>
        EnterCode,

        ActivationCompleted
    }

    /// <summary>
    /// What asked for the activation window: the texts and the analytics follow it.
    /// </summary>
    public enum UniversalActivationType
    {
        Undefined,
        MainActivation,
        CleanRegCustomActivation,
        TotalReportActivation,
        CriticalErrorsActivation,
        SecuritySpySettingsActivation,
        PermanentUpdateActivation,
        PermanentCheckingActivation,
        AutorunAddActivation,
        UnlockPrivacyGuardCleaning,
        ActivationShredder,
        WinStore,
        SimpleInDetailedView,
        MyComputerBefore,
        MyComputerAfter,
        Hibernation,
        RegistryBefore,
        RegistryAfter,
        AutoRuns,
        Privacy,
        Shredder,
        Extensions,
        Updates
    }

    /// <summary>
    /// How long the offer in the activation window lasts.
    /// </summary>
    public enum UniversalActivationTime
    {
        Undefined,
        None,
        FiveMinute
    }

    public interface IUniversalActivationViewModel
    {
        void SetNewWindows(ScreensAnalytics screensAnalytics, string eventGaLabel,
            UniversalActivationStep activationStep = UniversalActivationStep.Activation,
            UniversalActivationType activationType = UniversalActivationType.MainActivation,
            UniversalActivationTime activationTime = UniversalActivationTime.Undefined, double sizeToBeCleaned = 0,
            string autorunName = "");
    }
}
