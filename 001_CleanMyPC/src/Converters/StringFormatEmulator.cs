using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// What a MultiBinding StringFormat would give: the last value, when it is text, is the format
    /// and the values before it its arguments; sizes (long) are shown as sizes. A Locale among the
    /// values only makes the text follow a change of language. Without a format the arguments are
    /// joined.
    /// </summary>
    public class StringFormatEmulator : IMultiValueConverter
    {
        private static readonly StringFormatEmulator instance = new StringFormatEmulator();

        public static StringFormatEmulator Instance
        {
            get { return instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var size = new SizeToStringConverter();
            var parts = values.Where(value => !(value is Locale)).ToList();
            string format = parts.Count > 0 ? parts[parts.Count - 1] as string : null;
            if (format != null)
            {
                parts.RemoveAt(parts.Count - 1);
            }
            object[] args = parts.Select(value => value is long ? size.Convert(value, typeof(string), null, culture) : value).ToArray();
            return format != null ? string.Format(format, args) : string.Join(" ", args);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
