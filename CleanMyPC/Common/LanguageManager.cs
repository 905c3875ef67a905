using System;

namespace CleanMyPC.Common
{
    /// <summary>
    /// Switches the interface language's resources and tells the screens when the language
    /// changed. Current is null until the start sets one; the settings then hand it the language's
    /// resource file, and the preferences raise the change for the screens to refresh their texts.
    /// </summary>
    public partial class LanguageManager
    {
        public static LanguageManager Current { get; set; }

        /// <summary>
        /// Raised after the interface language changed.
        /// </summary>
        public event EventHandler ChangeLanguageEvent;

        /// <summary>
        /// The resource file of the language in use, relative to the program's folder
        /// ("de\Alvario.UI.resources.dll").
        /// </summary>
        public string ResourceFile { get; private set; }

        public void ChangeLanguage(string resourceFile)
        {
            ResourceFile = resourceFile;
        }

        public void RaiseLanguageEvent()
        {
            EventHandler handler = ChangeLanguageEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
