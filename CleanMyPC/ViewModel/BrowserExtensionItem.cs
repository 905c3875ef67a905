using Alvario.Infrastructure;
using SearchHelper.Extensions;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// One extension in the Extensions screen's tree, with the user's choice to remove it.
    /// </summary>
    public class BrowserExtensionItem : ViewModelBase
    {
        private bool isChecked;

        public BrowserExtensionItem(BrowserExtension extension)
        {
            Extension = extension;
        }

        public BrowserExtension Extension { get; private set; }

        public string Name
        {
            get { return Extension.Name; }
        }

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
