using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CleanMyPC.ViewModel;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// Shows a part of the My Computer screen while the screen's view (the value) is the one the
    /// parameter names, e.g. "WelcomeView".
    /// </summary>
    public class MyComputerModuleViewToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is MyComputerModuleView && ((MyComputerModuleView)value).ToString() == (string)parameter
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
