/*
 * Inverts a bool into visibility and back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// True hides (Collapsed), anything else shows.
    /// </summary>
    public class BoolToVisibilityInvertedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden and Collapsed both give true; Visible or a non-Visibility value gives false.
            return value is Visibility && (Visibility)value != Visibility.Visible;
        }
    }
}
