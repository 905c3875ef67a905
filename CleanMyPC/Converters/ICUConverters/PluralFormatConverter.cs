/*
 * Formats an ICU MessageFormat pattern with the Jeffijoe.MessageFormat library, using the
 * interface language from user settings as the locale. values[0] is the pattern, and the remaining
 * entries are read as name/value pairs. A shared lazily created instance is exposed through
 * Instance for code that calls the converter directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;
using Jeffijoe.MessageFormat;

namespace CleanMyPC.Converters.ICUConverters
{
    public class PluralFormatConverter : IMultiValueConverter
    {
        private static readonly Lazy<PluralFormatConverter>
            LazyInstance = new Lazy<PluralFormatConverter>( () => new PluralFormatConverter() );

        public static PluralFormatConverter Instance => LazyInstance.Value;

        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            try
            {
                string msg = values[ 0 ] as string;
                string locale = UserSettings.Current.InterfaceLanguage;
                var parms = new Dictionary<string, object>();
                // With five values the pairs are (1,2) and (3,4). With four values only (1,2) is
                // taken: the loop stops at i = 3, so an unpaired trailing value is dropped.
                for ( int i = 1; i < values.Length - 1; i += 2 )
                    parms.Add( values[ i ] as string, values[ i + 1 ] );
                return MessageFormatter.Format( msg, parms, locale );
            }
            catch ( Exception ex )
            {
                // Any failure, including a formatting error, is written to the console, and the
                // binding receives null.
                Console.WriteLine( ex );
            }
            return null;
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
