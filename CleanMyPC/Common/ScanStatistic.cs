using System.Collections.Generic;

namespace CleanMyPC.Common
{
    /// <summary>
    /// What the last scan found for one user (by name), in bytes.
    /// </summary>
    public class ScanStatistic
    {
        public string Name { get; set; }

        public long FoundSize { get; set; }
    }

    /// <summary>
    /// The last scans in the settings file, one entry per user name.
    /// </summary>
    public class ScanStatisticList : List<ScanStatistic>
    {
        /// <summary>
        /// The entry of that name; a new empty one is added when there is none.
        /// </summary>
        public ScanStatistic FindOrCreateByName(string name)
        {
            ScanStatistic statistic = Find(s => s.Name == name);
            if (statistic == null)
            {
                statistic = new ScanStatistic { Name = name };
                Add(statistic);
            }
            return statistic;
        }
    }
}
