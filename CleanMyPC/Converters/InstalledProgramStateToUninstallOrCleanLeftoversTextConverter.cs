using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;
using Alvario.Infrastructure.Uninstall.Enums;

namespace CleanMyPC.Converters
{
    /// <summary>
    /// The action offered for a listed program: Uninstall, or CleanLeftovers for one whose
    /// uninstaller is gone.
    /// </summary>
    public class InstalledProgramStateToUninstallOrCleanLeftoversTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is InstalledProgramState && (InstalledProgramState)value == InstalledProgramState.Broken
                ? Locale.Current.CleanLeftovers
                : Locale.Current.Uninstall;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
