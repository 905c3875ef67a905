namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    /// <summary>
    /// Kind of a leftover item: the Explorer and RegistryTrash groups, the files, folders, keys and
    /// values under them, the files and directories of a USB drive, the other kinds of leftovers
    /// the uninstall screen names (DynamicKey, ModifiedKey, StorageKey, SharedDll), and the row of
    /// an application above its groups (ApplicationParent).
    /// </summary>
    public enum TrashType
    {
        Explorer,
        ExplorerFile,
        ExplorerFolder,
        RegistryTrash,
        RegistryKeyTrash,
        RegistryValueTrash,
        File,
        Directory,
        DynamicKey,
        ModifiedKey,
        StorageKey,
        SharedDll,
        ApplicationParent
    }
}
