namespace CleanMyPC.Data
{
    /// <summary>
    /// Names the program's resources are found by.
    /// </summary>
    public static class CultureConstants
    {
        /// <summary>
        /// The program's assembly name, as pack URIs of its own resources name it.
        /// </summary>
        public const string DefaultApplicationName = "CleanMyPC";
    }
}
