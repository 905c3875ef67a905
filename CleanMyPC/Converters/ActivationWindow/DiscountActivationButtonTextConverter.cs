/*
 * Replaces the default button text with the localized sale purchase text, ignoring the binding
 * values and the parameter.
 */
using System;
using System.Globalization;

namespace CleanMyPC.Converters.ActivationWindow
{
    internal sealed class DiscountActivationButtonTextConverter : DefaultActivationButtonTextConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            return App.CurrentApp.Locale.PurchaseSaleButtonText;
        }
    }
}
