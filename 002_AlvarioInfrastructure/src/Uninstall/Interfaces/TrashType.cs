namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    /// <summary>
    /// Kind of a leftover item: the Explorer and RegistryTrash groups, the files, folders, keys and
    /// values under them, and the files and directories of a USB drive.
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
        Directory
    }
}
