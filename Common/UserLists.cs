using System;

namespace Common
{
    /// <summary>
    /// The user's lists, kept in one file: the gray list (items the user unchecked; they come back
    /// unchecked after the next scan), the black list (items the user took out of the results; the
    /// scanner leaves them out) and the privacy records the user keeps.
    /// </summary>
    public class UserLists : XmlParser<UserLists>
    {
        private static UserLists _current;
        private static readonly object CurrentLock = new object();

        static UserLists()
        {
            PathToSave = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CleanMyPC\UserLists.xml";
        }

        public UserLists()
        {
            GrayList = new UserList();
            BlackList = new UserList();
            CheckedRecordsList = new CheckedRecordsList();
        }

        public static string PathToSave { get; set; }

        /// <summary>
        /// Read from PathToSave on first use; empty lists when the file is missing or unreadable.
        /// </summary>
        public static UserLists Current
        {
            get
            {
                lock (CurrentLock)
                {
                    if (_current == null)
                    {
                        _current = XmlParser<UserLists>.GetObject(PathToSave) ?? new UserLists();
                    }
                    return _current;
                }
            }
        }

        public UserList GrayList { get; set; }

        public UserList BlackList { get; set; }

        public CheckedRecordsList CheckedRecordsList { get; set; }
    }
}
