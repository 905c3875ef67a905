using Common;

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

        /// <summary>
        /// The program's icon (the result item's IconImage, an ImageSource) shown while it must be
        /// closed.
        /// </summary>
        public object Icon { get; set; }

        /// <summary>
        /// The junk cleaner's result item whose files the program holds.
        /// </summary>
        public ResultInfo AssosiatedInfo { get; set; }

        /// <summary>
        /// The clean run that waits for the program to close.
        /// </summary>
        public ICleanController AssosiatedCleanContoller { get; set; }
    }
}
