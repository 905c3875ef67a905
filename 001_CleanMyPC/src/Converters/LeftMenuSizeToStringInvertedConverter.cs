using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The left menu's size text for a list the user picks from: values are the selected size and
    /// the whole size in bytes, shown as "selected of whole".
    /// </summary>
    public class LeftMenuSizeToStringInvertedConverter : IMultiValueConverter
    {
        private static readonly SizeToStringConverter SizeConverter = new SizeToStringConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Format("{0} {1} {2}", SizeConverter.Convert(values[0], targetType, parameter, culture),
                Locale.Current.Of ?? "of", SizeConverter.Convert(values[1], targetType, parameter, culture));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
