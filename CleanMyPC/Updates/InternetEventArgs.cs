using System;

namespace CleanMyPC.Updates
{
    /// <summary>
    /// An update check that failed: whether the machine had an internet connection at all.
    /// </summary>
    public class InternetEventArgs : EventArgs
    {
        public bool? ConnectionExists { get; set; }
    }
}
