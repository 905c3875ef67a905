namespace Alvario.Modules.Analytics
{
    /// <summary>
    /// Turns the program's analytics events into each tracker's form. Minimal form: the settings
    /// tell it the interface language the events carry.
    /// </summary>
    public class AnalyticsConverter
    {
        private static readonly AnalyticsConverter current = new AnalyticsConverter();

        public static AnalyticsConverter Current
        {
            get { return current; }
        }

        public string Language { get; private set; }

        public void SetLanguage(string language)
        {
            Language = language;
        }
    }
}
