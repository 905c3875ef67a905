using System;

namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// Carries the new Google Analytics logging status of IDebugModeOperation.GALogStatusChange.
    /// </summary>
    public class GALogEventArgs : EventArgs
    {
        public GALogEventArgs(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; private set; }
    }
}
