using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// A multi-binding's string format: the last value is the format text ("{0} of junk"), the
    /// values before it fill it; sizes in bytes (whole numbers) are written as
    /// SizeToStringConverter writes them.
    /// </summary>
    public class StringFormatEmulator : IMultiValueConverter
    {
        public static readonly StringFormatEmulator Instance = new StringFormatEmulator();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
                return string.Empty;

            string format = values[values.Length - 1] as string ?? string.Empty;
            var sizes = new SizeToStringConverter();
            object[] args = values.Take(values.Length - 1)
                .Select(value => value is long || value is int ? sizes.Convert(value, typeof(string), null, culture) : value)
                .ToArray();
            return string.Format(culture ?? CultureInfo.CurrentCulture, format, args);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
