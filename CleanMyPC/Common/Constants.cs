namespace CleanMyPC.Common
{
    /// <summary>
    /// Names the preferences use: the program's key under HKLM and its Windows service, which
    /// reloads the settings on custom command 128.
    /// </summary>
    public static class Constants
    {
        public const string CpmpcPath = Program.RegistryCMPC;

        public const string UpdateManagerServiceName = "CleanMyPCService";
    }
}
