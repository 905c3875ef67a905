using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// values[0] the progress (0 to 100), values[1] whether the scan was started by the user:
    /// shown (a paused scan can be resumed) only for an unfinished scan the user started.
    /// </summary>
    public class ProgressBarValueToVisibilityIfStoppedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool unfinished = System.Convert.ToDouble(values[0], CultureInfo.InvariantCulture) < 100;
            return unfinished && values[1] is bool && (bool)values[1] ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
