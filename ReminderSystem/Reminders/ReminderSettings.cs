using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ReminderSystem.Reminders
{
    /// <summary>
    /// The reminder settings shared by the program and its service: one entry per reminder type
    /// and one for the popups as a whole, kept as XML in PathToSaveDir\FileName. Invalidate marks
    /// the settings so ReminderSettingsGhost.Current reads the file again.
    /// </summary>
    public class ReminderSettings
    {
        public const string FileName = "ReminderSettings.xml";

        static ReminderSettings()
        {
            PathToSaveDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CleanMyPC";
        }

        public static string PathToSaveDir { get; set; }

        public ReminderSettingsForType PopupsSettings { get; set; }

        public List<ReminderSettingsForType> TypedSettings { get; set; }

        [XmlIgnore]
        public bool IsInvalidate { get; private set; }

        public void Invalidate()
        {
            IsInvalidate = true;
        }

        /// <summary>
        /// A copy whose entries can be edited without touching these settings.
        /// </summary>
        public ReminderSettings Clone()
        {
            return new ReminderSettings
            {
                PopupsSettings = Copy(PopupsSettings),
                TypedSettings = TypedSettings.Select(Copy).ToList()
            };
        }

        public bool Save()
        {
            try
            {
                Directory.CreateDirectory(PathToSaveDir);
                using (var stream = File.Create(Path.Combine(PathToSaveDir, FileName)))
                {
                    new XmlSerializer(typeof(ReminderSettings)).Serialize(stream, this);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The saved settings; every reminder on when the file is missing or unreadable.
        /// </summary>
        public static ReminderSettings Load()
        {
            try
            {
                using (var stream = File.OpenRead(Path.Combine(PathToSaveDir, FileName)))
                {
                    var settings = (ReminderSettings)new XmlSerializer(typeof(ReminderSettings)).Deserialize(stream);
                    if (settings.PopupsSettings != null && settings.TypedSettings != null)
                        return settings;
                }
            }
            catch (Exception)
            {
            }

            return new ReminderSettings
            {
                PopupsSettings = new ReminderSettingsForType { CurrentType = ReminderType.None },
                TypedSettings = Enum.GetValues(typeof(ReminderType)).Cast<ReminderType>()
                    .Where(type => type != ReminderType.None)
                    .Select(type => new ReminderSettingsForType { CurrentType = type }).ToList()
            };
        }

        private static ReminderSettingsForType Copy(ReminderSettingsForType item)
        {
            return new ReminderSettingsForType { CurrentType = item.CurrentType, IsDisabledByUser = item.IsDisabledByUser };
        }
    }
}
