using System;

namespace Alvario.Modules.Uninstall.AvailablePrograms
{
    /// <summary>
    /// Progress of listing the programs, 0 to 100.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(double progressArea)
        {
            ProgressArea = progressArea;
        }

        public double ProgressArea { get; }
    }
}
