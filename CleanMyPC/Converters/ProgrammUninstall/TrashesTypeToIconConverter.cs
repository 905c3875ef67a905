/*
 * Picks an icon for a node in the leftovers tree from the model in values[0]. Key and shared DLL
 * nodes get bundled images loaded by relative URI. The application root node reuses
 * UninstallIconToBitmapSourceConverter to turn its own icon into an image. Files and registry
 * group nodes get no icon. A missing model or one of another type, an unknown trash type, and any
 * exception from loading or converting all yield null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.ProgramLeftovers;
using CleanMyPC.MainControls;

namespace CleanMyPC.Converters.ProgrammUninstall
{
    internal sealed class TrashesTypeToIconConverter : IMultiValueConverter
    {
        public object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
        {
            try
            {
                // Using as means a value of any other type skips straight to the final null
                // instead of throwing.
                ILeftoverItemHierarchicalModel treeViewItemModel =
                    values[ 0 ] as ILeftoverItemHierarchicalModel;

                if ( treeViewItemModel != null )
                {
                    TrashType trashType = treeViewItemModel.TrashType;
                    switch ( trashType )
                    {
                        case TrashType.Explorer:
                        case TrashType.RegistryTrash:
                            // Breaking out of the switch leads to the final return of null, so
                            // group nodes have no icon.
                            break;
                        case TrashType.DynamicKey:
                            // DynamicKey and StorageKey share the same DLL image, while
                            // ModifiedKey uses the folder icon.
                            return new BitmapImage( new Uri( "/Resources/Images/Icons/UninstallerDll.png",
                                UriKind.Relative ) );
                        case TrashType.ModifiedKey:
                            return new BitmapImage( new Uri( "/Resources/Images/Icons/Folder.ico",
                                UriKind.Relative ) );
                        case TrashType.StorageKey:
                            return new BitmapImage( new Uri( "/Resources/Images/Icons/UninstallerDll.png",
                                UriKind.Relative ) );
                        case TrashType.SharedDll:
                            return new BitmapImage( new Uri( "/Resources/Images/Icons/SharedDll.png",
                                UriKind.Relative ) );
                        case TrashType.ApplicationParent:
                            // This cast assumes every ApplicationParent node is an
                            // ApplicationRootLeftoverHierarchicalModel. Any other model type
                            // throws, the exception is swallowed, and the result is null.
                            ApplicationRootLeftoverHierarchicalModel tvim = ( ApplicationRootLeftoverHierarchicalModel )
                                treeViewItemModel;
                            return new UninstallIconToBitmapSourceConverter().Convert(
                                new object[]
                                {
                                    tvim.Icon, true
                                }, targetType, parameter, culture );
                        default:
                            // Unlisted trash types throw, and the catch below turns that into
                            // null.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public object[] ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
        {
            throw new NotImplementedException();
        }
    }
}
