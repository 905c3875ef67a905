/*
 * Turns a reminder type and a Locale, given as the two values of a WPF multi-binding, into the
 * localized label for that reminder. A switch maps each known non-None type to its matching Locale
 * text, and any other first value passes through unchanged. It converts one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;
using ReminderSystem.Reminders;

namespace CleanMyPC.Windows
{
    internal sealed class ReminderTypeToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var reminderType = values[0] as ReminderType?;
            // This is a direct cast, so a second value of another type throws here.
            var locale = (Locale) values[1];

            if (reminderType != null && reminderType != ReminderType.None)
            {
                // A non-None type with no case below returns this initial empty text.
                var key = "";
                switch (reminderType)
                {
                    case ReminderType.DeletedFiles:
                        key = locale.PWTabRemindersFilesDeleted;
                        break;
                    case ReminderType.DeletedLinks:
                        key = locale.PWTabRemindersLinkDeleted;
                        break;
                    case ReminderType.AutorunAdded:
                        key = locale.PWTabRemindersAutorunAdded;
                        break;
                    case ReminderType.BrowserClosed:
                        key = locale.PWTabRemindersBrowserClosed;
                        break;
                    case ReminderType.RegistryDirty:
                        key = locale.PWTabRemindersRegistryDirty;
                        break;
                    case ReminderType.RegularClean:
                        key = locale.PWTabRemindersRegularClean;
                        break;
                }
                return key;
            }
            // Null, None or a non-ReminderType first value comes back as given; for example, None
            // yields the enum value itself.
            return (values[0]);
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            // Labels cannot be mapped back to reminder types.
            throw new NotSupportedException();
        }
    }
}
