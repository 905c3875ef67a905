/*
 * Keeps a list of program-and-trace pairs with no duplicates: AddRecord checks Contains before
 * adding, and Remove and Contains match a record only when both strings are equal, compared
 * ordinally with case.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// The privacy records the user chose to keep, by program and kind of trace.
    /// </summary>
    public class CheckedRecordsList : List<CheckedRecord>
    {
        public void AddRecord(string applicationName, string infoType)
        {
            if (!Contains(applicationName, infoType))
            {
                Add(new CheckedRecord { ApplicationName = applicationName, InfoType = infoType });
            }
        }

        public bool Remove(string applicationName, string infoType)
        {
            // Removes every matching record, not just the first, and reports whether any went;
            // false when nothing matched.
            return RemoveAll(record => record.ApplicationName == applicationName && record.InfoType == infoType) > 0;
        }

        public bool Contains(string applicationName, string infoType)
        {
            return Exists(record => record.ApplicationName == applicationName && record.InfoType == infoType);
        }
    }

    public class CheckedRecord
    {
        public string ApplicationName { get; set; }

        public string InfoType { get; set; }
    }
}
