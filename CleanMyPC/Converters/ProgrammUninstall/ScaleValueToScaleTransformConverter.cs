/*
 * Returns a uniform ScaleTransform built from the shared factor
 * Common.WindowSizeBehavior._scaleXY, ignoring the bound value; the binding only decides when the
 * factor is read again. If reading it throws, an identity transform with factor 1 is returned.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace CleanMyPC.Converters.ProgrammUninstall
{

    public class ScaleValueToScaleTransformConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            try
            {
                double nCode = Common.WindowSizeBehavior._scaleXY;
                return new ScaleTransform( nCode, nCode );
            }
            catch
            { }

            return new ScaleTransform( 1, 1 );
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
