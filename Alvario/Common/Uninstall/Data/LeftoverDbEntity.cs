using System;

namespace Alvario.Common.Uninstall.Data
{
    /// <summary>
    /// A row of uns_leftoverdb: the revision the leftovers database file holds.
    /// </summary>
    public class LeftoverDbEntity
    {
        public long Id { get; set; }

        public int Revision { get; set; }

        public string MetaData { get; set; }

        public DateTime AddedDate { get; set; }

        public DateTime ModifiedDate { get; set; }
    }
}
