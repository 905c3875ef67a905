using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Shown while the progress (0 to 100) has not reached 100, that is while a scan was left
    /// unfinished.
    /// </summary>
    public class ProgressBarValueToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) < 100 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
