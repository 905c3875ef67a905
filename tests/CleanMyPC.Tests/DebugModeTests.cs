/*
 * Tests the debug-mode module through the registrations its container class makes, with a recorder
 * over IDebugModeViewModel that counts settings loads. The switch is a value under a local-machine
 * registry key that each test writes through SetFlag. Dispose deletes that value and the debug
 * settings file, so the next test starts with debug mode off and no stored settings. The second
 * test round-trips DebugSettings through the binary file helper at the path the module uses.
 */
using System;
using System.IO;
using Alvario.Common;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Model;
using Alvario.Infrastructure.Utilities;
using Alvario.Modules.DebugMode.Interfaces;
using Alvario.Modules.DebugMode.ViewModel;
using Microsoft.Win32;
using Unity;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The debug-mode module as its container registers it. DebugModeViewModel holds a WPF window
    /// and does not load under Mono, so a recorder takes the panel's place.
    /// </summary>
    public class DebugModeTests : IDisposable
    {
        private readonly UnityContainer _container = new UnityContainer();
        private readonly PanelRecorder _panel = new PanelRecorder();

        public DebugModeTests()
        {
            new DebugModeContainer().Register(_container);
            // Registered after the module, so this instance replaces the module's own registration
            // for the panel.
            _container.RegisterInstance<IDebugModeViewModel>(_panel);
        }

        public void Dispose()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(AppConstants.SMC_DBG_REG_PATH))
                key.DeleteValue(AppConstants.DEBUG_VALUE_NAME, false);
            File.Delete(PathManager.DebugModeBinaryPath);
        }

        private void SetFlag(object value)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(AppConstants.SMC_DBG_REG_PATH))
                key.SetValue(AppConstants.DEBUG_VALUE_NAME, value);
        }

        [Fact]
        public void DebugModeIsOnOnlyForRegistryValueOneAndThenLoadsItsSettings()
        {
            var operation = _container.Resolve<IDebugModeOperation>();
            operation.Initialize();
            Assert.False(operation.IsDebugMode);

            // Values other than 1 leave debug mode off, including another digit, a word and an
            // empty string.
            foreach (var value in new object[] { "2", "yes", "" })
            {
                SetFlag(value);
                operation.Initialize();
                Assert.False(operation.IsDebugMode);
            }
            // Settings are loaded only when debug mode turns out to be on.
            Assert.Equal(0, _panel.Loads);

            SetFlag("1");
            operation.Initialize();
            Assert.True(operation.IsDebugMode);
            // The string "1" and the DWORD 1 both count.
            SetFlag(1);
            operation.Initialize();
            Assert.True(operation.IsDebugMode);
            // One load for each Initialize that found debug mode on.
            Assert.Equal(2, _panel.Loads);

            // The panel's "reset stored value" hides debug mode from the next start.
            _container.Resolve<IHideDebugModeOperation>().ResetStoreValue();
            // Initialize reads the flag again on each call, so the reset shows without a new
            // instance.
            operation.Initialize();
            Assert.False(operation.IsDebugMode);
        }

        [Fact]
        public void SettingsFileReadsBackWhatWasSavedAndIsMissingAtFirst()
        {
            string path = PathManager.DebugModeBinaryPath;
            // Removed first, so the read finds no file even if an earlier test left one.
            File.Delete(path);
            // The panel writes its defaults when the first read finds no file.
            Assert.Throws<FileNotFoundException>(() => BinaryFile.Instance.ReadFromBinaryFile<DebugSettings>(path));

            var saved = new DebugSettings { IsUseGaCode = true, GaCode = "UA-1", MixpanelCode = "mp", IsFakeClean = true, IsDebugRemoteConfiguration = true };
            BinaryFile.Instance.WriteToBinaryFile(path, saved, false);
            var read = BinaryFile.Instance.ReadFromBinaryFile<DebugSettings>(path);
            // IsUseMixpanelCode and IsCrashMe were never set and read back as false.
            Assert.Equal(new object[] { true, "UA-1", false, "mp", true, true, false },
                new object[] { read.IsUseGaCode, read.GaCode, read.IsUseMixpanelCode, read.MixpanelCode, read.IsFakeClean, read.IsDebugRemoteConfiguration, read.IsCrashMe });
        }

        /// <summary>
        /// Counts loads instead of showing a window; Show does nothing.
        /// </summary>
        private class PanelRecorder : IDebugModeViewModel
        {
            public int Loads;
            public void Show() { }
            public void LoadDebugModeSettings() { Loads++; }
        }
    }
}
