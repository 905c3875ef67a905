/*
 * Builds the text of the special offer banner by passing the localized
 * SpecialOfferForJackDescription pattern and its arguments to PluralFormatConverter. values[1]
 * says whether the offer text is shown at all, and values[0] carries the mode. For "st" the
 * pattern gets only the mode. Otherwise it gets a selector, the days since install and the cleaned
 * total as size text. Any exception becomes an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;
using CleanMyPC.Converters.ICUConverters;

namespace CleanMyPC.Converters.SpecialOffer
{
    public class JackDiscountTextConverter : IMultiValueConverter
    {
        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            try
            {
                // Convert.ToBoolean treats null as false, so a missing flag hides the text. A
                // value that cannot be converted throws and yields empty.
                bool showSmallOffer = System.Convert.ToBoolean( values[1] );

                if ( !showSmallOffer )
                {
                    return string.Empty;
                }

                // Convert.ToString turns null into an empty string, so the Equals call below
                // cannot hit a null mode.
                string mode = System.Convert.ToString( values[0] );

                // In "st" mode the incoming mode string is the only argument, passed under the
                // name "{0}".
                if ( mode.Equals( "st", StringComparison.InvariantCultureIgnoreCase ) )
                {
                    return PluralFormatConverter.Instance.Convert( new object[]
                                                                   {
                                                                       App.CurrentApp.Locale.SpecialOfferForJackDescription,
                                                                       "{0}",
                                                                       mode
                                                                   }, targetType, parameter, culture );
                }

                // The install date is nullable, so .Value throws when no date is stored, and the
                // catch returns empty. Days counts whole days, so 2 days and 23 hours gives 2.
                int day = ( DateTime.Now - UserSettings.Current.CMPCInstallDate ).Value.Days;
                long totalCleaned = UserSettings.Current.TotalCleaned;
                // 1024 × 1024 × 1024 = 1,073,741,824 fits in an int and is compared against the
                // long total.
                const int gigaBait = 1024 * 1024 * 1024;
                // The incoming mode is overwritten. Any mode other than "st", including empty,
                // gets "Lt_0" below 1 GiB cleaned (for example 500 MB) and "Lt_1" from 1 GiB up.
                mode = totalCleaned < gigaBait ? "Lt_0" : "Lt_1";
                // The arguments are three name/value pairs: the selector, the day count and the
                // cleaned total formatted by SizeToStringConverter.
                return PluralFormatConverter.Instance.Convert( new object[]
                                                                   {
                                                                       App.CurrentApp.Locale.SpecialOfferForJackDescription,
                                                                       "{0}", mode,
                                                                       "{1,number,integer}", day,
                                                                       "{2}",
                                                                       new SizeToStringConverter()
                                                                           .Convert( totalCleaned,
                                                                               targetType, parameter, culture )
                                                                   }, targetType,
                    parameter, culture );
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
    }
}
