using Alvario.Modules.Logging;

namespace CleanMyPC
{
    public static partial class Program
    {
        /// <summary>
        /// The program's key under HKLM: install date, privacy flag, last update check, time
        /// offset to the server.
        /// </summary>
        public const string RegistryCMPC = @"SOFTWARE\CleanMyPC";

        /// <summary>
        /// The installed program's key under HKLM, where the interface language's name is kept.
        /// </summary>
        public const string RegistryCMPC2 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\CleanMyPC";

        /// <summary>
        /// A step of the start and of the settings code, into the program's log.
        /// </summary>
        public static void InternalLog(string message)
        {
            LoggerCmpc.Current.LogDebug(message);
        }
    }
}
