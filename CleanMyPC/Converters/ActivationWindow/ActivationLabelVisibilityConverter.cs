/*
 * Decides whether a label in the activation window is shown, from the activation type in values[0]
 * and a mode string passed as the converter parameter. MyComputerBefore and Updates show only the
 * "text" element. The other listed types show the "EulaActivatedText" element when the interface
 * language is "ru" and the "text" element otherwise, so for each listed type exactly one of the
 * two elements is visible. Unlisted types are always collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CleanMyPC.Converters.ActivationWindow
{
    public class ActivationLabelVisibilityConverter : IMultiValueConverter
    {
        public virtual object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            // Only values[0] is read, and the cast throws if it is not this enum.
            Alvario.Infrastructure.Interfaces.UniversalActivationType universalType = (Alvario.Infrastructure.Interfaces.UniversalActivationType)values[0];
            var mode = parameter as string;
            switch ( universalType )
            {
                case Alvario.Infrastructure.Interfaces.UniversalActivationType.MyComputerBefore:
                case Alvario.Infrastructure.Interfaces.UniversalActivationType.Updates:
                    if ( mode == "text" )
                    {
                        return Visibility.Visible;
                    }
                    break;
                case Alvario.Infrastructure.Interfaces.UniversalActivationType.MyComputerAfter:
                case Alvario.Infrastructure.Interfaces.UniversalActivationType.Hibernation:
                case Alvario.Infrastructure.Interfaces.UniversalActivationType.RegistryBefore:
                case Alvario.Infrastructure.Interfaces.UniversalActivationType.RegistryAfter:
                case Alvario.Infrastructure.Interfaces.UniversalActivationType.AutoRuns:
                case Alvario.Infrastructure.Interfaces.UniversalActivationType.Privacy:
                case Alvario.Infrastructure.Interfaces.UniversalActivationType.Shredder:
                case Alvario.Infrastructure.Interfaces.UniversalActivationType.Extensions:
                    // The language comes from the global user settings; the culture argument of
                    // Convert is not used.
                    if (CleanMyPC.Common.UserSettings.Current.InterfaceLanguage == "ru")
                    {
                        if (mode == "EulaActivatedText")
                        {
                            return Visibility.Visible;
                        }
                    }
                    else
                    {
                        if (mode == "text")
                        {
                            return Visibility.Visible;
                        }
                    }
                    break;
            }
            // Reached for unlisted types and for modes that do not match the branch taken.
            return Visibility.Collapsed;
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
