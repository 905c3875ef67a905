using System.Collections.Generic;

namespace CleanMyPC.Common
{
    /// <summary>
    /// A list of strings in the settings file (the system cultures seen on the last load).
    /// </summary>
    public class StringList : List<string>
    {
        /// <summary>
        /// Fills newList when one is given, else a new list.
        /// </summary>
        public StringList Clone(StringList newList)
        {
            StringList list = newList ?? new StringList();
            list.AddRange(this);
            return list;
        }
    }
}
