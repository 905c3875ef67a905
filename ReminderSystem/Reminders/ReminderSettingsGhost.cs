namespace ReminderSystem.Reminders
{
    /// <summary>
    /// The program's hold on the reminder settings: Current as saved (read again after
    /// Invalidate), TempCurrent the copy the preferences edit, TempCurrentChanged set when the
    /// user toggled a reminder there.
    /// </summary>
    public static class ReminderSettingsGhost
    {
        private static readonly object CurrentLock = new object();
        private static ReminderSettings _current;

        public static ReminderSettings Current
        {
            get
            {
                lock (CurrentLock)
                {
                    if (_current == null || _current.IsInvalidate)
                        _current = ReminderSettings.Load();
                    return _current;
                }
            }
        }

        public static ReminderSettings TempCurrent { get; set; }

        public static bool TempCurrentChanged { get; set; }

        /// <summary>
        /// Copies only the IsDisabledByUser flags, type by type, from one settings to another.
        /// </summary>
        public static void CopyIsDisabledByUser(ReminderSettings from, ReminderSettings to)
        {
            to.PopupsSettings.IsDisabledByUser = from.PopupsSettings.IsDisabledByUser;
            foreach (var item in from.TypedSettings)
            {
                var target = to.TypedSettings.Find(setting => setting.CurrentType == item.CurrentType);
                if (target != null)
                    target.IsDisabledByUser = item.IsDisabledByUser;
            }
        }
    }
}
