/*
 * Produces the activation window's description text by handing each call to the discount or the
 * default type-to-text converter, chosen by DateConstants.IsInChristmas2017Campaign(). Exceptions
 * from the inner converter become an empty string. These include the IndexOutOfRangeException the
 * default converter throws for an unknown mode.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CleanMyPC.Converters.ActivationWindows;
using Alvario.Common.ApplicationConstants;

namespace CleanMyPC.Converters.ActivationWindow
{
    internal sealed class ActivationTypeToTextConverter : IMultiValueConverter
    {
        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            var activationTypeToTextConverterForConditions = GetActivationTypeToTextConverterForConditions();
            try
            {
                return activationTypeToTextConverterForConditions.Convert( values, targetType, parameter, culture );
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
        /// A fresh inner converter is created for each call. This matters because the default
        /// converter keeps each call's arguments in instance fields, and a new instance means that
        /// state is never reused between calls.
        /// </summary>
        private IMultiValueConverter GetActivationTypeToTextConverterForConditions()
        {
            if ( DateConstants.IsInChristmas2017Campaign() )
            {
                return new DiscountActivationTypeToTextConverter();
            }
            return new DefaultActivationTypeToTextConverter();
        }
    }
}
