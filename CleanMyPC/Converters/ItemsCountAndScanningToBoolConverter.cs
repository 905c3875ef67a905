using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Controls;
using CleanMyPC.MainControls;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// Whether a cleaner's Clean button is enabled. values: the cleaner's state (on its result
    /// tree), the tree's check state, the selected size and the My Computer slider's state.
    /// Cleaning may start once a scan has ended, something is checked and the slider neither
    /// scans nor cleans.
    /// </summary>
    public class ItemsCountAndScanningToBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool scanEnded = values[0] is Cleaner.CleanerState
                             && ((Cleaner.CleanerState)values[0] == Cleaner.CleanerState.ScanFinished
                                 || (Cleaner.CleanerState)values[0] == Cleaner.CleanerState.ScanStoped);
            bool anythingChecked = !(values[1] is bool && !(bool)values[1]);
            bool anythingSelected = values[2] is long && (long)values[2] > 0;
            bool sliderBusy = values[3] is CleanMyPCItemsControlState
                              && ((CleanMyPCItemsControlState)values[3] == CleanMyPCItemsControlState.Scanning
                                  || (CleanMyPCItemsControlState)values[3] == CleanMyPCItemsControlState.Cleaning);
            return scanEnded && anythingChecked && anythingSelected && !sliderBusy;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
