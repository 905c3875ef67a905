namespace CleanMyPC.Methods
{
    /// <summary>
    /// The older preferences window's names for the program's service and its key under HKLM
    /// (SofwareKeyName\ApplicationName); the same ones Constants holds.
    /// </summary>
    public static class Config
    {
        public const string ServiceName = CleanMyPC.Common.Constants.UpdateManagerServiceName;

        public const string SofwareKeyName = "SOFTWARE";

        public const string ApplicationName = "CleanMyPC";
    }
}
