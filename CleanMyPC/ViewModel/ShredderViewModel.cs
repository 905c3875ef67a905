using CleanMyPC.Common;
using CleanMyPC.Controls;
using CleanMyPC.Converters;
using CleanMyPC.HelpControls;
using CleanMyPC.ViewModel.StringViewModel;
using Common;
using Common.FileRemover;
using Microsoft.Practices.Unity;
using Alvario;
using Alvario.Common.GoogleAnalytics;
using Alvario.InfoSender;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Alvario.UI;
using Alvario.UI.Delegates;
using Alvario.UI.WF;
using SearchHelper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Control = System.Windows.Controls.Control;
using CursorType = System.Windows.Input.Cursor;
using FolderBrowserDialog = Dialogs.FolderBrowserDialog;
using MenuItem = System.Windows.Controls.MenuItem;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using Separator = System.Windows.Controls.Separator;


namespace CleanMyPC.ViewModel
{
    internal sealed class ShredderViewModel : MainMenuItem, IShredderViewModel
    {
        private readonly Dictionary<string, Thread> _computeSizeThreads = new Dictionary<string, Thread>();

        private bool AddedDuringRemoving;

        private readonly IUnityContainer _container;
        private volatile bool _isShowTrialAction;
        private readonly LeftMenuSizeToStringInvertedConverter _leftMenuConverter = new LeftMenuSizeToStringInvertedConverter();
        private CleanedSizeHelper _cleanedSizeHelper;
        private Thread removeThread;
        private FullFileRemover remover;
        private bool _appExiting;
        private bool IsSelectionDialogInitialized;
        private ResultInfo _fileDirListForDelete;
        private FunctionalButtonViewModel _cleanFunctionalButton;
        private FunctionalButtonViewModel _folderFunctionalButton;
        private FunctionalButtonViewModel filesFunctionalButton;
        private ICommand _goToFolderCommand;
        private bool _inProgress;
        private bool _isEnabledFileList;
        private int _deleteCount;

        #region Constructors

        public ShredderViewModel(IUnityContainer container)
        {
            _container = container;
            NameItem = Locale.LeftMenuShredder;
            ItemDescription = Locale.LeftMenuShredderDescription;
            IconFile = "Img/Shredder/Shredder_128x128.png";

            // Created in the constructor rather than in Initialize, so the trial command is bound
            // before the screen is first selected.
            ShowTrial = new CommandModel(ShowTrialAction);
        }

        #endregion

        #region Methods

        #region Implementation of IMainMenuItemViewModel
        public void SelectedMenuItem(SelectedType selectedType)
        {
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.Smash, true);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Smash, CategoryAnalytics.Action, ActionAnalytics.Start);

            Initialize();
        }

        public void Initialize()
        {
            // Setup runs once. Later selections of the menu item only send the analytics events.
            if (!IsInitialize)
            {
                IsInitialize = true;

                LanguageManager.Current.ChangeLanguageEvent += Current_ChangeLanguageEvent;
                ExpandedHelpViewBtn = new CommandModel(ExpandedHelpViewBtn_OnClick);

                CleanFunctionalButton = new FunctionalButtonViewModel();
                CleanFunctionalButton.SetDefaultClean("btnClean1");
                CleanFunctionalButton.CleanAction = CleanAction;
                CleanFunctionalButton.ScanAction = CleanListAction;
                CleanFunctionalButton.StopAction = StopAction;

                FileDirListForDelete = new ResultInfo("FileDirListForDelete") { ShowVisualChildren = true};

                FolderFunctionalButton = new FunctionalButtonViewModel();
                FolderFunctionalButton.SetDefaultClean("btnFolderClean1");
                FolderFunctionalButton.CleanAction = ShowFolderDialogAction;
                FolderFunctionalButton.RefreshAction = ShowFolderDialogAction;

                FilesFunctionalButton = new FunctionalButtonViewModel();
                FilesFunctionalButton.SetDefaultClean("btnFilesClean1");
                FilesFunctionalButton.CleanAction = ShowFilesDialogAction;
                FilesFunctionalButton.RefreshAction = ShowFilesDialogAction;

                GoToFolderCommand = new CommandModel(GoToFolderMethod);
                HelpView = new QuickEraseHelp();

                InProgress = false;

                SetTutorialView();
            }
        }
        #endregion

        #region Implementation of IShredderViewModel

        public IMainView ViewCore { get; set; }

        public bool IsShowTrialAction
        {
            get { return _isShowTrialAction; }
            set { _isShowTrialAction = value; }
        }

        /// <summary>
        /// Имеется в виде файл или папка
        /// </summary>
        public ResultInfo FileDirListForDelete
        {
            get { return _fileDirListForDelete; }
            set
            {
                _fileDirListForDelete = value;
                RaisePropertyChanged("FileDirListForDelete");
            }
        }

        public FunctionalButtonViewModel CleanFunctionalButton
        {
            get { return _cleanFunctionalButton; }
            set
            {
                _cleanFunctionalButton = value;
                RaisePropertyChanged("CleanFunctionalButton");
            }
        }

        public FunctionalButtonViewModel FolderFunctionalButton
        {
            get { return _folderFunctionalButton; }
            set
            {
                _folderFunctionalButton = value;
                RaisePropertyChanged("FolderFunctionalButton");
            }
        }

        public FunctionalButtonViewModel FilesFunctionalButton
        {
            get { return filesFunctionalButton; }
            set
            {
                filesFunctionalButton = value;
                RaisePropertyChanged("FilesFunctionalButton");
            }
        }

        public ICommand GoToFolderCommand
        {
            get { return _goToFolderCommand; }
            set
            {
                _goToFolderCommand = value;
                RaisePropertyChanged("GoToFolderCommand");
            }
        }

        public ICommand ShowTrial { set; get; }

        /// <summary>
        /// Setting this also enables or disables the file list through IsEnabledFileList.
        /// </summary>
        private bool InProgress
        {
            get { return _inProgress; }
            set
            {
                _inProgress = value;
                IsEnabledFileList = !value;
            }
        }

        public bool IsEnabledFileList
        {
            get { return _isEnabledFileList; }
            set
            {
                _isEnabledFileList = value;
                RaisePropertyChanged("IsEnabledFileList");
            }
        }

        /// <summary>
        /// Selected for removing in bytes
        /// </summary>
        public double SelectedSize { get; set; }

        /// <summary>
        /// Size of all content
        /// </summary>
        public double Size { get; set; }

        #endregion

        #region ShredderViewModel overrided methods
        public void CleanMyPCListView_OnDeleteItemsInvoked(object sender, CleanMyPCListView.DeleteEventArgs e)
        {
        }

        public void FileList_MouseRightUpInvoked(object sender, CleanMyPCListView.ItemMouseUpEventArgs ev)
        {
            var ctxMenu = new ContextMenu();
            // Delete is a nullable flag. The menu toggles with != true, so null becomes true.
            var check = new MenuItem() { Header = (ev.Item.DataItem as ResultInfo).Delete == true ? App.CurrentApp.Locale.Uncheck : App.CurrentApp.Locale.Check };
            check.Click += (s, e) => { (ev.Item.DataItem as ResultInfo).Delete = (ev.Item.DataItem as ResultInfo).Delete != true; };
            ctxMenu.Items.Add(check);
            ctxMenu.Items.Add(new Separator());
            var remove = new MenuItem
                             {
                                 Header = App.CurrentApp.Locale.RemoveFromList
                             };
            remove.Click += (s, e) =>
            {
                ResultInfo deleted = ev.Item.DataItem as ResultInfo;

                if (deleted != null)
                {
                    RemoveItemFromList(deleted);
                }
            };
            ctxMenu.Items.Add(remove);
            ev.Item.ContextMenu = ctxMenu;
            ev.Item.ContextMenu.Visibility = Visibility.Visible;
        }

        private void RemoveItemFromList(ResultInfo ri)
        {
            if (ri != null)
            {
                // The size thread is aborted before the item leaves the list. Its dictionary entry
                // is removed only if Abort did not throw.
                KillSizeComputingThread(ri);

                FileDirListForDelete.Child.Remove(ri);
                CalculateSelectedSize();
            }
        }

        private void KillSizeComputingThread(ResultInfo ri)
        {
            Thread t;
            lock (_computeSizeThreads)
            if (_computeSizeThreads.TryGetValue(ri.Name, out t))
            {
                try
                {
                    t.Abort();
                    _computeSizeThreads.Remove(ri.Name);
                }
                catch
                {
                }
            }
        }

        public void CleanMyPCListView_OnEnterItemInvoked(CleanMyPCListViewItem obj)
        {
        }

        public void CleanMyPCListView_OnSpaceItemInvoked(CleanMyPCListViewItem obj)
        {
            if (!InProgress)
            {
                ToggleItem(obj);
                CalculateSelectedSize();
            }
        }


        private void ToggleItem(CleanMyPCListViewItem obj)
        {
            if (!InProgress)
            {
                var ri = obj.DataItem as ResultInfo;
                if (ri != null)
                {
                    // Unlike the context menu, the keyboard toggle leaves a null Delete unchanged.
                    ri.Delete = ri.Delete != null ? !ri.Delete : null;
                }
            }
        }

        public void FileList_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ContextMenu ctxMenu = new ContextMenu();
            LocalGenerateContextMenu(ctxMenu);
            (sender as FrameworkElement).ContextMenu = ctxMenu;
            (sender as FrameworkElement).ContextMenu.Visibility = Visibility.Visible;
        }
        #endregion

        private void LocalGenerateContextMenu(ContextMenu ctxMenu)
        {
            var menuAddFile = new MenuItem
                                     {
                                         Header = App.CurrentApp.Locale.QuickEraseAddFile
                                     };
            menuAddFile.Click += (s, e) => AddFileDialogManual();
            ctxMenu.Items.Add(menuAddFile);
            var menuAddFolder = new MenuItem
                                        {
                                            Header = App.CurrentApp.Locale.QuickEraseAddFolder
                                        };
            menuAddFolder.Click += (s, e) => AddDirectiryDialogManual();
            ctxMenu.Items.Add(menuAddFolder);
            if (FileDirListForDelete != null)
            {
                if (FileDirListForDelete.Child.Count > 0)
                {
                    var menuClear = new MenuItem
                    {
                        Header = App.CurrentApp.Locale.QuickEraseClearList
                    };
                    menuClear.Click += (s, e) => ClearList();
                    ctxMenu.Items.Add(new Separator());
                    ctxMenu.Items.Add(menuClear);
                    // The erase entry appears only when the root's Delete is not false.
                    if (FileDirListForDelete.Delete != false)
                    {
                        var menuDelete = new MenuItem { Header = App.CurrentApp.Locale.Erase };
                        menuDelete.Click += (s, e) => ManualStartRemove();
                        ctxMenu.Items.Add(menuDelete);
                    }
                }
            }
        }

        public void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CalculateSelectedSize();
            CheckAllChecked();
        }

        private void ExpandedHelpViewBtn_OnClick(object obj)
        {
            IsExpandedHelpView = true;
        }


        /// <summary>
        /// The current file's remover is paused while the confirmation is shown. It resumes only if
        /// the user declines. remover is null until the first file has started.
        /// </summary>
        private void StopAction(object obj)
        {
            if (remover != null)
            {
                remover.PauseObj.Pause = true;
            }

            if (
                MessageManager.ShowMessage(MessageManager.MessageTypes.QUESTION_RemoveFileConfirmation,
                    MainWindowHelper.Current.MainShellView))
            {
                StopErasing();
            }
            else
            {
                if (remover != null)
                {
                    remover.PauseObj.Pause = false;
                }
            }
        }

        private void StopErasing()
        {
            try
            {
                // Any exception from the abort is ignored, including when no thread was started,
                // so ErasingEnded still runs and the screen returns to normal.
                removeThread.Abort();
            }
            catch
            {
            }
            // No failure list is passed, so after a user stop no warning about files that were not
            // removed is shown.
            ErasingEnded();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// ScanAction makes the same choice as CleanAction, but without the trial check.
        /// </summary>
        private void CleanListAction(object obj)
        {
            if (FileDirListForDelete.Delete == false)
            {
                ClearList();
            }
            else
            {
                ManualStartRemove();
            }
        }

        /// <summary>
        /// When no item is ticked, the list is cleared. A non-activated copy erases only if
        /// UnlockWindowsHelper allows it; otherwise the activation window opens instead.
        /// </summary>
        private void CleanAction(object obj)
        {
            if (FileDirListForDelete.Delete == false)
            {
                ClearList();
            }
            else if (!ActivationApp.IsActivated)
            {
                UnlockWindowsHelper.Current.ShredderUpdateValue(0L);
                if (UnlockWindowsHelper.Current.CanCleanShredder())
                {
                    if (FileDirListForDelete.Delete == false)
                    {
                        ClearList();
                    }
                    else
                    {
                        ManualStartRemove();
                    }
                }
                else
                {
                    // Show Activation View
                    try
                    {
                        // Set while the modal activation window is open, so ShowTrialAction does
                        // not open a second one.
                        _isShowTrialAction = true;
                        var view = new View.Activation.UniversalActivationView();
                        var vm = view.DataContext as UniversalActivationViewModel;
                        if (vm != null)
                        {
                            vm.SetNewWindows(ScreensAnalytics.Shropper, Locale.TitleWindowTrialShredder,
                                UniversalActivationStep.None,
                                UniversalActivationType.ActivationShredder);
                            view.Owner = MainWindowHelper.Current.MainShellView;
                            view.ShowDialog();
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                    finally
                    {
                        _isShowTrialAction = false;
                    }

                }
            }
            else
            {
                ManualStartRemove();
            }
        }

        private void SetStop()
        {
            CleanFunctionalButton.SetDefaultStop();
            FolderFunctionalButton.Hidden();
            FilesFunctionalButton.Hidden();
        }

        private void SetNormal()
        {
            FolderFunctionalButton.SetDefaultClean("btnFolderClean1");
            FilesFunctionalButton.SetDefaultClean("btnFilesClean1");
            CleanFunctionalButton.SetDefaultClean("btnClean1");
            FolderFunctionalButton.Visible();
            FilesFunctionalButton.Visible();
        }

        private void ManualStartRemove()
        {
            Dictionary<string, long> toDelete = new Dictionary<string, long>();
            List<string> unsuccessful = new List<string>();

            SetStop();

            foreach (ResultInfo ri in FileDirListForDelete.Child)
            {
                if (ri.Delete == true)
                {
                    // Keys are item names. AddItem never adds a name already in the list, so this
                    // Add does not meet a duplicate key.
                    toDelete.Add(ri.Name, ri.Size);
                }
            }
            _deleteCount = toDelete.Count;

            if (toDelete.Count == 0)
            {
                MessageManager.ShowMessage(MessageManager.MessageTypes.INFO_NoItemsInList,
                    MainWindowHelper.Current.MainShellView, App.CurrentApp.Locale.Erase);
                SetNormal();
                return;
            }

            _cleanedSizeHelper = new CleanedSizeHelper();
            // If the helper declines the total selected size, the buttons are restored and nothing
            // is erased.
            if (!_cleanedSizeHelper.ReportWantClean((long)SelectedSize))
            {
                SetNormal();
                return;
            }

            ProgressValue = 0;
            InProgress = true;

            removeThread = new Thread(new ThreadStart(delegate
                {
                    double lastProgress = 0;

                    // Any selected path that contains the application's own folder, compared in
                    // lower case, is dropped with a warning before erasing starts. ToList() takes
                    // a copy of the keys first, so removing entries from toDelete does not break
                    // the enumeration.
                    foreach (
                    string toskip in toDelete.Keys.ToList().Where(toskip => toskip.ToLower().Contains(AppDomain.CurrentDomain.BaseDirectory.ToLower())))
                    {
                        ShowFailMessage(toskip, false);
                        toDelete.Remove(toskip);
                    }

                    FullFileRemover.Method method;
                    try
                    {
                        // The stored erase level is kept only within 1..4. Anything else becomes
                        // 1, and any exception while reading it falls back to LW_1.
                        int level = UserSettings.Current.AdvancedSecureEraseLevel;

                        if (level < (int)FullFileRemover.Method.LW_1 || level > (int)FullFileRemover.Method.LW_4)
                        {
                            level = (int)FullFileRemover.Method.LW_1;
                        }

                        method = (FullFileRemover.Method)level;
                    }
                    catch
                    {
                        method = FullFileRemover.Method.LW_1;
                    }

                    foreach (KeyValuePair<string, long> pair in toDelete)
                    {
                        // When set, the thread leaves at once, without ErasingEnded and without
                        // the ShredderUpdateValue(1L) call at the end.
                        if (_appExiting)
                        {
                            return;
                        }

                        if (_cleanedSizeHelper.ReportWantDeleteFile(pair.Value))
                        {
                            // A new remover is created for each file. The field always points at
                            // the one currently running, so StopAction pauses the right one.
                            remover = new FullFileRemover();
                            remover.ProgressTick += delegate(double progress)
                            {
                                if (Application.Current != null)
                                    Application.Current.Dispatcher.Invoke(
                                        DispatcherPriority.Normal,
                                        new Action<double>(
                                            p =>
                                            {
                                                if (!_appExiting)
                                                {
                                                    // Each entry owns an equal share of 100. With 4
                                                    // entries, lastProgress is 50 after two of them, so
                                                    // a tick of p during the third shows 50 + p/4.
                                                    // toDelete.Count is read after the skipped entries
                                                    // were removed, so the shares cover only the paths
                                                    // actually processed.
                                                    ProgressValue = lastProgress + (p/toDelete.Count);
                                                }
                                            }),
                                        progress);
                            };

                            remover.FilePath = pair.Key;

                            try
                            {
                                if (!remover.StartShredder(method))
                                {
                                    unsuccessful.Add(pair.Key);
                                }
                                else
                                {
                                    _cleanedSizeHelper.ReportCleanned(pair.Value);
                                }

                                if (Application.Current != null)
                                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                                          (ThreadStart) delegate
                                                                              {
                                                                                  CheckItems();
                                                                                  CalculateSelectedSize();
                                                                              });
                            }
                            catch (ThreadAbortException)
                            {
                                // StopErasing aborts this thread. Returning here skips the rest of
                                // the run, including the ErasingEnded call below, because
                                // StopErasing calls ErasingEnded itself.
                                return;
                            }
                        }

                        // This advances even when ReportWantDeleteFile declined the entry, so a
                        // skipped file still uses up its share and the bar keeps moving.
                        lastProgress += 100.0 / toDelete.Count;
                    }

                    // The count sent to analytics is the number of selected entries minus those
                    // whose shredding reported failure.
                    _deleteCount = _deleteCount - unsuccessful.Count;

                    if (Application.Current != null)
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                              (ThreadStart) delegate { ErasingEnded(unsuccessful); });

                    // Dispatcher.Invoke is synchronous, so when the application is still running,
                    // ErasingEnded has already finished on the UI thread by the time this runs.
                    UnlockWindowsHelper.Current.ShredderUpdateValue(1L);
                }))
            {
                // As a background thread, it does not keep the process alive on exit. The UI
                // cultures are copied so text produced on this thread matches the interface
                // language.
                IsBackground = true,
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture
            };

            removeThread.Start();

            // Runs right after the thread starts. The next add dialog then opens in the Personal
            // folder again.
            IsSelectionDialogInitialized = false;
        }

        private void ErasingEnded(List<string> unsuccessful = null)
        {
            if (FileDirListForDelete.Child.Count == 0)
                InfoTextItem = "";

            var cleaned = _cleanedSizeHelper.ReportFinished(false);

            ProgressValue = 100;

            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Smash, CategoryAnalytics.Action, ActionAnalytics.Statistics, "Smash_count",
                                                    _deleteCount);
            // Bytes to whole megabytes. Convert.ToInt64 rounds to the nearest value, so 3,670,016
            // bytes (3.5 MB) is reported as 4.
            long cleanedValue = Convert.ToInt64(_cleanedSizeHelper.cleanedSize / 1048576d);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Smash, CategoryAnalytics.Action, ActionAnalytics.Statistics,
                                                    "Smash_size_mb", cleanedValue);
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Smash, CategoryAnalytics.Action, ActionAnalytics.Statistics,
                                                    "Smash_level", UserSettings.Current.AdvancedSecureEraseLevel);

            // Если не пусто, показываем не удалившиеся файлы
            if (unsuccessful != null && unsuccessful.Count > 0)
            {
                MessageManager.ShowMessage(MessageManager.MessageTypes.WARNING_RemoveFileProblem,
                    MainWindowHelper.Current.MainShellView, unsuccessful.ToArray());
            }
            // The whole list is emptied after every run, including unticked and failed entries.
            // InProgress is reset afterwards, which re-enables the list.
            ClearList();
            InProgress = false;
        }

        /// <summary>
        /// Removes entries that no longer exist as a file or folder. i-- undoes the following i++,
        /// because RemoveAt shifts the next item into slot i.
        /// </summary>
        public void CheckItems()
        {
            int i = 0;

            while (i < FileDirListForDelete.Child.Count)
            {
                ResultInfo item = FileDirListForDelete.Child[i];

                if (item != null)
                {
                    if (!File.Exists(item.Name) && !Directory.Exists(item.Name))
                    {
                        FileDirListForDelete.Child.RemoveAt(i);
                        i--;
                    }
                }

                i++;
            }
        }

        /// <summary>
        /// Running size computations are aborted first, so none of them keeps updating an item that
        /// is about to disappear.
        /// </summary>
        public void ClearList()
        {
            lock (_computeSizeThreads)
            {
                foreach (KeyValuePair<string, Thread> pair in _computeSizeThreads)
                {
                    try
                    {
                        pair.Value.Abort();
                    }
                    catch
                    {
                    }
                }

                _computeSizeThreads.Clear();
            }

            IsIndeterminate = false;
            FileDirListForDelete.ClearChildren(false);
            InfoTextItem = string.Empty;

            SetTutorialViewFromMainView();
        }

        private void BeginProgress()
        {
        }

        private void EndProgress()
        {
        }

        /// <summary>
        /// The add dialogs run on a pool thread. Only ShowDialog is marshalled to the UI thread, so
        /// the checks and size computing that follow do not block the interface.
        /// </summary>
        private void AddFileDialogManual()
        {
            var process = ThreadPool.QueueUserWorkItem(delegate { AddFile(); });
        }

        private void AddFile()
        {
            var currentOpenFileDialog = new OpenFileDialog
            {
                Multiselect = true,
                Filter = "Any files (*.*)|*.*",
                RestoreDirectory = true
            };

            // Only the first dialog of a session is pointed at the Personal folder. After a
            // successful pick, later dialogs keep RestoreDirectory behaviour.
            if (!IsSelectionDialogInitialized)
            {
                currentOpenFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            bool? result = null;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                      (ThreadStart)(() => result = (currentOpenFileDialog.ShowDialog() == DialogResult.OK))
                );

            // The process working directory is reset to the executable's folder after the dialog
            // closes.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

            if (result == true)
            {
                if (ManualAddFiles(currentOpenFileDialog.FileNames, true))
                {
                    SetMainView();
                }
                IsSelectionDialogInitialized = true;
            }
        }

        /// <summary>
        /// One protected path rejects the whole batch and nothing is added. Protected files are
        /// matched by whole path, ignoring case. Protected folders are matched anywhere in the path,
        /// ignoring case and taken as given. The folder check in IsFolderEnableToRemove trims a
        /// trailing backslash first.
        /// </summary>
        public bool ManualAddFiles(string[] files, bool needReopenDilog)
        {
            var forbiddenFiles = new List<string>();
            foreach (string file in files)
            {
                if (DeleteListInfo.ForbiddenFiles.Contains(file, StringComparer.OrdinalIgnoreCase))
                {
                    forbiddenFiles.Add(file);
                }
                else
                {
                    foreach (string toDeleteIn in DeleteListInfo.ForbiddenDirectoriesToDeleteIn)
                    {
                        if (file.IndexOf(toDeleteIn, StringComparison.CurrentCultureIgnoreCase) != -1)
                        {
                            forbiddenFiles.Add(file);
                        }
                    }
                }
            }
            if (forbiddenFiles.Count > 0)
            {
                // With needReopenDilog set, the file dialog is opened again after the warning.
                ShowFailMessage(string.Join("\r\n", forbiddenFiles.ToArray()), needReopenDilog, true);
                return false;
            }
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Smash, CategoryAnalytics.Action, ActionAnalytics.AddItem, "Smash_add_file");
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(BeginProgress));

            foreach (string fileName in files)
            {
                if (Application.Current != null)
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                                                   {
                                                       // The second argument is 1 here, where ManualAddDirs
                                                       // passes the folder's top-level file count.
                                                       var ri = new ResultInfo(fileName, 1, new FileInfo(fileName).Length);
                                                       ri.Icon = IconHelper.GetIcon(fileName, true, IconSize.Small, FolderType.Closed);
                                                       // Items added while an erase is running start
                                                       // unticked. The list being erased was already fixed
                                                       // when the run began.
                                                       ri.Delete = !InProgress;
                                                       AddItem(ri);
                                                   }));
            }

            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(EndProgress));
            return true;
        }

        /// <summary>
        /// Rejects a folder in three ways. It is rejected if an existing protected folder starts
        /// with it, meaning it is that folder or lies above it by string prefix. It is rejected if
        /// its path contains a folder whose contents are protected; the trailing backslash is
        /// trimmed so the folder itself also matches. It is rejected if an existing protected file
        /// starts with it. Protected folders and files that do not exist on disk are ignored.
        /// </summary>
        private bool IsFolderEnableToRemove(string dir, bool needReopenDilog)
        {
            foreach (string forbiddenDir in DeleteListInfo.ForbiddenDirectories)
            {
                if (Directory.Exists(forbiddenDir))
                {
                    if (forbiddenDir.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
                    {
                        ShowFailMessage(forbiddenDir, needReopenDilog, false);
                        return false;
                    }
                }
            }
            foreach (string forbiddenDir in DeleteListInfo.ForbiddenDirectoriesToDeleteIn)
            {
                if (dir.IndexOf(forbiddenDir.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase) != -1)
                {
                    ShowFailMessage(forbiddenDir, needReopenDilog, false);
                    return false;
                }
            }
            foreach (string forbiddenFile in DeleteListInfo.ForbiddenFiles)
            {
                if (File.Exists(forbiddenFile))
                {
                    if (forbiddenFile.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
                    {
                        ShowFailMessage(forbiddenFile, needReopenDilog, false);
                        return false;
                    }
                }
            }

            // On success this method also sends the analytics event and starts progress, so call
            // it only when the folder is really being added.
            AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Shropper, CategoryAnalytics.Action, ActionAnalytics.AddItem, "Smash_add_folder");
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(BeginProgress));

            return true;
        }

        /// <summary>
        /// Runs on a thread-pool thread. The item is shown at once with size 0 and IsBeingProcessed
        /// set. The size is then computed on this thread, which is registered under the folder path
        /// so that removing or clearing the item can abort it.
        /// </summary>
        public bool ManualAddDirs(string dir, DirectoryInfo info, FileInfo[] files)
        {
            Icon icon = IconHelper.GetIcon(dir, false, IconSize.Small, FolderType.Open);

            ResultInfo ri = null;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(delegate
            {
                ri = new ResultInfo(dir, files.Length, 0)
                {
                    Icon = icon,
                    IsBeingProcessed = true,
                    Delete = !InProgress
                };
                
                AddItem(ri);
            }));

            // The key is the folder path, the same string as the item's Name, which is what
            // KillSizeComputingThread looks up. A folder already being computed is not computed a
            // second time.
            bool added;
            lock (_computeSizeThreads)
            {
                added = !_computeSizeThreads.ContainsKey(dir);
                if (added)
                    _computeSizeThreads.Add(dir, Thread.CurrentThread);
            }
            if (added)
            {
                // The item is passed in; the returned size is not used here.
                long size = DeleteList.ComputeDirectorySize(info, ri);
                lock (_computeSizeThreads)
                    _computeSizeThreads.Remove(dir);
            }

            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate
            {
                CalculateSelectedSize();
                
                EndProgress();

                ri.IsBeingProcessed = false;
            });

            return true;
        }

        private void AddDirectiryDialogManual()
        {
            var process = ThreadPool.QueueUserWorkItem(delegate { AddDirectory(); });
        }

        private void AddDirectory()
        {
            object currentFolderBrowserDialog;

            // On Windows 7 and later the Dialogs version is used, otherwise the Windows Forms one.
            // Both are held as object and shown through CommonDialog.
            if (SystemProfiler.OsVersion >= OsVersion.Windows7)
            {
                currentFolderBrowserDialog = new FolderBrowserDialog();
            }
            else
            {
                currentFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            }

            if (!IsSelectionDialogInitialized)
            {
                string personalFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";

                if (currentFolderBrowserDialog is FolderBrowserDialog)
                {
                    ((FolderBrowserDialog) currentFolderBrowserDialog).SelectedPath = personalFolderPath;
                }
                else if (currentFolderBrowserDialog is System.Windows.Forms.FolderBrowserDialog)
                {
                    ((System.Windows.Forms.FolderBrowserDialog) currentFolderBrowserDialog).SelectedPath = personalFolderPath;
                }
            }

            DialogResult result = DialogResult.None;
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                      (ThreadStart)(() => result = ((CommonDialog)currentFolderBrowserDialog).ShowDialog()));

            Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

            if (result != DialogResult.OK)
                return;

            // The chosen path is read by reflection from SelectedPath, which both dialogs have.
            var dir = (currentFolderBrowserDialog.GetType().GetProperty("SelectedPath")?.GetValue(currentFolderBrowserDialog, null) as string);

            DirectoryInfo info = null;
            FileInfo[] files = null;

            if (IsFolderEnableToRemove(dir, true))
            {
                try
                {
                    info = new DirectoryInfo(dir);
                    files = info.GetFiles();
                }
                catch
                {
                    // If the folder cannot be read, an access warning is shown and the folder
                    // dialog is offered again.
                    ShowAccessFailMessage(dir, true, false);

                    if (Application.Current != null)
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(EndProgress));

                    return;
                }

                SetMainView();
                bool? r = ManualAddDirs(dir, info, files);
            }

            IsSelectionDialogInitialized = true;
        }

        /// <summary>
        /// Duplicates are detected by exact, case-sensitive Name. A duplicate is not added, but
        /// sizes are still recalculated.
        /// </summary>
        private void AddItem(ResultInfo ri)
        {
            bool match = false;

            foreach (ResultInfo item in FileDirListForDelete.Child)
            {
                if (item.Name == ri.Name)
                {
                    match = true;
                }
            }

            if (!match)
            {
                // PathToFolder is the text before the last backslash. For C:\Data\a.txt it is
                // C:\Data; for a folder it is its parent.
                int last = ri.Name.LastIndexOf('\\');
                if (last != -1)
                {
                    ri.PathToFolder = ri.Name.Substring(0, last);
                }
                // AddItem is already called on the UI thread, where Invoke runs the delegate
                // directly.
                if (Application.Current != null)
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(() => FileDirListForDelete.Add(ri)));
            }

            CalculateSelectedSize();
            CheckAllChecked();

            ProgressValue = 0;
        }

        /// <summary>
        /// Items whose Delete is null count toward Size only. When the root's Delete is false, the
        /// main button takes its scan look, and pressing it clears the list instead of erasing.
        /// </summary>
        public void CalculateSelectedSize()
        {
            SelectedSize = 0;
            Size = 0;

            foreach (ResultInfo i in FileDirListForDelete.Child)
            {
                if (i != null)
                {
                    if (i.Delete == true)
                    {
                        SelectedSize += i.Size;
                    }
                    Size += i.Size;
                }
            }

            if (FileDirListForDelete.Delete == false)
            {
                CleanFunctionalButton.SetDefaultScan("btnScan3");
            }
            else if (!InProgress)
            {
                CleanFunctionalButton.SetDefaultClean("btnClean1");
            }

            // An empty list, or one whose items total zero bytes, shows no summary text.
            if (Size == 0)
            {
                InfoTextItem = string.Empty;
            }
            else
            {
                InfoTextItem = (string)_leftMenuConverter.Convert(new object[] { SelectedSize, Size }, typeof(String), null,
                                                     CultureInfo.CurrentCulture);
            }
        }

        private void CheckAllChecked()
        {
            bool allChecked = true;
            bool allUnchecked = true;

            foreach (ResultInfo check in FileDirListForDelete.Child)
            {
                if (check.Delete == true)
                {
                    allUnchecked = false;
                }
                if (check.Delete == false)
                {
                    allChecked = false;
                }
            }
        }

        /// <summary>
        /// BeginInvoke lets a caller such as the erase thread continue without waiting for the
        /// modal warning. Exceptions from the message or the reopened dialog are ignored.
        /// </summary>
        public void ShowFailMessage(string dir, bool showDilog, bool showAddFilesDialog = true)
        {
            if (Application.Current != null)
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                {
                    try
                    {
                        var qq = MessageManager.ShowMessage(MessageManager.MessageTypes.WARNING_CantRemoveFile,
                        MainWindowHelper.Current.MainShellView, dir);

                        if (showDilog)
                        {
                            if (showAddFilesDialog)
                            {
                                AddFileDialogManual();
                            }
                            else
                            {
                                AddDirectiryDialogManual();
                            }
                        }
                    }
                    catch
                    {
                    }
                }));
        }

        public void ShowAccessFailMessage(string dir, bool showDilog, bool showAddFilesDialog = true)
        {
            if (Application.Current != null)
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                {
                    try
                    {
                        var qq = MessageManager.ShowMessage(MessageManager.MessageTypes.WARNING_AccessError,
                        MainWindowHelper.Current.MainShellView, dir);

                        if (showDilog)
                        {
                            if (showAddFilesDialog)
                            {
                                AddFileDialogManual();
                            }
                            else
                            {
                                AddDirectiryDialogManual();
                            }
                        }
                    }
                    catch
                    {
                    }
                }));
        }

        protected void StartScan()
        {
        }

        private void SetTutorialView()
        {
            SetNormal();

            RunTutorialViewAnimation = true;
            ModuleViewNavigate = ModuleView.TutorialView;
        }

        private void SetTutorialViewFromMainView()
        {
            SetNormal();

            RunTutorialViewFromMainViewAnimation = true;
            ModuleViewNavigate = ModuleView.TutorialView;
        }

        /// <summary>
        /// The view switch and the refresh look of the add buttons happen only on the first change
        /// to the main view.
        /// </summary>
        private void SetMainView()
        {
            if (ModuleViewNavigate != ModuleView.MainView)
            {
                RunMainViewAnimation = true;
                ModuleViewNavigate = ModuleView.MainView;

                FolderFunctionalButton.SetDefaultRefresh("btnFolderClean1");
                FilesFunctionalButton.SetDefaultRefresh("btnFilesClean1");
            }
        }

        private void SetCompletedView()
        {
            RunCompletedViewAnimation = true;
            ModuleViewNavigate = ModuleView.CompletedView;
        }

        /// <summary>
        /// Opens the item's parent folder in Explorer. If PathToFolder names a file, Explorer opens
        /// with that file selected.
        /// </summary>
        private void GoToFolderMethod(object obj)
        {
            ResultInfo ri = obj as ResultInfo;

            if (ri != null)
            {
                if (Directory.Exists(ri.PathToFolder))
                {
                    Process.Start("explorer", ri.PathToFolder);
                }
                else if (File.Exists(ri.PathToFolder))
                {
                    Process.Start("explorer", $"/select, \"{ri.PathToFolder}\"");
                }
            }
        }

        private void ShowFolderDialogAction(object o)
        {
            AddDirectiryDialogManual();
        }

        private void ShowFilesDialogAction(object o)
        {
            AddFileDialogManual();
        }

        private void Current_ChangeLanguageEvent(object sender, EventArgs e)
        {
            CalculateSelectedSize();
        }

        /// <summary>
        /// The flag is checked inside the dispatched callback, on the UI thread, so at most one
        /// activation window is shown. It is volatile because CleanAction and this callback both
        /// use it.
        /// </summary>
        private void ShowTrialAction(object obj)
        {
            string eventLabel = obj as string;
            // A non-string parameter falls back to the shredder trial title as the event label.
            if (eventLabel == null)
            {
                eventLabel = Locale.TitleWindowTrialShredder;
            }
            if (!ActivationApp.IsActivated)
            {
                if (Application.Current != null)
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, (ThreadStart)(() =>
                    {
                        if (_isShowTrialAction)
                        {
                            return;
                        }
                        try
                        {
                            _isShowTrialAction = true;
                            View.Activation.UniversalActivationView view = new View.Activation.UniversalActivationView();
                            UniversalActivationViewModel vm = view.DataContext as UniversalActivationViewModel;
                            if (vm != null)
                            {
                                vm.SetNewWindows(ScreensAnalytics.Shropper, eventLabel,
                                    UniversalActivationStep.None,
                                    UniversalActivationType.ActivationShredder);
                                view.Owner = MainWindowHelper.Current.MainShellView;
                                view.ShowDialog();
                            }
                        }
                        catch (Exception)
                        {

                        }
                        finally
                        {
                            _isShowTrialAction = false;
                        }
                    }));
            }
        }
        #endregion
    }
}
