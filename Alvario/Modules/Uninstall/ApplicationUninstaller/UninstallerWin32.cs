namespace Alvario.Modules.Uninstall.ApplicationUninstaller
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Management;
    using System.Threading;
    using Microsoft.Win32;
    using Alvario.Infrastructure.Uninstall.Interfaces;

    /// <summary>
    ///     Uninstaller application win32.
    /// </summary>
    /// <seealso cref="ProgramUninstaller" />
    internal class UninstallerWin32 : ProgramUninstaller
    {
        #region Fields

        /// <summary>
        ///     The synchronize object.
        /// </summary>
        private readonly object synchronizeObject;

        /// <summary>
        ///     The current installed program model.
        /// </summary>
        private IInstalledProgramModel currentInstalledProgramModel;

        /// <summary>
        ///     The is waiting for text.
        /// </summary>
        private bool isWaitingForText;

        /// <summary>
        ///     The main process.
        /// </summary>
        private Process mainProcess;

        /// <summary>
        ///     The processes tree.
        /// </summary>
        private Dictionary<int, bool> processesTree;

        /// <summary>
        ///     The proocesses tree manual reset event.
        /// </summary>
        private ManualResetEvent proocessesTreeManualResetEvent;

        /// <summary>
        ///     The start process manual reset event.
        /// </summary>
        private ManualResetEvent startProcessManualResetEvent;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="UninstallerWin32" /> class.
        /// </summary>
        /// <param name="onWaitedProcessChanged">
        ///     The on waited program changed.
        /// </param>
        public UninstallerWin32(Action<string> onWaitedProcessChanged)
            : base(onWaitedProcessChanged)
        {
            // Guards processesTree, which the uninstall thread and both WMI event handlers all
            // touch.
            this.synchronizeObject = new object();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     The process program uninstallation.
        /// </summary>
        /// <param name="installedProgramModel">
        ///     The installed program model.
        /// </param>
        protected override void ProcessProgramUninstallation(IInstalledProgramModel installedProgramModel)
        {
            // Stored so the uninstall step started below can read the program being removed
            // without taking a parameter.
            this.currentInstalledProgramModel = installedProgramModel;

            // A new tree is made for each run, so ids left over from an earlier uninstall never
            // count as still running.
            lock (this.synchronizeObject)
            {
                this.processesTree = new Dictionary<int, bool>();
            }

            // Both events start unsignalled; the tree event is set only once every tracked process
            // has stopped or the uninstaller file is missing.
            this.proocessesTreeManualResetEvent = new ManualResetEvent(false);
            this.startProcessManualResetEvent = new ManualResetEvent(false);
            // When the uninstaller's file has a description, that text is shown and process-name
            // updates are suppressed for this run.
            this.SetUninstallerDescriptionToWaitingForText(installedProgramModel.UninstallFileString);
            // WMI polls Win32_Process for creations; the tiny "within" interval asks for the
            // shortest polling delay so short-lived child processes are less likely to be missed.
            var startScope = new ManagementEventWatcher(new WqlEventQuery("__InstanceCreationEvent" + " within 0.0000001 WHERE TargetInstance ISA \"Win32_Process\""));
            startScope.EventArrived += this.OnStartProcessWatchEventArrived;
            startScope.Start();

            // Deletion events mark a tracked process as finished; both watchers are started before
            // the uninstaller so its first children are seen.
            var stopScope = new ManagementEventWatcher(new WqlEventQuery("__InstanceDeletionEvent" + " within 0.0000001 WHERE TargetInstance ISA \"Win32_Process\""));
            stopScope.EventArrived += this.OnStopProcessWatchEventArrived;
            stopScope.Start();

            // Blocks until the main uninstaller process exits; children it spawned may still be
            // running afterwards.
            this.ProcessProgramUnisntalling();

            // Gives pending creation events time to arrive and add child processes before the tree
            // is checked for completion.
            Thread.Sleep(3000);
            this.RefreshProcessesTreeStatus();
            // Waits at most ten minutes (600000 ms) for every tracked process to finish, then
            // carries on regardless.
            this.proocessesTreeManualResetEvent.WaitOne(600000);

            // Watchers are stopped before the events are disposed so no handler is left waiting on
            // a disposed event.
            startScope.Stop();
            stopScope.Stop();

            this.proocessesTreeManualResetEvent?.Dispose();
            this.startProcessManualResetEvent?.Dispose();
            startScope.Dispose();
            stopScope.Dispose();
        }

        /// <summary>
        /// Verifies if program is installed.
        /// </summary>
        /// <param name="installedProgramModel">Installed program model</param>
        /// <returns>Returns true if the selected item is installed</returns>
        protected override bool VerifyIfProgramIsInstalled(IInstalledProgramModel installedProgramModel)
        {
            // Windows Installer entries count as installed while DisplayName exists and is not
            // blank and SystemComponent is not "1", i.e. while the entry is still listed.
            if (installedProgramModel.WindowsInstaller == "1")
            {
                var checkIfProgramIsVisible = Registry.GetValue(installedProgramModel.RegistryPath, "DisplayName", null);
                var checkIfProgramIsSystemComponent = Registry.GetValue(installedProgramModel.RegistryPath, "SystemComponent", null);
                if (checkIfProgramIsVisible != null)
                {
                    if (checkIfProgramIsSystemComponent == null || checkIfProgramIsSystemComponent.ToString() != "1")
                    {
                        if (!string.IsNullOrWhiteSpace(checkIfProgramIsVisible.ToString()))
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                // An empty registry path cannot be read, so such an entry is treated as not
                // installed.
                if (string.IsNullOrEmpty(installedProgramModel.RegistryPath))
                {
                    return false;
                }

                // For other entries the presence of an InstallDate value under the uninstall key
                // is taken as proof the program is still there.
                var isInstalled = Registry.GetValue(installedProgramModel.RegistryPath, "InstallDate", null);
                return isInstalled != null;
            }

            return false;
        }

        /// <summary>
        ///     Handles the EventArrived event of the startScope control.
        /// </summary>
        /// <param name="sender">
        ///     The source of the event.
        /// </param>
        /// <param name="e">
        ///     The <see cref="EventArrivedEventArgs" /> instance containing the event data.
        /// </param>
        private void OnStartProcessWatchEventArrived(object sender, EventArrivedEventArgs e)
        {
            // Runs on a WMI thread for every process created on the machine; only those whose
            // parent is already tracked are added.
            lock (this.synchronizeObject)
            {
                try
                {
                    // The main process is added here as well, in case this event arrives before
                    // the uninstall thread has recorded its id.
                    if (this.mainProcess != null && !this.processesTree.ContainsKey(this.mainProcess.Id))
                    {
                        this.processesTree.Add(this.mainProcess.Id, false);
                        this.SetWaitingForText(this.mainProcess.ProcessName);
                    }

                    var process = (ManagementBaseObject)e.NewEvent["TargetInstance"];
                    var newProcessID = Convert.ToInt32(process.Properties["ProcessID"].Value);
                    if (this.mainProcess != null && newProcessID == this.mainProcess.Id)
                    {
                        this.SetWaitingForText(Convert.ToString(process.Properties["Name"].Value));
                    }

                    var parentProcessID = Convert.ToInt32(process.Properties["ParentProcessID"].Value);
                    // A child of any tracked process joins the tree, so grandchildren started by a
                    // child are followed too.
                    if (this.processesTree.ContainsKey(parentProcessID) && !this.processesTree.ContainsKey(newProcessID))
                    {
                        this.processesTree.Add(newProcessID, false);
                        // A new unfinished process means the tree is no longer done, so the wait
                        // is re-armed.
                        var test = this.proocessesTreeManualResetEvent.Reset();
                        this.SetWaitingForText(Convert.ToString(process.Properties["Name"].Value));
                    }
                }
                catch
                {
                    // ignored
                }

                // Releases the stop handler, which waits until at least one creation event has
                // been handled.
                var test2 = this.startProcessManualResetEvent.Set();
                this.RefreshProcessesTreeStatus();
            }
        }

        /// <summary>
        ///     Handles the EventArrived event of the stopScope control.
        /// </summary>
        /// <param name="sender">
        ///     The source of the event.
        /// </param>
        /// <param name="e">
        ///     The <see cref="EventArrivedEventArgs" /> instance containing the event data.
        /// </param>
        private void OnStopProcessWatchEventArrived(object sender, EventArrivedEventArgs e)
        {
            // Holds deletion events until a creation event has been handled, so a stop is not
            // recorded before the tree has been seeded.
            this.startProcessManualResetEvent.WaitOne();

            lock (this.synchronizeObject)
            {
                try
                {
                    var processId = Convert.ToInt32(((ManagementBaseObject)e.NewEvent["TargetInstance"]).Properties["ProcessID"].Value);
                    // The indexer adds unknown ids too; since their value is true they never hold
                    // up completion.
                    this.processesTree[processId] = true;
                    this.RefreshProcessesTreeStatus();
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        ///     The process program unisntalling.
        /// </summary>
        private void ProcessProgramUnisntalling()
        {
            try
            {
                // Without an uninstaller file there is nothing to wait for, so the tree event is
                // set at once and the caller does not wait out the timeout.
                if (!System.IO.File.Exists(this.currentInstalledProgramModel.UninstallFileString))
                {
                    var set = this.proocessesTreeManualResetEvent.Set();
                    return;
                }

                var proc = new Process
                               {
                                   StartInfo =
                                       new ProcessStartInfo
                                           {
                                               FileName =
                                                   this
                                                   .currentInstalledProgramModel
                                                   .UninstallFileString,
                                               Arguments =
                                                   this
                                                   .currentInstalledProgramModel
                                                   .Arguments,
                                               WindowStyle =
                                                   ProcessWindowStyle.Normal
                                           }
                               };

                var isStarted = proc.Start();
                // The id is recorded under the lock because the WMI handlers may be iterating the
                // tree at the same time.
                lock (this.synchronizeObject)
                {
                    this.processesTree.Add(proc.Id, false);
                }

                this.mainProcess = proc;
                // Uninstallers that hand off to a child and exit quickly return here early; the
                // tree wait in the caller covers the child.
                proc.WaitForExit();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // do nothing;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        ///     The refresh processes tree status.
        /// </summary>
        private void RefreshProcessesTreeStatus()
        {
            // The tree counts as finished only when every tracked id is marked true; an empty tree
            // counts as finished.
            lock (this.synchronizeObject)
            {
                foreach (var processId in this.processesTree.Keys)
                {
                    if (!this.processesTree[processId])
                    {
                        this.proocessesTreeManualResetEvent.Reset();
                        return;
                    }
                }
            }

            var set = this.proocessesTreeManualResetEvent.Set();
        }

        /// <summary>
        ///     The set uninstaller description to waiting for text.
        /// </summary>
        /// <param name="uninstallString">
        ///     The uninstall string.
        /// </param>
        private void SetUninstallerDescriptionToWaitingForText(string uninstallString)
        {
            try
            {
                // Only the description of the uninstaller file is used; a missing file or one with
                // no version info lands in the catch.
                string text = FileVersionInfo.GetVersionInfo(uninstallString).FileDescription;
                // Blank or whitespace-only descriptions are treated as absent so that process
                // names are shown instead.
                this.isWaitingForText = !string.IsNullOrEmpty(text) && !string.IsNullOrWhiteSpace(text);
                if (!this.isWaitingForText)
                {
                    return;
                }

                this.RaiseWaitedProcessChanged(text);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        ///     The set waiting for text.
        /// </summary>
        /// <param name="waitingForProcessName">
        ///     The waiting for process name.
        /// </param>
        private void SetWaitingForText(string waitingForProcessName)
        {
            // Once a file description is shown it stays; empty or whitespace names are never
            // raised.
            if (this.isWaitingForText || string.IsNullOrEmpty(waitingForProcessName)
                || string.IsNullOrWhiteSpace(waitingForProcessName))
            {
                return;
            }

            this.RaiseWaitedProcessChanged(waitingForProcessName);
        }
        #endregion
    }
}
