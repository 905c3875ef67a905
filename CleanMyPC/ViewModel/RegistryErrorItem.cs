using Alvario.Common.RegistryUtilities;
using Alvario.Infrastructure;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// A found registry error as the Registry screen lists it: checked entries are cleaned.
    /// </summary>
    public class RegistryErrorItem : ViewModelBase
    {
        private bool isChecked = true;

        public RegistryErrorItem(RegistryError error)
        {
            Error = error;
        }

        public RegistryError Error { get; private set; }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }
    }
}
