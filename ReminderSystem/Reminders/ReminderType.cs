namespace ReminderSystem.Reminders
{
    /// <summary>
    /// The kinds of reminder the program's service can show. The first set is the one the older
    /// preferences window labels (ReminderTypeToStringConverter), the second the one the
    /// preferences view model reports to analytics; None stands for the popups as a whole.
    /// </summary>
    public enum ReminderType
    {
        None,
        DeletedFiles,
        DeletedLinks,
        AutorunAdded,
        BrowserClosed,
        RegistryDirty,
        RegularClean,
        RamReboot,
        MalwareScan,
        Tuning,
        Clean,
        LowerCPU,
        SpeedFan
    }
}
