using System;

namespace Common.Classes
{
    /// <summary>
    /// One Windows system restore point as the SystemRestore WMI class lists it.
    /// </summary>
    public class SystemRestorePoint
    {
        public DateTime CreationTime { get; set; }

        public string Description { get; set; }

        public int SequenceNumber { get; set; }
    }
}
