/*
 * Turns a mode string, passed as the converter parameter, into description text for the activation
 * window. Convert first copies its values, target type and culture into protected fields, then
 * dispatches on the mode to a virtual Process method. Subclass overrides therefore read the
 * current call's data from those fields rather than from arguments. The registry, autorun and
 * my-computer modes forward the stored values to StringFormatEmulator.Instance, and the other
 * modes return a fixed localized string. An unknown or null mode throws IndexOutOfRangeException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Alvario.Common.ApplicationConstants;

namespace CleanMyPC.Converters.ActivationWindows
{
    internal class DefaultActivationTypeToTextConverter : IMultiValueConverter
    {
        /// <summary>
        /// These fields are set by each Convert call and read by the Process methods. They hold the
        /// data of the most recent call, so a Process method only sees meaningful data while
        /// Convert is running.
        /// </summary>
        protected object[] values;
        protected Type targetType;
        protected CultureInfo culture;

        public virtual object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            // This cast throws InvalidCastException for a non-string parameter. A null parameter
            // passes the cast, and the switch sends it to the default branch.
            string mode = ( string )parameter;
            // These assignments must come before the switch, because ProcessStringEmulation and
            // the subclass overrides read the fields.
            this.values = values;
            this.targetType = targetType;
            this.culture = culture;
          
            switch ( mode )
            {
                case "mycomputer-before":
                    return ProcessMyComputerBefore();
                case "mycomputer-after":
                    return ProcessMyComputerAfter();
                case "registry-before":
                    return ProcessRegistryMaintenanceBefore();
                case "registry-after":
                    return ProcessRegistryMaintenanceAfter();
                case "autorun":
                    return ProcessAutorun();
                case "extensions":
                   return ProcessExtensions();
                case "hibernation":
                    return ProcessHibernation();
                case "privacy":
                    return ProcessPrivacyGuard();
                case "shredder":
                    return ProcessShredder();
                case "complete-uninstaller":
                    return ProcessCompleteUninstall();
                case "complete-uninstaller-WINSTORE":
                    return ProcessCompleteUninstallWinStore();
                case "common":
                    return ProcessCommon();
                default:
                    // Matching is case-sensitive: for example, "Common" or
                    // "complete-uninstaller-winstore" lands here.
                    throw new IndexOutOfRangeException();
            }
        }

        public virtual object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }

        protected virtual object ProcessMyComputerBefore()
        {
            return ProcessStringEmulation(  );
        }

        protected virtual object ProcessMyComputerAfter()
        {
            return ProcessStringEmulation();
        }

        protected virtual object ProcessRegistryMaintenanceBefore()
        {
            return ProcessStringEmulation();
        }

        protected virtual object ProcessRegistryMaintenanceAfter()
        {
            return ProcessStringEmulation();
        }

        protected virtual object ProcessAutorun()
        {
            return ProcessStringEmulation();
        }

        protected virtual object ProcessExtensions()
        {
            return App.CurrentApp.Locale.ExtensionDescriptionLimit;
        }

        protected virtual object ProcessHibernation()
        {
            return App.CurrentApp.Locale.HibernationDescriptionLimit;
        }

        protected virtual object ProcessPrivacyGuard()
        {
            return App.CurrentApp.Locale.PrivacyDescriptionLimit;
        }

        protected virtual object ProcessShredder()
        {
            return App.CurrentApp.Locale.ShredderDescriptionLimit;
        }

        protected virtual object ProcessCompleteUninstall()
        {
            return App.CurrentApp.Locale.FullUninstallDescriptionLimit;
        }

        protected virtual object ProcessCompleteUninstallWinStore()
        {
            return App.CurrentApp.Locale.FullUninstallDescriptionLimitWinStore;
        }

        protected virtual object ProcessCommon()
        {
            return App.CurrentApp.Locale.CommonActivateDesr;
        }

        /// <summary>
        /// Passes the whole values array unchanged, with a null parameter, so the binding's values
        /// alone decide the formatted result.
        /// </summary>
        protected object ProcessStringEmulation()
        {
            return StringFormatEmulator.Instance.Convert( values, targetType, null, culture );
        }
    }
}
