/*
 * Checks two screens' rules without their WPF views. The shredder's folder sizing and recycle-bin
 * filter are tested through DeleteList's static methods. The privacy guard's gray list is tested
 * through its private CreateGrayList and ApplyGrayList methods, reached by reflection. The
 * constructor makes a unique temp folder, and the privacy test points XDG_CONFIG_HOME,
 * XDG_DATA_HOME and UserLists.PathToSave into it. Dispose puts back the captured values and
 * deletes the folder, so later tests see the old profile again.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CleanMyPC.ViewModel;
using Common;
using Common.FileRemover;
using SearchHelper.PrivacyFinder;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The shredder and privacy guard screens. ShredderViewModel does not load under Mono (its
    /// size converter is a WPF type) and DeleteListInfo's static constructor throws there
    /// (SpecialFolder.System is ""), so the shredder's list rules are taken from DeleteList itself.
    /// PrivacyGuardViewModel loads; its gray list is followed through a temp profile.
    /// </summary>
    public class ShredderPrivacyScreenTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "screens-" + Guid.NewGuid());
        /// <summary>
        /// Captured when the test class is built, before any test changes them, so Dispose can
        /// restore these process-wide values even after a failed assertion.
        /// </summary>
        private readonly string _oldRoaming = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string _oldLocal = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        /// <summary>
        /// UserLists.PathToSave is static state shared by every test, so it is saved here and
        /// restored in Dispose like the environment variables.
        /// </summary>
        private readonly string _oldUserLists = UserLists.PathToSave;

        public ShredderPrivacyScreenTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldRoaming);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldLocal);
            UserLists.PathToSave = _oldUserLists;
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void AddedFolderIsSizedWithItsSubfoldersAndRecycleBinEntriesAreDropped()
        {
            string folder = Path.Combine(_dir, "folder");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllBytes(Path.Combine(folder, "a.bin"), new byte[100]);
            File.WriteAllBytes(Path.Combine(folder, "sub", "b.bin"), new byte[50]);

            // The 100-byte file plus the 50-byte file in sub make 150, so the size counts nested
            // folders too.
            Assert.Equal(150, DeleteList.ComputeDirectorySize(new DirectoryInfo(folder), null));
            Assert.Equal(150, DeleteList.GetItemSize(folder));
            Assert.Equal(100, DeleteList.GetItemSize(Path.Combine(folder, "a.bin")));
            // A folder that does not exist gives -1, not 0, which keeps a missing path apart from
            // an empty folder.
            Assert.Equal(-1, DeleteList.ComputeDirectorySize(new DirectoryInfo(Path.Combine(_dir, "gone")), null));
            // RECYCLED right under the drive root, followed by a SID folder, counts as a
            // recycle-bin entry; the same names under D:\Data do not.
            Assert.True(DeleteList.FindRFileInRecycleBin(@"D:\RECYCLED\S-1-5-21-7-9\Dc1.txt"));
            Assert.False(DeleteList.FindRFileInRecycleBin(@"D:\Data\RECYCLED\S-1-5-21-7-9"));
        }

        [Fact]
        public void PrivacyChoicesAreKeptAcrossScans()
        {
            // Set before the folder lookups below so that, under Mono, ApplicationData and
            // LocalApplicationData resolve inside the temp folder and the scan sees only the files
            // made here.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_dir, "Roaming"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_dir, "Local"));
            UserLists.PathToSave = Path.Combine(_dir, "UserLists.xml");
            string recent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\Windows\Recent");
            string explorer = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft\Windows\Explorer");
            Directory.CreateDirectory(recent);
            Directory.CreateDirectory(explorer);
            // A recent-document link and a thumbnail cache file give the Windows finder something
            // to report in its records.
            File.WriteAllBytes(Path.Combine(recent, "report.docx.lnk"), new byte[10]);
            File.WriteAllBytes(Path.Combine(explorer, "thumbcache_96.db"), new byte[30]);

            var viewModel = new PrivacyGuardViewModel(null) { PrivacyController = new PrivacyDataController() };
            PrivacyDataController controller = viewModel.PrivacyController;
            // Single throws unless the scan produced exactly one Windows finder with exactly one
            // record of the type, which fails the test.
            Func<PrivacyInfoType, PrivacyInfoRecord> record = type =>
                controller.Finders.Single(f => f.ApplicationName == "Windows").Records.Single(r => r.InfoType == type);
            // CreateGrayList and ApplyGrayList are non-public instance methods, so they are
            // invoked by reflection on this view model with no arguments.
            Action<string> run = name => typeof(PrivacyGuardViewModel)
                .GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewModel, null);

            // First scan, then ThumbCache is unchecked and the choices are saved, which must write
            // the user lists file.
            controller.StartSearch(true);
            record(PrivacyInfoType.ThumbCache).Delete = false;
            run("CreateGrayList");
            Assert.True(File.Exists(UserLists.PathToSave));

            // A second scan builds fresh records; applying the gray list must bring back the
            // unchecked ThumbCache, while the untouched Files record stays checked.
            controller.StartSearch(true);
            run("ApplyGrayList");
            Assert.False(record(PrivacyInfoType.ThumbCache).Delete);
            Assert.True(record(PrivacyInfoType.Files).Delete);

            // Checking the record again and saving drops the Windows/ThumbCache pair from the
            // checked-records list.
            record(PrivacyInfoType.ThumbCache).Delete = true;
            run("CreateGrayList");
            Assert.False(UserLists.Current.CheckedRecordsList.Contains("Windows", "ThumbCache"));
        }
    }
}
