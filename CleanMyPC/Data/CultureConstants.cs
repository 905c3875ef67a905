namespace CleanMyPC.Data
{
    public static class CultureConstants
    {
        /// <summary>
        /// The program's assembly name, which its pack URIs name.
        /// </summary>
        public const string DefaultApplicationName = "CleanMyPC";
    }
}
