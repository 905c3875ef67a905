/*
 * Exercises shared helpers against real side effects: an asynchronous file logger, a reader of
 * uninstall entries in the registry, a check of the installed UI culture against a list of locale
 * IDs, two chained language lookup tables, and file-system walk and delete helpers. The tests that
 * touch disk or registry build their own fixture under the temp folder or under a fresh
 * current-user key named with a new GUID, so runs do not collide, and remove it afterwards.
 * MakeTree gives the walk and delete tests the same small folder tree. WaitForLines polls the log
 * file because lines can reach it after Close returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Alvario.Common.Helper;
using Alvario.Common.RegistryUtilities;
using Common;
using Microsoft.Win32;
using Xunit;

namespace CleanMyPC.Tests
{
    public class CommonTests
    {
        [Fact]
        public void ProgramLogWritesTimestampedLinesInCallOrder()
        {
            // A GUID-based name keeps repeated or parallel runs from writing into the same log
            // file.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            Logger.Open(file);
            // Log takes the timestamp as an argument, so the expected text is fixed instead of
            // depending on the clock; 120 milliseconds prints as .12.
            Logger.Log(new DateTime(2024, 3, 5, 7, 8, 9, 120), "first");
            // Reopening right after a line keeps that line and goes on in the same file.
            Logger.Reopen();
            // An afternoon hour shows the stamp uses a 24-hour clock: 17 stays 17 rather than
            // becoming 05.
            Logger.Log(new DateTime(2024, 3, 5, 17, 8, 9), "second");
            // Closing right away still lets the queued lines reach the file.
            Logger.Close();
            // Reading goes through WaitForLines, which retries until both lines are there, because
            // the writer may still be flushing after Close.
            string[] lines = WaitForLines(file, 2);
            // The file is deleted before the assertion, so a failing comparison does not leave it
            // behind.
            File.Delete(file);

            // FFFF drops trailing zeros; a whole second drops the fraction and its point.
            Assert.Equal(new[] { "[05.03.2024 07:08:09.12] first", "[05.03.2024 17:08:09] second" }, lines);
        }

        [Fact]
        public void InstalledProgramsAreReadFromTheUninstallKey()
        {
            // A random subkey of the current user's hive takes the place of the system uninstall
            // list, which stays untouched.
            string path = @"Software\CleanMyPCTests\" + Guid.NewGuid().ToString("N");
            using (RegistryKey uninstall = Registry.CurrentUser.CreateSubKey(path))
            {
                using (RegistryKey app = uninstall.CreateSubKey("Alpha"))
                    app.SetValue("DisplayName", "Alpha Editor");
                // Non-string values are read as their text; blank names and keys without one are skipped.
                using (RegistryKey app = uninstall.CreateSubKey("Numbered"))
                    app.SetValue("DisplayName", 7, RegistryValueKind.DWord);
                using (RegistryKey app = uninstall.CreateSubKey("Blank"))
                    app.SetValue("DisplayName", "  ");
                using (RegistryKey app = uninstall.CreateSubKey("Nameless"))
                    app.SetValue("Publisher", "Someone");

                // The reader is given the parent key itself and scans its subkeys for DisplayName
                // values.
                List<AppInfo> apps = new RegistryReader().SearchUninstallersInRegistry(uninstall);

                // Sorted so the check does not depend on subkey enumeration order; the DWord 7
                // comes back as "7", while Blank and Nameless are absent.
                Assert.Equal(new[] { "7", "Alpha Editor" }, apps.Select(a => a.Name).OrderBy(n => n).ToArray());
                // KeyNameRegistry holds the full path, including the hive root that
                // RegistryKey.Name reports; case is ignored because registry names are
                // case-insensitive.
                Assert.Equal(uninstall.Name + @"\Alpha", apps.Single(a => a.Name == "Alpha Editor").KeyNameRegistry, ignoreCase: true);
            }
            // Runs after the using block, so the parent handle is already disposed when its tree
            // is deleted.
            Registry.CurrentUser.DeleteSubKeyTree(path);
            // A null key gives an empty list instead of an exception.
            Assert.Empty(new RegistryReader().SearchUninstallersInRegistry(null));
        }

        [Fact]
        public void RegionCheckMatchesTheInstalledUiCulture()
        {
            // The LCID of the language the OS was installed with; adding 1 yields a different ID,
            // so the negative case cannot match by accident.
            int installed = CultureInfo.InstalledUICulture.LCID;
            var countries = new CountryManager();

            // A match anywhere in the list is enough; here it sits in second place.
            Assert.True(countries.CheckInstalledUiCultureByCountryList(new[] { installed + 1, installed }));
            Assert.False(countries.CheckInstalledUiCultureByCountryList(new[] { installed + 1 }));
        }

        [Fact]
        public void LanguageNameLeadsThroughItsFlagToTheLabel()
        {
            string flag, label;
            // The flag value from the first table is the key of the second, so the lookups chain:
            // this Arabic variant leads to the Egypt flag, which leads to its label.
            Assert.True(LanguagesHelper.CheckPossibleLanguageFlagNames("arabic-KUWAIT", out flag));
            Assert.Equal("flags.Arabic-Egypt", flag);
            Assert.True(LanguagesHelper.CheckPossibleLanguageNames(flag, out label));
            Assert.Equal("Arabic (Egypt)", label);

            // Every flag the first table gives has a label in the second.
            foreach (string value in LanguagesHelper.PossibleLanguageFlagNames.Values)
                Assert.True(LanguagesHelper.CheckPossibleLanguageNames(value, out label), value);

            // An unknown name returns false and leaves the out value null.
            Assert.False(LanguagesHelper.CheckPossibleLanguageFlagNames("Klingon", out flag));
            Assert.Null(flag);
        }

        [Fact]
        public void TreeWalksReachNestedEntriesAndFilterByPattern()
        {
            string root = MakeTree();
            try
            {
                var files = new List<string>();
                // Surrounding spaces and a trailing separator are trimmed off the start folder.
                FileIOHelper.FillListWithFileNames(ref files, " " + root + Path.DirectorySeparatorChar + " ", "*.txt", withAccess: false);
                // c.txt lies in sub, so the walk recurses; b.log is dropped by the pattern.
                Assert.Equal(new[] { "a.txt", "c.txt" }, files.Select(Path.GetFileName).OrderBy(n => n).ToArray());

                // Only folders matching the pattern are reported, but the walk goes through all.
                var dirs = new List<string>();
                // "k*" matches keep but not sub, even though keep is reached only by going down
                // through sub.
                FileIOHelper.FillListWithDirectoryNames(ref dirs, root, "k*");
                Assert.Equal(new[] { "keep" }, dirs.Select(Path.GetFileName).ToArray());

                var reported = new List<string>();
                // Directories and files come to separate callbacks; with "*" the five entries of
                // the tree are each reported once.
                FileIOHelper.FindAllFileSystemEntries(new DirectoryInfo(root), "*",
                    d => reported.AddRange(d.Select(i => i.Name)), f => reported.AddRange(f.Select(i => i.Name)), withAccess: false);
                Assert.Equal(new[] { "a.txt", "b.log", "c.txt", "keep", "sub" }, reported.OrderBy(n => n).ToArray());

                // Checked by name only: Thumbs.DB does not exist in the tree, and the odd casing
                // still counts as ignored.
                Assert.True(FileIOHelper.IsIgnoredFile(Path.Combine(root, "Thumbs.DB")));
            }
            finally
            {
                // In finally, so the tree is removed even when an assertion fails.
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void DeleteHelpersReportWhatTheyDid()
        {
            string root = MakeTree();
            string readOnly = Path.Combine(root, "a.txt");
            // A read-only file would make a plain File.Delete throw, so this checks that the
            // helper still removes it.
            File.SetAttributes(readOnly, FileAttributes.ReadOnly);

            Assert.True(FileIOHelper.DeleteFile(readOnly));
            Assert.False(File.Exists(readOnly));
            // Deleting a file that is already gone reports false instead of throwing.
            Assert.False(FileIOHelper.DeleteFile(readOnly));

            // Without the recursive flag a non-empty folder stays in place and false is returned.
            Assert.False(FileIOHelper.DeleteDirectory(root));
            Assert.True(Directory.Exists(root));
            // With the flag the whole tree goes, including the nested sub/keep folder.
            Assert.True(FileIOHelper.DeleteDirectory(root, true));
            Assert.False(Directory.Exists(root));
        }

        // root/a.txt, root/b.log, root/sub/c.txt, root/sub/keep/
        private static string MakeTree()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "sub", "keep"));
            File.WriteAllText(Path.Combine(root, "a.txt"), "a");
            File.WriteAllText(Path.Combine(root, "b.log"), "b");
            File.WriteAllText(Path.Combine(root, "sub", "c.txt"), "c");
            return root;
        }

        private static string[] WaitForLines(string file, int count)
        {
            // Starts empty, so the loop runs at least once.
            string[] lines = new string[0];
            // At most 100 tries of 50 ms, about five seconds; after that whatever was read is
            // returned, and the caller's assertion reports the shortfall.
            for (int i = 0; i < 100 && lines.Length < count; i++)
            {
                Thread.Sleep(50);
                // FileShare.ReadWrite lets the read succeed while the logger still holds the file
                // open for writing.
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var reader = new StreamReader(stream))
                    lines = reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }
            return lines;
        }
    }
}
