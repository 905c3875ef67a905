using Common.Classes;

namespace CleanMyPC.Common
{
    /// <summary>
    /// A restore point found for the System Junk list: the point, its folder and the bytes it
    /// takes there.
    /// </summary>
    public class SystemRestorePointInfoWithSize
    {
        public SystemRestorePoint sysRestPoint;

        public int SequenceNumber { get { return sysRestPoint.SequenceNumber; } }

        /// <summary>
        /// The point's folder (System Volume Information\_restore{…}\RP&lt;number&gt;); null when
        /// the system keeps no folder per point.
        /// </summary>
        public string FileName { get; set; }

        public long SizeRestorePoint { get; set; }
    }
}
