using System;
using System.IO;
using System.Linq;
using CleanMyPC.Common;
using ReminderSystem.Reminders;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// What the preferences rest on without WPF: the reminder copy OK applies and Cancel drops,
    /// the reminder file, and the interface languages the list offers.
    /// </summary>
    public class PreferencesTests : IDisposable
    {
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly string _savedDir = ReminderSettings.PathToSaveDir;
        private readonly string _savedCurrentDirectory = Environment.CurrentDirectory;

        public PreferencesTests()
        {
            ReminderSettings.PathToSaveDir = _folder;
            ReminderSettingsGhost.Current.Invalidate();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _savedCurrentDirectory;
            ReminderSettings.PathToSaveDir = _savedDir;
            ReminderSettingsGhost.Current.Invalidate();
            ReminderSettingsGhost.TempCurrent = null;
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ReminderEditsStayInTheCopyUntilOk()
        {
            // Opening: the preferences edit a copy of the saved reminders.
            ReminderSettingsGhost.TempCurrent = ReminderSettingsGhost.Current.Clone();
            ReminderSettingsGhost.TempCurrent.TypedSettings.First(s => s.CurrentType == ReminderType.Clean).IsDisabledByUser = true;
            ReminderSettingsGhost.TempCurrent.PopupsSettings.IsDisabledByUser = true;

            // Cancel leaves the saved reminders as they were.
            Assert.False(ReminderSettingsGhost.Current.TypedSettings.First(s => s.CurrentType == ReminderType.Clean).IsDisabledByUser);
            Assert.False(ReminderSettingsGhost.Current.PopupsSettings.IsDisabledByUser);

            // OK copies the flags and saves; the next read (after the file changed) has them.
            var current = ReminderSettingsGhost.Current;
            ReminderSettingsGhost.CopyIsDisabledByUser(ReminderSettingsGhost.TempCurrent, current);
            Assert.True(current.Save());
            current.Invalidate();

            var read = ReminderSettingsGhost.Current;
            Assert.NotSame(current, read);
            Assert.True(read.TypedSettings.First(s => s.CurrentType == ReminderType.Clean).IsDisabledByUser);
            Assert.True(read.PopupsSettings.IsDisabledByUser);
            Assert.Equal(1, read.TypedSettings.Count(s => s.IsDisabledByUser));
        }

        [Fact]
        public void MissingOrBrokenReminderFileTurnsEveryReminderOn()
        {
            File.WriteAllText(Path.Combine(_folder, ReminderSettings.FileName), "<ReminderSettings><TypedSettings>");

            var settings = ReminderSettings.Load();

            Assert.Equal(Enum.GetValues(typeof(ReminderType)).Length - 1, settings.TypedSettings.Count);
            Assert.DoesNotContain(settings.TypedSettings, s => s.IsDisabledByUser || s.CurrentType == ReminderType.None);
            Assert.False(settings.PopupsSettings.IsDisabledByUser);
        }

        [Fact]
        public void LanguageIsOfferedAndKeptOnlyWithItsResources()
        {
            // The list offers a language whose resources are where the settings look for them.
            Environment.CurrentDirectory = _folder;
            Directory.CreateDirectory(Path.Combine(_folder, AppLocale.ru));
            File.WriteAllText(AppLocale.UriLanguageFiles + AppLocale.ru + AppLocale.LanguagePath, "");
            var settings = new UserSettings();

            settings.InterfaceLanguage = AppLocale.fr;
            Assert.Equal(AppLocale.DefaultSystemLanguage, settings.InterfaceLanguage);
            settings.InterfaceLanguage = AppLocale.ru;
            Assert.Equal(AppLocale.ru, settings.InterfaceLanguage);
        }
    }
}
