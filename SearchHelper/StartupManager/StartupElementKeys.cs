namespace SearchHelper.StartupManager
{
    /// <summary>
    /// The registry key paths the SectionString parser recognises.
    /// </summary>
    public partial class StartupElement
    {
        public static readonly string HKLMRun = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        public static readonly string HKLMRunOnce = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";
        public static readonly string HKLMRunOnceEx = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnceEx";
        public static readonly string HKLMPolicyRun = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run";
        // Upper case: the parser looks for it in the upper-cased text as it is.
        public static readonly string WOW6432Node = "WOW6432NODE";
    }
}
