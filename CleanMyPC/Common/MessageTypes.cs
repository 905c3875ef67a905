namespace CleanMyPC.Common
{
    /// <summary>
    /// The program's own message boxes (the windows, updates and cleaner name them); each one's
    /// text is the Locale text of the same name.
    /// </summary>
    public enum MessageTypes
    {
        AddToBlackList,
        CannotLaunchStandardUninstaller,
        CantUpdateNoConnectionToServer,
        CantUpdateNoInternet,
        DefaultBrowserIsNotSet,
        GrayListAlreadyIsEmpty,
        GrayListHasBeenSuccessfullyCleaned,
        PleaseSelectCheckbox,
        ReallyResetGrayList,
        ThereIsNoInternet,
        UnableToUninstall,
        UncheckSystemLanguage,
        UpdateErrorCouldNotReplaceFile,
        UpdateErrorVerifyFailed,
        YouDontSeemToHaveAnAppropriateProgram,
        ZeroCleanSize
    }
}
