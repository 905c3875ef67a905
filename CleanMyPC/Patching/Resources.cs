namespace CleanMyPC.Patching
{
    /// <summary>
    /// Fixed texts of the patcher.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Separates the parts of a version ("1.5.3").
        /// </summary>
        public const string AssemblyVersionSeparator = ".";
    }
}
