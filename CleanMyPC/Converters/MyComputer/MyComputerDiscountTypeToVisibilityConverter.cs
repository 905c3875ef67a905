/*
 * Shows one of two elements depending on whether the holiday campaign is active. During the
 * campaign only the element with parameter "debt" is visible; otherwise only the one with "wire"
 * is. The bound value is ignored, and a non-string parameter makes the cast throw, which is caught
 * as Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Alvario.Common.ApplicationConstants;

namespace CleanMyPC.Converters.MyComputer
{
    internal sealed class MyComputerDiscountTypeToVisibilityConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            try
            {
                string modeNormal = ( string )parameter;

                if ( DateConstants.IsInChristmas2017Campaign() )
                {
                    return modeNormal == "debt" ? Visibility.Visible : Visibility.Collapsed;
                }
                return modeNormal == "wire" ? Visibility.Visible : Visibility.Collapsed;

            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
