namespace CleanMyPC
{
    /// <summary>
    /// The program's licence state. Minimal form for the settings, which ask it to refresh its
    /// texts after the interface language changed; the licence checks come with the licence part
    /// and nothing here activates.
    /// </summary>
    public static partial class ActivationApp
    {
        /// <summary>
        /// Nothing shows licence texts yet, so there is nothing to refresh.
        /// </summary>
        public static void RefreshUI()
        {
        }
    }
}
