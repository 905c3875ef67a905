/*
 * Checks that RegistryHelper lists uninstall and Run entries whose files no longer exist and
 * deletes them. The constructor writes three uninstall keys under HKLM and one Run value under
 * HKCU, each pointing into a temp folder that holds only unins000.exe. Found narrows the scan to
 * these test entries, and Dispose deletes them and the folder whether or not a test removed them
 * first.
 */
using System;
using System.IO;
using System.Linq;
using Alvario.Common.RegistryUtilities;
using Microsoft.Win32;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// Mono's emulated registry holds uninstall and Run entries pointing into a temp folder.
    /// </summary>
    public class RegistryErrorsTests : IDisposable
    {
        private const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string Run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        // Backslashes, as on Windows (StartupElement.FilePath drops all from the first '/').
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "registry-" + Guid.NewGuid()).Replace('/', '\\');

        public RegistryErrorsTests()
        {
            Directory.CreateDirectory(_dir);
            // Only this file exists, so the Kept entry has a real target and must not be reported.
            File.WriteAllText(_dir + @"\unins000.exe", "");
            // The quoted path with a trailing switch points into a subfolder that is never
            // created; the entry is expected as broken.
            AddProgram("CmpcTestGone", "\"" + _dir + @"\gone\unins000.exe" + "\" /S");
            AddProgram("CmpcTestKept", _dir + @"\unins000.exe");
            // An MsiExec command line; the test expects it not to be reported.
            AddProgram("CmpcTestMsi", "MsiExec.exe /X{00000000-0000-0000-0000-000000000000}");
            // The Run value names a file that is never created and carries an argument that the
            // expected FilePath leaves out.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Run)) key.SetValue("CmpcTestRun", _dir + @"\tray.exe" + " -min");
        }

        public void Dispose()
        {
            // The false argument keeps the call from throwing for keys the clean test already
            // deleted.
            foreach (string name in new[] { "CmpcTestGone", "CmpcTestKept", "CmpcTestMsi" }) Registry.LocalMachine.DeleteSubKeyTree(Uninstall + name, false);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Run)) key.DeleteValue("CmpcTestRun", false);
            Directory.Delete(_dir, true);
        }

        private static void AddProgram(string name, string uninstallString)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Uninstall + name))
            {
                key.SetValue("DisplayName", name);
                key.SetValue("UninstallString", uninstallString);
            }
        }

        private static RegistryError[] Found()
        {
            // The scan covers the whole registry, so only the test's names are kept; sorting by
            // name fixes the order as Gone, then Run.
            return RegistryHelper.FindBrokenEntries().Where(e => e.Name.StartsWith("CmpcTest")).OrderBy(e => e.Name).ToArray();
        }

        [Fact]
        public void ScanListsTheEntriesWhoseFilesAreGone()
        {
            RegistryError[] found = Found();
            Assert.Equal(new[] { "CmpcTestGone", "CmpcTestRun" }, found.Select(e => e.Name));
            Assert.EndsWith(@"uninstall\cmpctestgone", found[0].KeyPath.ToLowerInvariant());
            // For the uninstall entry the whole key is the error, so no value name is set; the Run
            // entry is a value under the Run key.
            Assert.Null(found[0].ValueName);
            Assert.Equal(_dir + @"\tray.exe", found[1].FilePath);
        }

        [Fact]
        public void CleanDeletesTheCheckedEntriesOnce()
        {
            RegistryError[] found = Found();
            // Two entries are deleted; passing the same array again deletes nothing and returns 0.
            Assert.Equal(2, RegistryHelper.DeleteEntries(found));
            Assert.Empty(Found());
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(Uninstall + "CmpcTestKept"));
            Assert.Equal(0, RegistryHelper.DeleteEntries(found));
        }
    }
}
