using System;

namespace Alvario.Modules.Uninstall.AvailablePrograms
{
    /// <summary>
    /// End of a step of the program list: the programs are found (ShowAllItems false) or all of
    /// them are listed (ShowAllItems true); Count is the number of programs.
    /// </summary>
    public class ScanCompletedEventArgs : EventArgs
    {
        public ScanCompletedEventArgs(bool showAllItems, long count)
        {
            ShowAllItems = showAllItems;
            Count = count;
        }

        public bool ShowAllItems { get; }

        public long Count { get; }
    }
}
