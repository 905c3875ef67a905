using System.Collections.Generic;
using System.ComponentModel;

namespace SearchHelper.PrivacyFinder
{
    /// <summary>
    /// The traces of one kind left by one program: the files or registry values found, and their
    /// size in bytes. Registry values are given as "HKEY_CURRENT_USER\key\value name".
    /// </summary>
    public class PrivacyInfoRecord : INotifyPropertyChanged
    {
        private bool _delete = true;

        public PrivacyInfoRecord(string applicationName, PrivacyInfoType infoType)
        {
            ApplicationName = applicationName;
            InfoType = infoType;
            Paths = new List<string>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string ApplicationName { get; private set; }

        public PrivacyInfoType InfoType { get; private set; }

        public List<string> Paths { get; private set; }

        public long Size { get; set; }

        /// <summary>
        /// Whether the record is erased by the next erase.
        /// </summary>
        public bool Delete
        {
            get { return _delete; }
            set
            {
                _delete = value;
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs("Delete"));
            }
        }

        /// <summary>
        /// Set once the record's erase was reported to analytics.
        /// </summary>
        public bool IsSentGA { get; set; }
    }
}
