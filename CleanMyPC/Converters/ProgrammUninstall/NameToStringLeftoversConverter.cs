/*
 * Builds the text for a row in the program leftovers list from three bound values: a name, a trash
 * type (as the enum or its text) and an item count. With the parameter "description" it returns
 * the row's description; otherwise it returns a title. Files and registry group rows get localized
 * labels, and the title also carries the count. Key and shared DLL rows show their own name. Unset
 * values, parse failures and unsupported trash types all end as an empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace CleanMyPC.Converters.ProgrammUninstall
{
    public class NameToStringLeftoversConverter : IMultiValueConverter
    {
        public object Convert( object[] value, Type targetType, object parameter, CultureInfo culture )
        {
            try
            {
                // During binding setup any of the three values may still be
                // DependencyProperty.UnsetValue. Checking first returns empty before the parse and
                // cast are attempted.
                if ( value[ 0 ] == DependencyProperty.UnsetValue || value[ 1 ] == DependencyProperty.UnsetValue
                                                                 || value[ 2 ] == DependencyProperty.UnsetValue )
                {
                    return string.Empty;
                }

                // Parsing the ToString() text accepts either an enum value or its name, for
                // example "RegistryTrash" or a numeric string.
                TrashType trashType = ( TrashType )Enum.Parse( typeof( TrashType ), value[ 1 ].ToString() );
                // Unboxing requires an actual int. A long or a string count throws, and the catch
                // returns empty.
                int count = ( int )value[ 2 ];
                if ( parameter != null && parameter.ToString() == "description" )
                {
                    return GetForNameDescription( value[ 0 ]
                        .ToString(), count, trashType );
                }

                return GetForName( value[ 0 ]
                    .ToString(), count, trashType );
            }
            catch
            {
                return string.Empty;
            }
        }

        private string GetForName( string name, int count, TrashType trashType )
        {
            string countText = "";
            // With a count of 3 the label gets "  3 " appended. A zero or negative count adds
            // nothing.
            if ( count > 0 )
            {
                countText = "  " + count + " ";
            }

            // The files and registry group rows show a localized group label. Key and DLL rows
            // show their own name.
            switch ( trashType )
            {
                case TrashType.Explorer:
                    return App.CurrentApp.Locale.FoldersAndFiles + countText;
                case TrashType.RegistryTrash:
                    return App.CurrentApp.Locale.RegistryItems + countText;
                case TrashType.DynamicKey:
                case TrashType.ModifiedKey:
                case TrashType.StorageKey:
                case TrashType.SharedDll:
                    return name;
                default:
                    // ApplicationParent and any other type not listed throw here. Convert catches
                    // the exception and returns an empty string.
                    throw new ArgumentOutOfRangeException( nameof( trashType ), trashType, null );
            }
        }

        /// <summary>
        /// The count is not used for descriptions.
        /// </summary>
        private string GetForNameDescription( string name, int count, TrashType trashType )
        {
            switch ( trashType )
            {
                case TrashType.Explorer:
                    return App.CurrentApp.Locale.FoldersAndFilesDescription;
                case TrashType.RegistryTrash:
                    return App.CurrentApp.Locale.RegistryItemsDescription;
                case TrashType.DynamicKey:
                case TrashType.ModifiedKey:
                case TrashType.StorageKey:
                case TrashType.SharedDll:
                    return name;
                default:
                    throw new ArgumentOutOfRangeException( nameof( trashType ), trashType, null );
            }
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
