namespace SearchHelper.StartupManager
{
    /// <summary>
    /// Where a startup entry lives. StartupElement compares sections by order: the registry
    /// sections run from HKLMRun to WOW6432NodePolicyRun (the WOW6432Node ones are opened under
    /// the current user hive), the startup folders follow, and SpecialCount ends the list.
    /// </summary>
    public enum StartupSection
    {
        Unknown,
        HKLMRun,
        HKLMRunOnce,
        HKLMRunOnceEx,
        HKLMPolicyRun,
        WOW6432NodeRun,
        WOW6432NodeRunOnce,
        WOW6432NodeRunOnceEx,
        WOW6432NodePolicyRun,
        StartUp,
        AllUsersStartUp,
        SpecialCount
    }
}
