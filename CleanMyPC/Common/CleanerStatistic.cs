using System.Collections.Generic;

namespace CleanMyPC.Common
{
    /// <summary>
    /// How often one cleaner (by name) has scanned or cleaned.
    /// </summary>
    public class CleanerStatistic
    {
        public string Name { get; set; }

        public int ActionsCount { get; set; }
    }

    /// <summary>
    /// The cleaners' statistics in the settings file, one entry per name.
    /// </summary>
    public class CleanerStatisticList : List<CleanerStatistic>
    {
        /// <summary>
        /// The entry of that name; a new one with no actions is added when there is none.
        /// </summary>
        public CleanerStatistic FindOrCreateByName(string name)
        {
            CleanerStatistic statistic = Find(s => s.Name == name);
            if (statistic == null)
            {
                statistic = new CleanerStatistic { Name = name };
                Add(statistic);
            }
            return statistic;
        }
    }
}
