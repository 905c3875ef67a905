/*
 * Drives the uninstall flow end to end through its view models. Each program is planted as a
 * local-machine uninstall entry whose uninstaller file is missing, plus an install folder and a
 * current-user settings key. The programs are then scanned into AvailableProgramsViewModel and
 * handed to MultipleUninstallerViewModel or to the lower-level Scanner, which find and remove
 * their leftovers. A GUID-based prefix on every fixture picks the tests' programs out from real
 * ones and lets Dispose remove whatever a test left. Scans and removals run on worker threads, so
 * the tests block on events or spin on State, each with a one-minute limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Uninstall.Enums;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.AvailablePrograms;
using Alvario.Modules.Uninstall.Explorer;
using Alvario.Modules.Uninstall.InstalledApplication;
using Alvario.Modules.Uninstall.InstalledProgram;
using Alvario.Modules.Uninstall.MultipleUninstaller;
using Alvario.Modules.Uninstall.ProgramLeftovers;
using Microsoft.Win32;
using SearchHelper.Uninstaller;
using Unity;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The uninstall screen's program list and the multiple uninstaller over the uninstall engine,
    /// with programs in the emulated registry. Their uninstallers are missing, so they go
    /// straight to their leftovers (the uninstaller itself needs WMI, which Mono lacks).
    /// </summary>
    public class CompleteUninstallTests : IDisposable
    {
        /// <summary>
        /// The system uninstall list under HKLM; the tests write to it directly, so they need write
        /// access to that hive.
        /// </summary>
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Prefix for every key, folder and display name made here; the GUID keeps these programs
        /// apart from installed ones and from other runs.
        /// </summary>
        private readonly string name = "CmpcScreen" + Guid.NewGuid().ToString("N");
        private readonly string dir;
        private readonly UnityContainer container = new UnityContainer();

        public CompleteUninstallTests()
        {
            // xUnit builds a new instance per test, so each test gets its own folder and Dispose
            // runs after each one.
            dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), name)).FullName;
            container.RegisterType<IInstalledProgramsExplorer, InstalledProgramsExplorer>();
            // The removers take emptied parent keys too; these keep the shared keys from emptying.
            Registry.LocalMachine.CreateSubKey(UninstallKey + @"\" + name + "Keep").Close();
            Registry.CurrentUser.CreateSubKey(@"Software\" + name + "Keep").Close();
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
            // The suffixes cover every program a test may add plus the keep keys; with the false
            // argument a missing key is no error, since not every test creates all of them.
            foreach (string suffix in new[] { " Alpha", " Beta", "Forbidden", "Keep" })
            {
                Registry.LocalMachine.DeleteSubKeyTree(UninstallKey + @"\" + name + suffix, false);
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + name + suffix, false);
            }
        }

        /// <summary>
        /// Counts Close calls, so the test can check that CloseCommand closes the window exactly
        /// once.
        /// </summary>
        private class WindowStandIn : IMultipleUninstallView
        {
            public int Closed;

            public void Close()
            {
                Closed++;
            }
        }

        /// <summary>
        /// A program whose uninstaller file is gone, with an install folder and a settings key.
        /// </summary>
        private string AddProgram(string suffix, string displayName = null)
        {
            // The suffix is trimmed for the folder name, so " Alpha" becomes dir/Alpha; bin is
            // created first, and Parent gives back the install folder.
            string install = Directory.CreateDirectory(Path.Combine(dir, suffix.Trim(), "bin")).Parent.FullName;
            // One one-byte file gives the folder a measurable size, which the scanner later sums
            // to 1.
            File.WriteAllText(Path.Combine(install, "bin", "app.dll"), "x");
            using (var key = Registry.LocalMachine.CreateSubKey(UninstallKey + @"\" + name + suffix))
            {
                // The display name defaults to the prefixed key name; an explicit name lets a test
                // pose as a program that must not be uninstalled.
                key.SetValue("DisplayName", displayName ?? name + suffix);
                // A quoted path to an uninstaller that is never created, which marks the program
                // Broken and sends it straight to its leftovers.
                key.SetValue("UninstallString", "\"" + Path.Combine(install, "unins000.exe") + "\"");
                key.SetValue("InstallLocation", install);
                key.SetValue("InstallDate", "20200101");
                // EstimatedSize is in kilobytes: 300 comes back as 300 * 1024 bytes.
                key.SetValue("EstimatedSize", 300, RegistryValueKind.DWord);
            }
            // A settings key under Software, with a nested Options key holding one value; the
            // leftover search later reports it among the program's registry items.
            Registry.CurrentUser.CreateSubKey(@"Software\" + name + suffix + @"\Options").SetValue("A", 1);
            return install;
        }

        private AvailableProgramsViewModel ScanPrograms(List<ScanCompletedEventArgs> completions = null)
        {
            // Without the test runner's context the view models made on this thread change their
            // lists and raise their events on the worker, in order.
            SynchronizationContext.SetSynchronizationContext(null);
            var programs = new AvailableProgramsViewModel(container);
            var done = new ManualResetEventSlim();
            // ScanCompleted fires more than once; only the event with ShowAllItems, raised once
            // the full list is in place, releases the wait.
            programs.ScanCompleted += (sender, e) =>
            {
                completions?.Add(e);
                if (e.ShowAllItems)
                    done.Set();
            };
            programs.Refresh();
            // The one-minute cap turns a hung scan into a failed assertion instead of a stuck run.
            Assert.True(done.Wait(TimeSpan.FromMinutes(1)));
            return programs;
        }

        private static void WaitFor(MultipleUninstallerViewModel viewModel, MultipleUninstallerState state)
        {
            // The current state goes into the failure message, so a timeout shows where the flow
            // stopped.
            Assert.True(SpinWait.SpinUntil(() => viewModel.State == state, TimeSpan.FromMinutes(1)), viewModel.State.ToString());
        }

        [Fact]
        public void ProgramsAreListedWithTheirSizeWithoutThoseForbiddenToUninstall()
        {
            AddProgram(" Alpha");
            // Its display name is on the forbidden list, while its key suffix still lets Dispose
            // find and remove it.
            AddProgram("Forbidden", "CleanMyPC");
            var completions = new List<ScanCompletedEventArgs>();

            var programs = ScanPrograms(completions);

            // First the programs are found, then all of them are listed.
            Assert.Equal(new List<bool> { false, true }, completions.Select(e => e.ShowAllItems).ToList());
            // TotalFoundTemp equals the count carried by the final event.
            Assert.Equal(programs.TotalFoundTemp, completions[1].Count);
            Assert.True(programs.IsBackgraundScanCompleted);
            Assert.DoesNotContain(programs.View, p => p.Name == "CleanMyPC");
            var alpha = (InstalledProgramViewModel)Assert.Single(programs.View, p => p.Name == name + " Alpha");
            Assert.Equal(300 * 1024, alpha.Size);
            // Broken because the file named in UninstallString does not exist.
            Assert.Equal(InstalledProgramState.Broken, alpha.State);

            // A program found again by a later scan picks its row, and only it.
            var other = programs.Temp.OfType<InstalledProgramViewModel>().FirstOrDefault(p => p != alpha);
            // If another row exists it is selected first, which shows that the lookup clears it
            // instead of only adding alpha.
            if (other != null)
                other.IsSelected = true;
            // A fresh explorer reads the registry again, giving a separate model for the same
            // program that must be matched to the existing row.
            var found = new InstalledProgramsExplorer().GetInstalledPrograms(0).Result.InstalledProgramModels.First(m => m.Name == name + " Alpha");
            Assert.Same(alpha, programs.SelectedInstalledProgram(found));
            Assert.Equal(new[] { alpha }, programs.Temp.OfType<InstalledProgramViewModel>().Where(p => p.IsSelected));

            var uninstalled = new List<ScanCompletedEventArgs>();
            programs.UninstallCompleted += (sender, e) => uninstalled.Add(e);
            // Removing by model takes alpha's row out of the view and raises UninstallCompleted
            // with the count lowered by one.
            programs.RemoveUninstallObjectRange(0, new List<IInstalledProgramModel> { alpha.InstalledProgramModel });
            Assert.DoesNotContain(alpha, programs.View);
            // Assert.Single also checks that the event fired exactly once.
            Assert.Equal(completions[1].Count - 1, Assert.Single(uninstalled).Count);
        }

        [Fact]
        public void PickedProgramsAreUninstalledAndTheirCheckedLeftoversRemoved()
        {
            string alphaFolder = AddProgram(" Alpha");
            string betaFolder = AddProgram(" Beta");
            var programs = ScanPrograms();
            // Only this test's programs are picked; real programs in Temp stay unselected.
            foreach (InstalledProgramViewModel program in programs.Temp.OfType<InstalledProgramViewModel>().Where(p => p.Name.StartsWith(name)))
                program.IsSelected = true;

            var window = new WindowStandIn();
            var trialAsked = new List<bool>();
            bool trialRefuses = true;
            int trialWindows = 0, trialCounted = 0;
            var changes = new List<InstalledApplicationChangedEventArgs>();
            // The delegates take the place of the trial rules: the first decides whether to block
            // and records whether it was asked on close, and the other two are counted.
            var viewModel = new MultipleUninstallerViewModel(container, programs.Temp, window)
            {
                IsNeedToShowTrialWindow = (vm, isClose) => { trialAsked.Add(isClose); return trialRefuses; },
                ShowTrialWindow = vm => trialWindows++,
                UpdateTrialData = vm => trialCounted++
            };
            viewModel.OnApplicationChanged += (sender, e) => changes.Add(e);
            // Of everything in Temp, only the two selected rows are taken.
            Assert.Equal(2, viewModel.SelectedForMultipleUninstall.Count);

            // Refused by the trial rules: the activation window instead of the uninstallers.
            viewModel.UninstallCommand.Execute(null);
            // State stays Selected after the refusal, so nothing was uninstalled.
            Assert.Equal(MultipleUninstallerState.Selected, viewModel.State);
            Assert.Equal(1, trialWindows);

            trialRefuses = false;
            viewModel.UninstallCommand.Execute(null);
            // The run goes on a worker and reaches LeftoversFound because the missing uninstallers
            // leave nothing to launch.
            WaitFor(viewModel, MultipleUninstallerState.LeftoversFound);
            // Trial data is updated once, for the allowed run and not for the refused one.
            Assert.Equal(1, trialCounted);
            // One change event covers the batch and marks each program as removed.
            Assert.All(Assert.Single(changes).ApplicationsChangesDictionary.Values, type => Assert.Equal(InstalledApplicationEventType.Remove, type));

            // Each program: its folders and files, then its keys (its settings and its uninstall entry).
            Assert.Equal(2, viewModel.Leftovers.Count);
            ApplicationRootLeftoverHierarchicalModel alpha = viewModel.Leftovers.Single(root => root.Name == name + " Alpha");
            // The groups come in a fixed order: files first, then registry.
            Assert.Equal(new List<TrashType> { TrashType.Explorer, TrashType.RegistryTrash }, alpha.Children.Select(group => group.TrashType).ToList());
            var files = (ProgramLeftoversHierarchicalModel)alpha.Children[0];
            // Deepest first: the file, then bin, then the install folder, so each folder is
            // already empty when its turn comes.
            Assert.Equal(new[] { Path.Combine(alphaFolder, "bin", "app.dll"), Path.Combine(alphaFolder, "bin"), alphaFolder }, files.Children.Select(item => item.Id.Path));
            Assert.Equal(new List<TrashType> { TrashType.ExplorerFile, TrashType.ExplorerFolder, TrashType.ExplorerFolder }, files.Children.Select(item => item.TrashType).ToList());
            // Five items: the three file-system entries plus the settings key and the uninstall
            // entry.
            Assert.Equal(5, alpha.Count);

            // The unchecked program keeps its leftovers.
            viewModel.Leftovers.Single(root => root.Name == name + " Beta").IsApplicationChecked = false;
            // Cleaning also runs on a worker, hence the wait for Finished.
            viewModel.CleanLeftoversCommand.Execute(null);
            WaitFor(viewModel, MultipleUninstallerState.Finished);

            Assert.False(viewModel.IsError);
            Assert.False(Directory.Exists(alphaFolder));
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\" + name + " Alpha"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(UninstallKey + @"\" + name + " Alpha"));
            // At least Alpha's five checked items are counted.
            Assert.True(viewModel.RemovedCount >= 5);
            // Beta was unchecked, so its file and settings key survive.
            Assert.True(File.Exists(Path.Combine(betaFolder, "bin", "app.dll")));
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(@"Software\" + name + " Beta"));

            viewModel.CloseCommand.Execute(null);
            // Closing asks the trial rule a third time, with isClose true; the two earlier asks
            // came from the uninstall attempts.
            Assert.Equal(new List<bool> { false, false, true }, trialAsked);
            Assert.Equal(1, window.Closed);
        }

        [Fact]
        public void SingleProgramUninstallerFindsTheLeftoversAndRemovesThoseMarked()
        {
            // Same reason as in ScanPrograms: this test skips that helper but still runs worker
            // code that raises events.
            SynchronizationContext.SetSynchronizationContext(null);
            string folder = AddProgram(" Alpha");
            // The program is found from a file inside its install folder, not from its key name.
            ProgramInfo program = ScannerUninstallRegistry.GetUninstallObject(Path.Combine(folder, "bin", "app.dll"));
            Assert.Equal(name + " Alpha", program.DisplayName);
            // The uninstall string points to a file that does not exist, so it is not valid.
            Assert.False(ScannerUninstallRegistry.IsValidUninstallString(program));

            var scanner = new Scanner();
            scanner.StartScanTrashes(program);
            var trashes = scanner.UninstallInfo.Trashes;
            // The same five items the multiple uninstaller lists: three file-system entries and
            // two keys.
            Assert.Equal(5, trashes.Count);
            // Every item starts marked for deletion.
            Assert.All(trashes, trash => Assert.True(trash.Deleted));
            // Only app.dll's single byte counts; folders and keys add nothing.
            Assert.Equal(1, trashes.Sum(trash => trash.Size));

            // The settings key is kept; the rest goes.
            trashes.Single(trash => trash.DisplayName.EndsWith(@"Software\" + name + " Alpha", StringComparison.OrdinalIgnoreCase)).Deleted = false;
            var removed = new ManualResetEventSlim();
            // Subscribed before the start, so a quick finish cannot be missed.
            scanner.TrashesRemoved += removed.Set;
            scanner.StartRemoveTrashes();
            Assert.True(removed.Wait(TimeSpan.FromMinutes(1)));
            Assert.False(Directory.Exists(folder));
            Assert.Null(Registry.LocalMachine.OpenSubKey(UninstallKey + @"\" + name + " Alpha"));
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(@"Software\" + name + " Alpha"));
        }
    }
}
