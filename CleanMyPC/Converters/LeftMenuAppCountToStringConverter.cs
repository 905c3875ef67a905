using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The left menu's line for the uninstall screen: the number of installed programs with the
    /// Applications text, or FoundZeroApps for none; null for a value that is not a number.
    /// </summary>
    public class LeftMenuAppCountToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            long count;
            try
            {
                count = System.Convert.ToInt64(value, culture ?? CultureInfo.InvariantCulture);
            }
            catch
            {
                return null;
            }
            return count <= 0 ? Locale.Current.FoundZeroApps : count.ToString(culture ?? CultureInfo.InvariantCulture) + " " + Locale.Current.Applications;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
