using System.ComponentModel;

namespace CleanMyPC.Common
{
    /// <summary>
    /// One language of the language list in the settings: the neutral culture's name ("de"), its
    /// display name, whether its files are kept (IsChecked) and whether this machine uses it
    /// (IsSystemLang). Two entries are equal when their names are.
    /// </summary>
    public class LocaleViewModel : INotifyPropertyChanged
    {
        private bool isChecked;

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                        handler(this, new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }

        public bool IsSystemLang { get; set; }

        /// <summary>
        /// Whether the user may change the entry: English, which the program itself uses, is
        /// always kept.
        /// </summary>
        public bool IsEnabled
        {
            get { return Name != "en"; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public override bool Equals(object obj)
        {
            LocaleViewModel other = obj as LocaleViewModel;
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }
    }
}
