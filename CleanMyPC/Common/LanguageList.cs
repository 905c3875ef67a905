using System.Collections.Generic;

namespace CleanMyPC.Common
{
    /// <summary>
    /// The languages of the settings file. Clone copies every entry, so a clone can be edited
    /// without touching the original.
    /// </summary>
    public class LanguageList : List<LocaleViewModel>
    {
        /// <summary>
        /// Languages offered even when this machine does not use them (unchecked).
        /// </summary>
        public static readonly string[] WellKnownCultures =
            { "en", "ar", "cs", "de", "es", "fr", "hu", "it", "ja", "pl", "pt", "ru", "th", "tr", "vi", "zh" };

        /// <summary>
        /// Fills newList when one is given, else a new list.
        /// </summary>
        public LanguageList Clone(LanguageList newList)
        {
            LanguageList list = newList ?? new LanguageList();
            foreach (LocaleViewModel item in this)
            {
                list.Add(new LocaleViewModel { Name = item.Name, DisplayName = item.DisplayName, IsChecked = item.IsChecked, IsSystemLang = item.IsSystemLang });
            }
            return list;
        }
    }
}
