/*
 * Maps a language code to a relative pack URI for a bundled help resource. The binding's converter
 * parameter chooses the resource: a plain-text description or an HTML page.
 */
namespace CleanMyPC.HelpControls
{
    using System;
    using System.Windows.Data;

    public class UserLangToImageSourceConverter : IValueConverter
    {
        public UserLangToImageSourceConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string lang = value.ToString();
            string parame = parameter.ToString();
            if (parame == "LanguageHelper")
            {
                // These six codes share the en_US text, while any other code picks its own file;
                // for example, "de_DE" gives .../Text/de_DE.txt.
                if (lang == "en_US" || lang == "ms_Latn_MY" || lang == "nb_NO" || lang == "sv_SE" || lang == "pl_PL" || lang == "ar_SA")
                    return new Uri("/CleanMyPC;component/Resources/HtmlHelp/Languages/Text/en_US.txt", UriKind.RelativeOrAbsolute);
                else
                    return new Uri("/CleanMyPC;component/Resources/HtmlHelp/Languages/Text/" + lang + ".txt", UriKind.RelativeOrAbsolute);
            }
            else if (parame == "WhyTranslate")
            {
                // For en_US the page is en_US_1.html; any other code uses a page named after the
                // code.
                if (lang == "en_US")
                    return new Uri("/CleanMyPC;component/Resources/HtmlHelp/Languages/Html/en_US_1.html", UriKind.RelativeOrAbsolute);
                else
                    return new Uri("/CleanMyPC;component/Resources/HtmlHelp/Languages/Html/" + lang + ".html", UriKind.RelativeOrAbsolute);
            }
            // Any other parameter value yields null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way conversion is supported; converting back throws.
            throw new NotImplementedException();
        }
    }
}
