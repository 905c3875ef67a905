/*
 * Picks the activation button's text by delegating each call to one of two converters. The
 * discount converter is used while DateConstants.IsInChristmas2017Campaign() reports true, and the
 * default converter otherwise. Any exception from the chosen converter is swallowed, and the
 * button gets an empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Alvario.Common.ApplicationConstants;

namespace CleanMyPC.Converters.ActivationWindow
{
    public class ActivationButtonTextConverter : IMultiValueConverter
    {
        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            IMultiValueConverter activationButtonTextConverterForConditions = GetActivationButtonTextConverterForConditions();
            try
            {
                return activationButtonTextConverterForConditions.Convert( values, targetType, parameter, culture );
            }
            catch
            {
                return string.Empty;
            }
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A new converter is created on every Convert call, so the campaign check runs again each
        /// time the binding updates.
        /// </summary>
        private IMultiValueConverter GetActivationButtonTextConverterForConditions()
        {
            if ( DateConstants.IsInChristmas2017Campaign() )
            {
                return new DiscountActivationButtonTextConverter();
            }
            return new DefaultActivationButtonTextConverter();
        }
    }
}
