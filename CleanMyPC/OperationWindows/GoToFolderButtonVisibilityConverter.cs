/*
 * Decides whether the go-to-folder button is shown from two bound values: a flag and a
 * ProgramInfo. The button is Visible only when the flag is true and the program's UninstallString
 * is non-empty; in every other case it is Collapsed.
 */
namespace CleanMyPC.OperationWindows
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    using SearchHelper.Uninstaller;

    internal sealed class GoToFolderButtonVisibilityConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // If either value has the wrong type, or values[1] is null or not a ProgramInfo,
                // the exception is caught and the method falls through to Collapsed.
                if ((bool)values[0] && ((values[1] as ProgramInfo).UninstallString != "")) 
                    return Visibility.Visible;
            }
            catch (Exception)
            {
                
            }
            return Visibility.Collapsed;
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
