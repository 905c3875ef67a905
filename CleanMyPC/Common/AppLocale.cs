using System;

namespace CleanMyPC.Common
{
    /// <summary>
    /// The interface languages the preferences offer: each code with its own display name, where
    /// a language's resources sit (program folder\code\Alvario.UI.resources.dll, the file the
    /// settings switch to), and the default language, which is built in and always offered.
    /// </summary>
    public static class AppLocale
    {
        public const string en = "en";
        public const string zh = "zh";
        public const string fr = "fr";
        public const string th = "th";
        public const string hu = "hu";
        public const string it = "it";
        public const string ja = "ja";
        public const string km = "km";
        public const string pl = "pl";
        public const string ru = "ru";
        public const string es = "es";
        public const string vi = "vi";

        public const string enName = "English (United States)";
        public const string zhName = "简体中文";
        public const string frName = "Français";
        public const string thName = "ภาษาไทย";
        public const string huName = "Magyar";
        public const string itName = "Italiano";
        public const string jaName = "日本語";
        public const string kmName = "ភាសាខ្មែរ";
        public const string plName = "polski";
        public const string ruName = "русский";
        public const string esName = "Español";
        public const string viName = "Tiếng Việt";

        public const string DefaultSystemLanguage = en;
        public const string DefaultSystemLanguageName = enName;

        /// <summary>
        /// The folder the language folders sit in (the one UserSettings.InterfaceLanguage checks).
        /// </summary>
        public static string UriLanguageFiles
        {
            get { return Environment.CurrentDirectory + "\\"; }
        }

        public const string LanguagePath = "\\Alvario.UI.resources.dll";
    }
}
