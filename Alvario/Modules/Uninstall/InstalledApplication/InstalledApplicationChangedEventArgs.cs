using System;
using System.Collections.Generic;
using Alvario.Infrastructure.Uninstall.Enums;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.InstalledApplication
{
    /// <summary>
    /// The programs an uninstall run changed: each is gone (Remove) or still installed (Update).
    /// </summary>
    public class InstalledApplicationChangedEventArgs : EventArgs
    {
        public InstalledApplicationChangedEventArgs(Dictionary<IInstalledProgramViewModel, InstalledApplicationEventType> applicationsChangesDictionary)
        {
            ApplicationsChangesDictionary = applicationsChangesDictionary;
        }

        public Dictionary<IInstalledProgramViewModel, InstalledApplicationEventType> ApplicationsChangesDictionary { get; }
    }
}
