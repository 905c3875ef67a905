namespace CleanMyPC.Common
{
    /// <summary>
    /// Switches the interface language's resources. Minimal form for the settings: Current is
    /// null until the shell sets one, and the settings then hand it the language's resource file.
    /// </summary>
    public partial class LanguageManager
    {
        public static LanguageManager Current { get; set; }

        /// <summary>
        /// The resource file of the language in use, relative to the program's folder
        /// ("de\Alvario.UI.resources.dll").
        /// </summary>
        public string ResourceFile { get; private set; }

        public void ChangeLanguage(string resourceFile)
        {
            ResourceFile = resourceFile;
        }
    }
}
