namespace ReminderSystem.Reminders
{
    /// <summary>
    /// Whether the user turned one kind of reminder off.
    /// </summary>
    public class ReminderSettingsForType
    {
        public ReminderType CurrentType { get; set; }

        public bool IsDisabledByUser { get; set; }
    }
}
