using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The line under a left-menu entry that lists what the user picked: values[0] the selected
    /// size, values[1] the whole size, e.g. "Selected 2 MB of 5 MB".
    /// </summary>
    public class LeftMenuSizeToStringInvertedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var size = new SizeToStringConverter();
            var locale = App.CurrentApp.Locale;
            return string.Format("{0} {1} {2} {3}", locale.Selected ?? "Selected",
                size.Convert(values[0], typeof(string), null, culture), locale.Of ?? "of",
                size.Convert(values[1], typeof(string), null, culture));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
