using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// Shows a part of a screen while the view model's ModuleViewNavigate is the part named by
    /// the parameter (TutorialView, MainView or CompletedView); the My Computer screen's
    /// MyComputerModuleView parts (WelcomeView, ...) the same way.
    /// </summary>
    public class ModuleViewToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString() == parameter as string ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
