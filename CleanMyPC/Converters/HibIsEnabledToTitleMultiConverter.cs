using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The Hibernation screen's left-menu text: values are whether hibernation is on and the
    /// hibernation file's size in bytes; on shows the size, off shows that it is disabled.
    /// </summary>
    public class HibIsEnabledToTitleMultiConverter : IMultiValueConverter
    {
        private static readonly SizeToStringConverter SizeConverter = new SizeToStringConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)values[0])
            {
                return (string)SizeConverter.Convert(values[1], targetType, parameter, culture);
            }
            return Locale.Current.HibernationDisabled ?? "Disabled";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
