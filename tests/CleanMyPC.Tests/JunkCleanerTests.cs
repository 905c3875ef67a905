/*
 * Exercises the junk cleaner's rules file and its size bookkeeping. The constructor writes five
 * files of known byte sizes under a temp folder and exposes that folder through the CMPC_JUNK
 * variable. It then points ScannerMasterClass.PathToXmlBase at a two-section rules file that
 * refers to the folder both through the variable and by absolute path. Dispose restores the static
 * path, reloads the base, restores the allowance delegate and empties the shared black list. All
 * of that is process-wide state that one fact would otherwise leak into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CleanMyPC.Common;
using Common;
using SearchHelper;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The junk cleaner's engine over a temp folder. ResultInfo itself does not load under Mono
    /// (an ImageSource field, WPF property metadata), so the scan is followed up to the files each
    /// section hands the scanner.
    /// </summary>
    public class JunkCleanerTests : IDisposable
    {
        /// <summary>
        /// Unique for each instance, and xUnit creates one instance per fact.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "junk-" + Guid.NewGuid());
        private readonly string _oldPath = ScannerMasterClass.PathToXmlBase;
        /// <summary>
        /// Static delegate that CleanedSizeHelper consults for the remaining quota. It is saved
        /// because the last fact replaces it.
        /// </summary>
        private readonly Func<long> _oldAllowance = CleanedSizeHelper.Allowance;

        public JunkCleanerTests()
        {
            Put(@"temp\a.tmp", 10);
            Put(@"temp\deep\b.tmp", 20);
            Put(@"temp\keep.txt", 5);
            Put(@"logs\x.log", 7);
            Put(@"logs\old\y.log", 9);
            // The temp section's folder is written as %CMPC_JUNK%, so this variable must be
            // expanded for that section to find a.tmp and b.tmp.
            Environment.SetEnvironmentVariable("CMPC_JUNK", _dir);
            ScannerMasterClass.PathToXmlBase = Path.Combine(_dir, "programbase.xml");
            // The temp section masks to *.tmp recursively, so keep.txt is left out. The logs
            // section names an exe and gives one absolute folder with no mask or recursion, plus
            // one folder that does not exist.
            File.WriteAllText(ScannerMasterClass.PathToXmlBase,
                "<base version=\"7.2\">" +
                "<section scanner=\"SystemJunk\" name=\"System_TBD|TempFiles\" type=\"System_Junk\">" +
                "<path folder=\"%CMPC_JUNK%\\temp\" mask=\"*.tmp\" recursive=\"true\" /></section>" +
                "<section scanner=\"SystemJunk\" name=\"Logs\" type=\"Logs\" exe=\"Tools\\logger.exe\">" +
                "<path folder=\"" + Path.Combine(_dir, "logs") + "\" />" +
                "<path folder=\"%CMPC_JUNK%\\missing\" /></section>" +
                "</base>");
        }

        public void Dispose()
        {
            ScannerMasterClass.PathToXmlBase = _oldPath;
            // Reloading with true after restoring the path replaces the cached base built from
            // this fixture's rules file.
            ScannerMasterClass.LoadBase(true);
            CleanedSizeHelper.Allowance = _oldAllowance;
            UserLists.Current.BlackList.Clear();
            Environment.SetEnvironmentVariable("CMPC_JUNK", null);
            Directory.Delete(_dir, true);
        }

        private void Put(string relative, int size)
        {
            // Relative paths are written with backslashes and converted, so the fixture also works
            // where the separator is a slash.
            string path = Path.Combine(_dir, relative.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[size]);
        }

        /// <summary>
        /// Keys are file names, so no two found files may share a name, or ToDictionary throws.
        /// </summary>
        private static Dictionary<string, long> Found(XmlSection section)
        {
            return section.FindFiles().ToDictionary(file => file.Name, file => file.Length);
        }

        [Fact]
        public void SectionsOfTheRulesFileFindTheirFilesWithSizes()
        {
            // true forces a read of PathToXmlBase rather than the cached base.
            ProgramBase programBase = ScannerMasterClass.LoadBase(true);

            Assert.Equal("7.2", programBase.Version);
            XmlSection temp = programBase.Sections[0], logs = programBase.Sections[1];
            Assert.Equal(new[] { "SystemJunk", "System_TBD|TempFiles", "System_Junk" }, new[] { temp.Scanner, temp.Name, temp.MySpecificType });
            // The exe value comes back as written, relative and with its backslash.
            Assert.Equal(@"Tools\logger.exe", logs.Exe);
            // The mask and the subfolders apply; an unmasked, flat path takes every file of its
            // folder only, and a missing folder gives nothing.
            Assert.Equal(new Dictionary<string, long> { { "a.tmp", 10 }, { "b.tmp", 20 } }, Found(temp));
            Assert.Equal(new Dictionary<string, long> { { "x.log", 7 } }, Found(logs));
        }

        [Fact]
        public void ShippedRulesAreReadWhileTheRulesFileIsMissingAndABrokenFileGivesNoBase()
        {
            // This file does not exist. The assertions check only the shape of the rules used
            // instead, not their exact contents.
            ScannerMasterClass.PathToXmlBase = Path.Combine(_dir, "none.xml");
            ProgramBase shipped = ScannerMasterClass.LoadBase(true);

            Assert.Contains(shipped.Sections, section => section.MySpecificType == "System_Junk" && section.Paths.Count > 0);
            // The holders of application caches are named for the cleaner's process lookup.
            Assert.All(shipped.Sections.Where(section => section.Scanner == "AppCleaner"), section => Assert.EndsWith(".exe", section.Exe));
            // Passing false returns the very instance built by the last forced load.
            Assert.Same(shipped, ScannerMasterClass.LoadBase(false));

            ScannerMasterClass.PathToXmlBase = Path.Combine(_dir, "broken.xml");
            File.WriteAllText(ScannerMasterClass.PathToXmlBase, "<base version=");
            // Truncated XML gives null rather than an exception, and the shipped rules are not
            // used in its place.
            Assert.Null(ScannerMasterClass.LoadBase(true));
        }

        [Fact]
        public void IgnoreListedFilesAndNodesAreLeftOutOfTheNextScan()
        {
            ProgramBase programBase = ScannerMasterClass.LoadBase(true);
            XmlSection temp = programBase.Sections[0], logs = programBase.Sections[1];
            string b = temp.FindFiles().Single(file => file.Name == "b.tmp").FullName;

            // The path is stored in upper case, so removing b.tmp shows that black-list matching
            // ignores case.
            UserLists.Current.BlackList.Add(new UserListItem { Path = b.ToUpperInvariant() });
            Assert.Equal(new[] { "a.tmp" }, Found(temp).Keys);
            // The entry for b.tmp leaves the other section's single log file alone.
            Assert.Single(Found(logs));

            // This entry holds part of the section's name, not a file path, and it empties the
            // whole section.
            UserLists.Current.BlackList.Add(new UserListItem { Path = "System_TBD" });
            Assert.Empty(Found(temp));
        }

        [Fact]
        public void CleanRunTakesOnlyWhatTheLicenceAllows()
        {
            var helper = new CleanedSizeHelper();
            // Until the licence answers, nothing may be cleaned.
            CleanedSizeHelper.Allowance = null;
            Assert.Equal(0, helper.ReportWantClean(100, "Clean"));
            // The one-argument overload answers with a bool rather than an amount.
            Assert.False(helper.ReportWantClean(100));

            // No limit, or a quota the selection fits in: clean it all (-1, nothing to mark).
            CleanedSizeHelper.Allowance = () => -1;
            // -1 means no cut-off. The clean type passed in is kept in CurrentCleanType.
            Assert.Equal(-1, helper.ReportWantClean(100, "Clean"));
            Assert.Equal("Clean", helper.CurrentCleanType);
            CleanedSizeHelper.Allowance = () => 60;
            // A request equal to the quota still fits, so 60 of 60 gives -1 rather than 60.
            Assert.Equal(-1, helper.ReportWantClean(60, "Clean"));

            // A smaller quota: the cleaner marks that much; an all-or-nothing clean is refused and
            // file by file only what fits goes.
            Assert.Equal(60, helper.ReportWantClean(100, "Clean"));
            Assert.False(helper.ReportWantClean(100, true, false));
            // Even when 100 exceeds the 60 allowed, the plain overload allows a partial clean.
            Assert.True(helper.ReportWantClean(100));
            // File by file against the 60-byte quota: 40 is taken, 30 is refused because 40 + 30 =
            // 70 is over 60, and 20 is taken for exactly 60.
            Assert.Equal(new[] { true, false, true }, new[] { 40L, 30L, 20L }.Select(helper.ReportWantDeleteFile));

            helper.ReportCleanned(40);
            helper.ReportCleanned(20);
            // The result is the total reported through ReportCleanned: 40 + 20 = 60.
            Assert.Equal(60, helper.ReportFinished(true));
        }
    }
}
