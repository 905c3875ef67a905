namespace CleanMyPC.Common
{
    /// <summary>
    /// Resources of the program's assembly, by pack address.
    /// </summary>
    public static class CleanMyPcResources
    {
        public const string ApplicationIcon = "pack://application:,,,/Images/Icon/CleanMyPC.ico";
    }
}
