/*
 * Tests the uninstall modules against Mono's registry and the temp folder. It covers listing
 * installed programs from Uninstall keys, turning chosen programs into leftover search rules,
 * collecting file and registry leftovers, and removing checked leftovers along with their emptied
 * parents. It also checks that protected programs and folders are refused, and covers the
 * installed checks of the Win32 and Store uninstallers. Every key, value, folder and file carries
 * a name built from a fresh GUID, so Dispose can remove it all. The helper classes and methods
 * build the inputs the modules take, and Win32Probe opens up a protected check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Common.Uninstall.Leftovers;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.ApplicationLeftovers;
using Alvario.Modules.Uninstall.ApplicationUninstaller;
using Alvario.Modules.Uninstall.Data;
using Alvario.Modules.Uninstall.Explorer;
using Alvario.Modules.Uninstall.InstalledProgram;
using Alvario.Modules.Uninstall.ProgramLeftovers;
using Microsoft.Win32;
using Unity;
using Xunit;

namespace CleanMyPC.Tests
{
    public class UninstallTests : IDisposable
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        // A name no other program or file has, so every search below finds only what a test made.
        private readonly string name = "CmpcTest" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Full path of the temp folder named after name; install folders and removal targets are
        /// made inside it.
        /// </summary>
        private readonly string dir;

        public UninstallTests()
        {
            dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), name)).FullName;
        }

        /// <summary>
        /// Each step tolerates a missing target, through the false flag, the null-conditional call
        /// or the Exists check, because only some tests create each item; File.Delete does not
        /// throw for a missing file.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(dir, true);
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey + @"\" + name, false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + name, false);
            using (var run = Registry.CurrentUser.OpenSubKey(RunKey, true))
                run?.DeleteValue(name, false);
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (Directory.Exists(Path.Combine(appData, name + "Vendor")))
                Directory.Delete(Path.Combine(appData, name + "Vendor"), true);
            File.Delete(Path.Combine(appData, name + ".cfg"));
        }

        /// <summary>
        /// Minimal IInstalledProgramViewModel: wraps a model, lets a test set Labels such as
        /// RemovePrograms, and is never a Store app.
        /// </summary>
        private class ViewModel : IInstalledProgramViewModel
        {
            public ViewModel(IInstalledProgramModel model, UninstallLabels labels = UninstallLabels.None)
            {
                InstalledProgramModel = model;
                Labels = labels;
            }

            public string Name => InstalledProgramModel.Name;
            public UninstallLabels Labels { get; set; }
            public IInstalledProgramModel InstalledProgramModel { get; }
            public bool IsWinStore => false;
        }

        /// <summary>
        /// Subclass only to reach the protected VerifyIfProgramIsInstalled; null is passed to the
        /// base constructor.
        /// </summary>
        private class Win32Probe : UninstallerWin32
        {
            public Win32Probe() : base(null) { }
            public bool Installed(IInstalledProgramModel model) => VerifyIfProgramIsInstalled(model);
        }

        /// <summary>
        /// Win32 model with the name as both of its name arguments, plus an optional install folder
        /// and registry path.
        /// </summary>
        private static InstalledProgramModel Program(string name, string installLocation = null, string registryPath = null)
        {
            return new InstalledProgramModel(UninstallTypes.Win32, name, name) { InstallLocation = installLocation, RegistryPath = registryPath };
        }

        private RegistryKey CreateUninstallEntry()
        {
            return Registry.LocalMachine.CreateSubKey(UninstallKey + @"\" + name);
        }

        /// <summary>
        /// Group node over an item with empty paths, holding the given children; the disintegrators
        /// are handed lists of these groups.
        /// </summary>
        private static ProgramLeftoversHierarchicalModel Group(TrashType type, params ProgramLeftoversHierarchicalModel[] children)
        {
            var group = new ProgramLeftoversHierarchicalModel(type, new LeftoverItemModel("", "", false, null));
            group.Children.AddRange(children);
            return group;
        }

        /// <summary>
        /// Leaf leftover with the path as both of its first two arguments and an optional registry
        /// value name; it is checked unless told otherwise.
        /// </summary>
        private static ProgramLeftoversHierarchicalModel Item(TrashType type, string path, string valueName = null, bool isChecked = true)
        {
            return new ProgramLeftoversHierarchicalModel(type, new LeftoverItemModel(path, path, false, valueName)) { IsChecked = isChecked };
        }

        [Fact]
        public async Task InstalledProgramsAreListedWithCountAndSize()
        {
            using (var key = CreateUninstallEntry())
            {
                // Spaces around the name, plus a version and "(x64)", test trimming and the short
                // name; the quoted uninstaller with /SILENT tests the split into file and
                // arguments.
                key.SetValue("DisplayName", " " + name + " Editor 2.1 (x64) ");
                key.SetValue("UninstallString", "\"C:\\Apps\\" + name + "\\unins000.exe\" /SILENT");
                // The total must reach 300 * 1024 bytes, so EstimatedSize is counted as kilobytes.
                key.SetValue("EstimatedSize", 300, RegistryValueKind.DWord);
                // A subkey under the entry with its own UninstallString; it must not add a second
                // program with this name.
                key.CreateSubKey("Hidden").SetValue("UninstallString", "x.exe");
            }
            using (var hidden = Registry.LocalMachine.CreateSubKey(UninstallKey + @"\" + name + "Hidden"))
            {
                hidden.SetValue("DisplayName", name + " Hidden");
                hidden.SetValue("UninstallString", "x.exe");
                // SystemComponent = 1 here, and a missing UninstallString in the Bare entry, each
                // keep an entry out of the list.
                hidden.SetValue("SystemComponent", 1, RegistryValueKind.DWord);
            }
            using (var noUninstaller = Registry.LocalMachine.CreateSubKey(UninstallKey + @"\" + name + "Bare"))
                noUninstaller.SetValue("DisplayName", name + " Bare");

            // The two extra entries are deleted in finally, while the main entry goes in Dispose.
            try
            {
                var container = new UnityContainer();
                container.RegisterType<IInstalledProgramsExplorer, InstalledProgramsExplorer>();
                // The container supplies the IInstalledProgramsExplorer registered above.
                var result = await new LightProgramsExplorer().GetAllInstalledPrograms(container);

                // Assert.Single fails if the Hidden or Bare entry was also listed.
                var program = Assert.Single(result.InstalledProgramModels, p => p.Name.StartsWith(name));
                Assert.Equal(name + " Editor 2.1 (x64)", program.Name);
                // The short name drops the version and the tag, so "... Editor 2.1 (x64)" becomes
                // "... Editor".
                Assert.Equal(name + " Editor", program.ShortName);
                Assert.Equal("C:\\Apps\\" + name + "\\unins000.exe", program.UninstallFileString);
                Assert.Equal("/SILENT", program.Arguments);
                Assert.True(result.Size >= 300 * 1024);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(UninstallKey + @"\" + name + "Hidden");
                Registry.LocalMachine.DeleteSubKeyTree(UninstallKey + @"\" + name + "Bare");
            }
        }

        [Fact]
        public void SearchRuleCoversChosenProgramsOnceAndSkipsProtectedFolders()
        {
            // The first drive's root, used as an install folder that must not become a specific
            // folder.
            var root = DriveInfo.GetDrives().First().Name;
            var shared = Program(name + " Pro 3.0", dir);
            // Marks that another installed program shares this short name, so no short-name
            // pattern may be made for it.
            shared.IsSameShortNameExistInInstalledPrograms = true;
            // The list holds a duplicate, the shared-name program, one labelled RemovePrograms,
            // one installed at the drive root and one with an empty name.
            var rule = new LeftoversPatternsManager().GetPatternsList(new List<IInstalledProgramViewModel>
            {
                new ViewModel(Program(name + " Suite 1.0", dir)),
                new ViewModel(Program(name + " Suite 1.0", dir)),
                new ViewModel(shared),
                new ViewModel(Program(name + "Removed", dir + "Removed"), UninstallLabels.RemovePrograms),
                new ViewModel(Program(name + "Root", root)),
                new ViewModel(Program("")),
            });

            // Each rule item is a regular expression string, compiled here to test it against
            // names.
            var patterns = rule.Patterns.Select(p => new Regex(p.RuleItem)).ToList();
            // "... Suite 1.0" and "... Suite" once each, "... Pro 3.0" without its shared short name, "...Root" once, none for no name.
            Assert.Equal(4, patterns.Count);
            Assert.Contains(patterns, p => p.IsMatch(name + " Suite"));
            Assert.DoesNotContain(patterns, p => p.IsMatch(name + " Pro"));
            Assert.DoesNotContain(patterns, p => p.IsMatch(name + "Removed"));
            // dir appears once although three chosen programs use it; the removed program's folder
            // and the drive root are left out.
            Assert.Equal(new[] { dir }, rule.SpecificFolders.Select(f => f.RuleItem));
        }

        [Fact]
        public void PatternMatchesTheProgramsPlacesButNotFilesInsideItsFolder()
        {
            var rule = new LeftoversPatternsManager().GetPatternsList(new List<IInstalledProgramViewModel>
            {
                new ViewModel(Program("Foo Bar")), new ViewModel(Program("App*.v2 (x64)"))
            });
            // The first pattern is the one for "Foo Bar".
            var foo = new Regex(rule.Patterns[0].RuleItem);
            // Accepted forms: a registry key with a subkey after the name, a folder ending in the
            // name, and files named after it with an extension.
            Assert.Matches(foo, @"HKEY_CURRENT_USER\Software\Foo Bar\Settings");
            Assert.Matches(foo, @"C:\Program Files\Foo Bar");
            Assert.Matches(foo, @"%APPDATA%\Vendor\Foo Bar.ini");
            Assert.Matches(foo, @"%ProgramData%\Foo Bar.log");
            Assert.Matches(foo, "Foo Bar.exe");
            // A file inside the program's folder, a longer name, and a Vendor subfolder under
            // %ProgramData% must not match.
            Assert.DoesNotMatch(foo, @"C:\Program Files\Foo Bar\readme.txt");
            Assert.DoesNotMatch(foo, @"C:\Program Files\Foo Barn");
            Assert.DoesNotMatch(foo, @"%ProgramData%\Vendor\Foo Bar");

            // Wildcards stay wildcards, the dot and the brackets of the name are literal.
            var app = rule.Patterns.Select(p => new Regex(p.RuleItem)).First(p => p.IsMatch("App1.v2 (x64)"));
            // "AppXY" shows that * takes any text; "App1xv2" failing shows that the dot is not a
            // regex any-character.
            Assert.Matches(app, "AppXY.v2 (x64).exe");
            Assert.DoesNotMatch(app, "App1xv2 (x64)");
        }

        [Fact]
        public async Task LeftoversAreFoundOnDiskAndInTheRegistry()
        {
            // The Parent of bin is the Install folder, which becomes the program's install
            // location.
            var install = Directory.CreateDirectory(Path.Combine(dir, "Install", "bin")).Parent.FullName;
            File.WriteAllText(Path.Combine(install, "bin", "app.dll"), "x");
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var settings = Directory.CreateDirectory(Path.Combine(appData, name + "Vendor", name)).FullName;
            // Made only so the count below can show that nothing from it is reported.
            Directory.CreateDirectory(Path.Combine(appData, name + "Vendor", "Logs", name));
            File.WriteAllText(Path.Combine(settings, "user.xml"), "x");
            // A .cfg file named after the program, directly in AppData.
            File.WriteAllText(Path.Combine(appData, name + ".cfg"), "x");
            // A Software key named after the program and a Run value with that name, both for the
            // registry search.
            Registry.CurrentUser.CreateSubKey(@"Software\" + name + @"\Options").SetValue("A", 1);
            Registry.CurrentUser.CreateSubKey(RunKey).SetValue(name, "x.exe");
            string uninstallEntry;
            // key.Name is the full path starting with HKEY_LOCAL_MACHINE, and it becomes the
            // model's registry path.
            using (var key = CreateUninstallEntry())
                uninstallEntry = key.Name;

            var model = Program(name, install, uninstallEntry);
            var rule = new LeftoversPatternsManager().GetPatternsList(new List<IInstalledProgramViewModel> { new ViewModel(model) });
            var collector = new LeftoversCollector(rule, new List<IInstalledProgramModel> { model });
            // Both searches use the same rule and model, and each must report Completed.
            var files = await collector.GetFileSystemLeftovers(CancellationToken.None);
            var registry = await collector.GetRegistryLeftovers(CancellationToken.None);

            Assert.Equal(TaskResult.Completed, files.TaskResult);
            var paths = files.Leftovers.Select(l => l.Path).ToList();
            // The install folder comes after what it holds; the Logs folder is not searched.
            Assert.Equal(new[] { Path.Combine(install, "bin", "app.dll"), Path.Combine(install, "bin"), install }, paths.Take(3));
            Assert.Contains(settings, paths);
            Assert.Contains(Path.Combine(settings, "user.xml"), paths);
            Assert.Contains(Path.Combine(appData, name + ".cfg"), paths);
            // Six paths: the three in the install tree, the settings folder, user.xml and the .cfg
            // file.
            Assert.Equal(6, paths.Count);

            Assert.Equal(TaskResult.Completed, registry.TaskResult);
            // Lowercased so the comparison ignores case; the part after "|" is empty for a key and
            // holds the name for a value.
            var keys = registry.Leftovers.Select(l => l.Id.ToLowerInvariant() + "|" + l.ValueName).ToList();
            // Three hits: the Software key, the Run value and the uninstall entry.
            Assert.Equal(3, keys.Count);
            Assert.Contains((@"HKEY_CURRENT_USER\Software\" + name).ToLowerInvariant() + "|", keys);
            Assert.Contains((@"HKEY_CURRENT_USER\" + RunKey + @"\" + name).ToLowerInvariant() + "|" + name, keys);
            Assert.Contains(uninstallEntry.ToLowerInvariant() + "|", keys);
        }

        [Fact]
        public async Task RemovalDeletesCheckedFilesAndFoldersAndTheirEmptiedParents()
        {
            // Windows paths (MONO_IOMAP maps the backslashes): the parents are found by them.
            Func<string, string> at = relative => dir + "\\" + relative;
            File.WriteAllText(at("keep.txt"), "x");
            Directory.CreateDirectory(at("App\\Data"));
            File.WriteAllText(at("App\\Data\\a.txt"), "x");
            File.WriteAllText(at("App\\b.txt"), "x");
            Directory.CreateDirectory(at("Solo"));
            File.WriteAllText(at("Solo\\c.txt"), "x");

            // The Explorer group checks a.txt, the Data folder and c.txt, and leaves b.txt
            // unchecked; keep.txt sits in a RegistryTrash group, which this file-system remover
            // leaves alone.
            var result = await new LeftoversFileSystemDisintegrator().Remove(new List<ILeftoverItemHierarchicalModel>
            {
                Group(TrashType.Explorer,
                    Item(TrashType.ExplorerFile, at("App\\Data\\a.txt")),
                    Item(TrashType.ExplorerFile, at("App\\b.txt"), isChecked: false),
                    Item(TrashType.ExplorerFolder, at("App\\Data")),
                    Item(TrashType.ExplorerFile, at("Solo\\c.txt"))),
                Group(TrashType.RegistryTrash, Item(TrashType.ExplorerFile, at("keep.txt")))
            }, CancellationToken.None);

            Assert.Equal(TaskResult.Completed, result.TaskResult);
            Assert.False(result.RemoveAfterReboot);
            // What remains: App, kept because b.txt stays, plus b.txt and keep.txt; Solo went once
            // c.txt was gone.
            Assert.Equal(new[] { "App", "b.txt", "keep.txt" },
                Directory.GetFileSystemEntries(dir, "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(n => n));
            // The emptied Data folder goes with a.txt, so its own item finds nothing left.
            Assert.Equal(new[] { at("App\\Data\\a.txt"), at("App\\Data"), at("Solo\\c.txt"), at("Solo") },
                result.ProgramLeftovers.Select(l => l.Id.Path));
        }

        [Fact]
        public async Task RemovalDeletesCheckedKeysAndValuesAndTheirEmptiedParents()
        {
            var root = @"HKEY_CURRENT_USER\Software\" + name;
            // Keep gives the root a child that must survive, App\Sub\Deep is a chain ending in a
            // value, and Vals holds three values.
            Registry.CurrentUser.CreateSubKey(@"Software\" + name + @"\Keep").SetValue("k", 1);
            Registry.CurrentUser.CreateSubKey(@"Software\" + name + @"\App\Sub\Deep").SetValue("d", 1);
            using (var values = Registry.CurrentUser.CreateSubKey(@"Software\" + name + @"\Vals"))
            {
                values.SetValue("v1", 1);
                values.SetValue("v2", 2);
                values.SetValue("v3", 3);
            }

            // Removing App\Sub also takes App, emptied by it, but not the root, which still holds
            // Keep and Vals; v1 and v2 go while unchecked v3 stays.
            var result = await new LeftoversRegistryDisintegrator().Remove(new List<ILeftoverItemHierarchicalModel>
            {
                Group(TrashType.RegistryTrash,
                    Item(TrashType.RegistryKeyTrash, root + @"\App\Sub"),
                    Item(TrashType.RegistryValueTrash, root + @"\Vals", "v1"),
                    Item(TrashType.RegistryValueTrash, root + @"\Vals", "v2"),
                    Item(TrashType.RegistryValueTrash, root + @"\Vals", "v3", isChecked: false))
            }, CancellationToken.None);

            Assert.Equal(TaskResult.Completed, result.TaskResult);
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\" + name))
            {
                Assert.Equal(new[] { "keep", "vals" }, key.GetSubKeyNames().Select(n => n.ToLowerInvariant()).OrderBy(n => n));
                Assert.Equal(new[] { "v3" }, key.OpenSubKey("Vals").GetValueNames());
            }

            // Then the last value goes, and with it the emptied key but not its non-empty parent.
            new LeftoversRegistryDisintegrator().RemoveLeftovers(new List<ILeftoverItemHierarchicalModel>
            {
                Group(TrashType.RegistryTrash, Item(TrashType.RegistryValueTrash, root + @"\Vals", "v3"))
            }, CancellationToken.None);
            Assert.Equal(new[] { "keep" }, Registry.CurrentUser.OpenSubKey(@"Software\" + name).GetSubKeyNames().Select(n => n.ToLowerInvariant()));
        }

        [Fact]
        public void ProtectedProgramsAndFoldersAreRefused()
        {
            var programs = new ForbiddenToUninstallProgramsProvider();
            // The name check ignores case: "cleanmypc" is refused, but a longer name that starts
            // with it is not.
            Assert.True(programs.IsProgramForbidden("cleanmypc"));
            Assert.True(programs.IsProgramForbidden((IInstalledProgramModel)Program("CleanMyPC")));
            Assert.False(programs.IsProgramForbidden("CleanMyPC Helper"));

            var folders = new ForbiddenToUninstallDirectoriesProvider();
            // The drive root and its WINDOWS folder are refused, a temp folder is not; the check
            // takes either a DirectoryInfo or a path string.
            var root = DriveInfo.GetDrives().First().RootDirectory;
            Assert.True(folders.IsFolderForbidden(root));
            Assert.True(folders.IsFolderForbidden(Path.Combine(root.FullName, "WINDOWS")));
            Assert.False(folders.IsFolderForbidden(new DirectoryInfo(dir)));
        }

        [Fact]
        public void WindowsInstallerEntryCountsAsInstalledWhileItIsListed()
        {
            var probe = new Win32Probe();
            using (var key = CreateUninstallEntry())
            {
                var model = Program(name, registryPath: key.Name);
                // Marked as a Windows Installer entry, it counts as installed while its key has a
                // DisplayName and lacks SystemComponent = 1.
                model.WindowsInstaller = "1";
                key.SetValue("DisplayName", name);
                Assert.True(probe.Installed(model));
                key.SetValue("SystemComponent", 1, RegistryValueKind.DWord);
                Assert.False(probe.Installed(model));

                // Other entries count as installed while they have an InstallDate.
                model.WindowsInstaller = null;
                Assert.False(probe.Installed(model));
                key.SetValue("InstallDate", "20200101");
                Assert.True(probe.Installed(model));
            }
        }

        [Fact]
        public void StorePackageThatCannotBeRemovedIsReportedAsStillInstalled()
        {
            var waitedFor = new List<string>();
            // The callback adds each string the uninstaller passes it to waitedFor.
            var uninstaller = new UninstallerWinStore(waitedFor.Add);
            var model = new InstalledProgramModel(UninstallTypes.WinStore, "Vendor.App_1.0_x64__abc", "App");

            // PowerShell does not run here, so the package stays.
            Assert.False(uninstaller.Uninstall(model));
            // The callback is still called once, with an empty string.
            Assert.Equal(new[] { string.Empty }, waitedFor);
        }
    }
}
