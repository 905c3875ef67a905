/*
 * Gives the icon size, as a double, for a node in the leftovers tree. Files and registry group
 * nodes, which have no icon, get 0. Key and shared DLL nodes get 16, and the application root gets
 * 25. A values[0] that is not a ProgramLeftoversHierarchicalModel, an unlisted trash type, or an
 * exception all fall back to 16.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.ProgramLeftovers;

namespace CleanMyPC.Converters.ProgrammUninstall
{
    internal sealed class TrashesTypeToIconSizeConverter : IMultiValueConverter
    {
        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            try
            {
                var treeViewItemModel = values[ 0 ] as ProgramLeftoversHierarchicalModel;

                if ( treeViewItemModel != null )
                    switch ( treeViewItemModel.TrashType )
                    {
                        case TrashType.Explorer:
                        case TrashType.RegistryTrash:
                            return 0d;
                        case TrashType.DynamicKey:
                        case TrashType.ModifiedKey:
                        case TrashType.StorageKey:
                        case TrashType.SharedDll:
                            return 16d;
                        case TrashType.ApplicationParent:
                            return 25d;
                    }
            }
            catch
            {
                // ignored
            }

            // This 16 fallback also covers non-model values and exceptions.
            return 16d;
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
