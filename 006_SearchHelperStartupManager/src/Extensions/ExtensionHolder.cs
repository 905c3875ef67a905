namespace SearchHelper.Extensions
{
    /// <summary>
    /// A program that holds data open while it runs, so the data can be erased only once it
    /// has been closed.
    /// </summary>
    public class ExtensionHolder
    {
        public string Name { get; set; }

        /// <summary>
        /// The process name without ".exe", as Process.GetProcessesByName takes it.
        /// </summary>
        public string ProcessName { get; set; }
    }
}
