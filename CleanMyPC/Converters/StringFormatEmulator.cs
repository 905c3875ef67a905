using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// A multi-binding's string format: the last value is the format text ("{0} of junk"), the
    /// values before it fill it; sizes in bytes (whole numbers) are written as
    /// SizeToStringConverter writes them. A Locale among the values only makes the text follow a
    /// change of language; without a format text the other values are joined.
    /// </summary>
    public class StringFormatEmulator : IMultiValueConverter
    {
        public static readonly StringFormatEmulator Instance = new StringFormatEmulator();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
                return string.Empty;

            var parts = values.Where(value => !(value is Locale)).ToList();
            string format = parts.Count > 0 ? parts[parts.Count - 1] as string : null;
            if (format != null)
                parts.RemoveAt(parts.Count - 1);
            var sizes = new SizeToStringConverter();
            object[] args = parts
                .Select(value => value is long || value is int ? sizes.Convert(value, typeof(string), null, culture) : value)
                .ToArray();
            return format != null ? string.Format(culture ?? CultureInfo.CurrentCulture, format, args) : string.Join(" ", args);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
