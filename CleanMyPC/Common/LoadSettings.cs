namespace CleanMyPC.Common
{
    /// <summary>
    /// Whether settings kept from an earlier run may be taken over. Defaults written on a later
    /// start than the first (the file was lost or unreadable) say DontUseOld.
    /// </summary>
    public enum LoadSettings
    {
        UseOld,
        DontUseOld
    }
}
