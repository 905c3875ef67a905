/*
 * Decides which of two special-offer banners is visible on the My Computer screen. Both are hidden
 * while the details view is shown. Otherwise the "st" banner shows unless values[0] is true, and
 * the "lt" banner shows only when values[0] is true, so outside the details view exactly one of
 * them is visible. Parameter matching ignores case. Other parameters and cast failures collapse
 * the banner.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CleanMyPC.ViewModel;

namespace CleanMyPC.Converters.SpecialOffer
{
    public class JackDiscountBanerVisibilityConverter : IMultiValueConverter
    {
        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            try
            {
                string mode = parameter as string;
                // The unboxing cast throws when values[1] is not this enum, for example
                // DependencyProperty.UnsetValue, and the catch collapses the banner.
                MyComputerModuleView view = (MyComputerModuleView) values[1];
                if ( view == MyComputerModuleView.ShowDetailsView )
                {
                    return Visibility.Collapsed;
                }

                switch ( mode?.ToLower() )
                {
                    case "st":
                        // A null or non-bool values[0] counts as not true, so "st" shows and "lt"
                        // hides.
                        bool? value = values[0] as bool?;
                        return value == true ? Visibility.Collapsed : Visibility.Visible;
                    case "lt":
                        value = values[0] as bool?;
                        return value == true ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            catch
            {
                return Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
