using System;
using System.Globalization;
using System.Windows.Data;

namespace CleanMyPC.Converters.ActivationWindow
{
    /// <summary>
    /// The purchase button's text outside a sales campaign; the inputs are not read.
    /// </summary>
    internal class DefaultActivationButtonTextConverter : IMultiValueConverter
    {
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return App.CurrentApp.Locale.PurchaseNow;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
