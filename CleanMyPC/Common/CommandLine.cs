namespace CleanMyPC.Common
{
    /// <summary>
    /// The program's command-line arguments.
    /// </summary>
    public static class CommandLine
    {
        /// <summary>
        /// Asks the running copy for a new clean-up window even when one for the same device is
        /// open.
        /// </summary>
        public static string NewWindowArgument()
        {
            return "--new-window";
        }
    }
}
