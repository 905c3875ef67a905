using System;

namespace Alvario.Common.Uninstall.Data
{
    /// <summary>
    /// A row of uns_application: a program the leftovers database knows.
    /// </summary>
    public class ApplicationEntity
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string MetaData { get; set; }

        public DateTime AddedDate { get; set; }

        public DateTime ModifiedDate { get; set; }
    }
}
