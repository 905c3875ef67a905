using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using CleanMyPC.MainControls;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The line under a left-menu entry: "Found" and the size among the values (the first long);
    /// empty while the page has never scanned (a Cleaner.CleanerState value among them).
    /// </summary>
    public class LeftMenuSizeToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.OfType<Cleaner.CleanerState>().Any(state => state == Cleaner.CleanerState.NeverScanned))
            {
                return string.Empty;
            }
            long size = values.OfType<long>().FirstOrDefault();
            string found = App.CurrentApp.Locale.Found ?? "Found";
            return found + " " + new SizeToStringConverter().Convert(size, typeof(string), null, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
