/*
 * Maps an activation type (values[0]) and a disabled flag (values[1]) to a localized label, but
 * only when the converter parameter is "EulaActivatedText"; any other parameter gives an empty
 * string. Hibernation and AutoRuns choose between two labels by the flag, and the other listed
 * types each have one fixed label. Convert is virtual, so a subclass can replace the whole
 * mapping.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CleanMyPC.Common;
using Alvario.Infrastructure.Interfaces;
using Alvario.Common.ApplicationConstants;

namespace CleanMyPC.Converters.ActivationWindow
{
    public class ActivationLabelTextConverter : IMultiValueConverter
    {
        public virtual object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            // Both casts throw if values has fewer than two entries or holds other types, such as
            // DependencyProperty.UnsetValue while a binding is being set up. Nothing in this
            // method catches that.
            UniversalActivationType universalType = (UniversalActivationType)values[0];
            var disable = (bool)values[1];
            switch ( parameter as string )
            {
                case "EulaActivatedText":
                    switch ( universalType )
                    {
                        // MyComputerBefore has no label here. It falls through to the empty
                        // string, as do types not listed, such as Updates.
                        case UniversalActivationType.MyComputerBefore:
                            break;
                        case UniversalActivationType.MyComputerAfter:
                            return App.CurrentApp.Locale.MyComputerActivationLabel;
                        case UniversalActivationType.Hibernation:
                            // The flag reads inverted: false (not disabled) returns the Disable
                            // label and true returns the Enable label. AutoRuns below follows the
                            // same rule.
                            if ( !disable )
                            {
                                return App.CurrentApp.Locale.HibernationActivationLabelDisable;
                            }
                            return App.CurrentApp.Locale.HibernationActivationLabelEnable;
                        case UniversalActivationType.RegistryBefore:
                           return App.CurrentApp.Locale.RegistryActivationLabel;
                        // RegistryAfter returns the uninstaller label, not a registry one.
                        case UniversalActivationType.RegistryAfter:
                            return App.CurrentApp.Locale.UninstallerActivationLabel;
                        case UniversalActivationType.AutoRuns:
                            if ( !disable )
                            {
                              return App.CurrentApp.Locale.AutorunActivationLabelDisable;
                            }
                            return App.CurrentApp.Locale.AutorunActivationLabelEnable;
                        case UniversalActivationType.Privacy:
                            return App.CurrentApp.Locale.PrivacyActivationLabel;
                        case UniversalActivationType.Shredder:
                            return App.CurrentApp.Locale.ShredderActivationLabel;
                        case UniversalActivationType.Extensions:
                            return App.CurrentApp.Locale.ExtensionsActivationLabel;
                    }
                    break;
            }
            return string.Empty;
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
