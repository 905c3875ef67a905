/*
 * Chooses between two Grid panels for a WPF binding: the first when the bound value is a positive
 * integer count, the second otherwise.
 */
using System;
using System.Windows.Data;

namespace CleanMyPC.MainControls
{
    public class ItemsCountToGridConverter : IValueConverter
    {
        public ItemsCountToGridConverter ()
	    {
	    }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            int? itemsCount = value as int?;
            System.Windows.Controls.Grid[] grids = parameter as System.Windows.Controls.Grid[];
            // The parameter must be a Grid array with at least two entries, or indexing throws.
            if ( grids == null ) return null;
            // A count of 3 picks grids[0]; null, non-int, 0 or negatives pick grids[1].
            if ( itemsCount.HasValue && itemsCount > 0 )
                return grids[ 0 ];
            else return grids[ 1 ];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Works one way only; a Grid cannot be mapped back to a count.
            throw new NotSupportedException();
        }

        #endregion
    }
}
