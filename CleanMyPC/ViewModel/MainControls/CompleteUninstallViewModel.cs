/*
 * Drives the uninstaller screen of the main menu: it resolves a programs list from the Unity
 * container, listens to its scan progress, scan completion and uninstall events, and mirrors them
 * into progress state, the taskbar, the left-panel count text and two functional buttons.
 * Initialize builds the buttons once and then either shows the tutorial or starts a scan; the
 * first button switches between stop and refresh modes as scans start and stop. Uninstalling opens
 * a modal multi-uninstall window, which sends application changes back into the list through a
 * weak listener and calls the trial-limit callbacks defined here. A request that arrives with a
 * file path through the ShowTrial command is stored as a pending delegate, which runs once the
 * next full scan completes in the idle state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shell;
using System.Windows.Threading;
using CleanMyPC.Common;
using CleanMyPC.Common.Interfaces;
using CleanMyPC.Controls.ModernListView;
using CleanMyPC.Converters;
using CleanMyPC.HelpControls;
using CleanMyPC.View.Activation;
using CleanMyPC.View.Uninstall;
using CleanMyPC.Windows;
using DevMateKit.DMFeedback.API;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;
using Alvario.Common;
using Alvario.Common.DispatherUtilities;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.RegistryUtilities;
using Alvario.Common.WeakEventHelper;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using MessageTypes = Alvario.Infrastructure.MessageManager.MessageTypes;
using Alvario.Infrastructure.Uninstall.Enums;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.AvailablePrograms;
using Alvario.Modules.Uninstall.Explorer;
using Alvario.Modules.Uninstall.InstalledApplication;
using Alvario.Modules.Uninstall.InstalledProgram;
using Alvario.Modules.Uninstall.MultipleUninstaller;

namespace CleanMyPC.ViewModel.MainControls
{
	/// <summary>
	/// Acts as a main menu item: the constructor sets the name, description and icon keys and
	/// subscribes to the list events, while the buttons and the first scan wait for Initialize,
	/// which SelectedMenuItem calls.
	/// </summary>
	internal sealed class CompleteUninstallViewModel : MainMenuItem, ICompleteUninstallViewModel, IMainViewModel
	{
		/// <summary>
		/// Default event label for the multi-uninstall window; ShowTrialAction falls back to the
		/// same text when the command supplies no string label.
		/// </summary>
		public const string ApplicationDirectUninstallerCallSource = "Uninstaller Module";

		/// <summary>
		/// When the command's first argument equals this text, ignoring case, ShowTrialAction only
		/// refreshes the list and opens nothing.
		/// </summary>
		public const string ContextMenuUninstallerCallSource = "Uninstall Context Menu";

		/// <summary>
		/// True only while the multi-uninstall dialog is open; Refresh starts no scan while it is
		/// set.
		/// </summary>
		private bool cleaning;

		private readonly IUnityContainer container;

		private readonly LeftMenuAppCountToStringConverter leftMenuAppCountToStringConverter;

		private readonly IMessageManager messageManager;

		private Func<object, string, bool> filterCriterion;

		private FunctionalButtonViewModel firstButton;

		private long installedAppsCount;

		private double installedAppsSize;

		/// <summary>
		/// Blocks a second background count in PrepareForSuggestUninstallerModule while one is
		/// still running; the continuation clears it.
		/// </summary>
		private bool isPrepareForSuggestUninstallerModuleRun;

		/// <summary>
		/// True for as long as the multi-uninstall dialog is shown; both
		/// ShowMultipleUninstallWindows and ShowTrialAction return early while it is set.
		/// </summary>
		private volatile bool isShowMultipleUninstallView;

		/// <summary>
		/// True while the activation window opened by ShowTrialWindow is showing, so a second
		/// request opens no other window; ShowTrialAction also returns early while it is set.
		/// </summary>
		private volatile bool isShowTrialAction;

		private bool isWithTutorial;

		private string searchText;

		private FunctionalButtonViewModel secondButton;

		private ObservableCollection<object> selectedItems;

		private int selectedItemsLimit;

		private Action selectedItemsLimitAction;

		private long totalFound;

		public IAvailableProgramsViewModel AvailablePrograms
		{
			get;
		}

		public Func<object, string, bool> FilterCriterion
		{
			get
			{
				return filterCriterion;
			}
			set
			{
				filterCriterion = value;
				RaisePropertyChanged("FilterCriterion");
			}
		}

		public FunctionalButtonViewModel FirstButton
		{
			get
			{
				return firstButton;
			}
			set
			{
				firstButton = value;
				RaisePropertyChanged("FirstButton");
			}
		}

		public long InstalledAppsCount
		{
			get
			{
				return installedAppsCount;
			}
			set
			{
				installedAppsCount = value;
				RaisePropertyChanged("InstalledAppsCount");
			}
		}

		public double InstalledAppsSize
		{
			get
			{
				return installedAppsSize;
			}
			set
			{
				installedAppsSize = value;
				RaisePropertyChanged("InstalledAppsSize");
			}
		}

		public bool IsShowTrialAction
		{
			get
			{
				return isShowTrialAction;
			}
			set
			{
				isShowTrialAction = value;
			}
		}

		public bool IsWithTutorial
		{
			get
			{
				return isWithTutorial;
			}
			// Also switches the base info label and stores the value in the registry under the
			// tutorial key, which the constructor and Initialize read back.
			set
			{
				isWithTutorial = value;
				IsShowInfoLabel = value;
				RaisePropertyChanged("IsWithTutorial");
				bool flag = RegistryHelper.SetDataValue("UninstallPromotion", value);
			}
		}

		public string SearchText
		{
			get
			{
				return searchText;
			}
			set
			{
				searchText = value;
				RaisePropertyChanged("SearchText");
			}
		}

		public FunctionalButtonViewModel SecondButton
		{
			get
			{
				return secondButton;
			}
			set
			{
				secondButton = value;
				RaisePropertyChanged("SecondButton");
			}
		}

		/// <summary>
		/// Returns 0 when there is no selection collection.
		/// </summary>
		public int SelectedForMultipleUninstallCount
		{
			get
			{
				if (SelectedItems != null)
				{
					return SelectedItems.Count;
				}
				return 0;
			}
		}

		public ObservableCollection<object> SelectedItems
		{
			get
			{
				return selectedItems;
			}
			set
			{
				// Raises the count notification as well because the count is derived from this
				// collection; this class raises none when items are added to or removed from the
				// existing collection.
				selectedItems = value;
				RaisePropertyChanged("SelectedItems");
				RaisePropertyChanged("SelectedForMultipleUninstallCount");
			}
		}

		public int SelectedItemsLimit
		{
			get
			{
				return selectedItemsLimit;
			}
			set
			{
				selectedItemsLimit = value;
				RaisePropertyChanged("SelectedItemsLimit");
			}
		}

		public Action SelectedItemsLimitAction
		{
			get
			{
				return selectedItemsLimitAction;
			}
			set
			{
				selectedItemsLimitAction = value;
				RaisePropertyChanged("SelectedItemsLimitAction");
			}
		}

		public ICommand ShowTrial
		{
			get;
			set;
		}

		/// <summary>
		/// Pending action set by ShowTrialAction; ShowUnistallerFromContext runs it once and then
		/// clears it, even if it throws.
		/// </summary>
		public Func<object> ShowUnistallerFromContextMenu
		{
			get;
			internal set;
		}

		/// <summary>
		/// Checked when a full scan completes and before the multi-uninstall window opens; only
		/// Idle lets either of them continue.
		/// </summary>
		public UninstallManagerState State
		{
			get;
			set;
		}

		public long TotalFound
		{
			get
			{
				return totalFound;
			}
			set
			{
				totalFound = value;
				RaisePropertyChanged("TotalFound");
			}
		}

		public long TotalSize
		{
			get;
			set;
		}

		public ObservableCollection<InstalledProgramViewModel> View
		{
			get;
			set;
		}

		public IMainView ViewCore
		{
			get;
			set;
		}

		/// <summary>
		/// Subscribing here rather than in Initialize lets the left-panel count follow scans before
		/// the item is first selected. Assigning the tutorial flag writes the value just read back
		/// to the registry.
		/// </summary>
		public CompleteUninstallViewModel(IUnityContainer container)
		{
			this.container = container;
			base.NameItem = "MenuUninstallMenuItemText";
			base.ItemDescription = "MenuUninstallMenuItemDescriptionText";
			base.IconFile = "141/ic_left2.png";
			ShowTrial = new CommandModel(ShowTrialAction);
			leftMenuAppCountToStringConverter = new LeftMenuAppCountToStringConverter();
			messageManager = container.Resolve<IMessageManager>();
			selectedItems = new ObservableCollection<object>();
			AvailablePrograms = container.Resolve<IAvailableProgramsViewModel>();
			AvailablePrograms.ScanProgress += InstalledProgramsScanProgress;
			AvailablePrograms.ScanCompleted += InstalledProgramsScanCompleted;
			AvailablePrograms.UninstallCompleted += InstalledProgramsUninstallCompleted;
			base.ZIndex = 10;
			IsWithTutorial = RegistryHelper.CheckTutorialBoolValue("UninstallPromotion");
		}

		/// <summary>
		/// The hide animation is started even when the container returns no my-computer view model.
		/// </summary>
		public void HideSuggest()
		{
			base.RunHideSuggestAnimation = true;
			IMyComputerViewModel myComputerViewModel = container.Resolve<IMyComputerViewModel>();
			if (myComputerViewModel == null)
			{
				return;
			}
			myComputerViewModel.SuggestChangeView();
		}

		/// <summary>
		/// Runs once per instance; the IsInitialize flag turns later calls from SelectedMenuItem
		/// into no-ops.
		/// </summary>
		public void Initialize()
		{
			if (base.IsInitialize)
			{
				return;
			}
			base.IsInitialize = true;
			// Both buttons must exist before RunFromMainView, because StartScan calls methods on
			// each of them.
			FirstButton = new FunctionalButtonViewModel();
			FirstButton.SetDefaultStop();
			FirstButton.StopAction = StopAction;
			FirstButton.RefreshAction = RefreshAction;
			SecondButton = new FunctionalButtonViewModel();
			SecondButton.SetDefaultClean();
			SecondButton.ButtonContent = "UninstallSelected";
			SecondButton.CleanAction = UninstallSelectedActions;
			base.MainFunctionalButton = new FunctionalButtonViewModel
			{
				CleanAction = StartUsingAction
			};
			base.HelpView = new UninstallHelp();
			// The registry flag chooses between the tutorial, whose main button later calls
			// StartUsingAction, and an immediate scan.
			IsWithTutorial = RegistryHelper.CheckTutorialBoolValue("UninstallPromotion");
			if (IsWithTutorial)
			{
				RunFromTutorialView();
			}
			else
			{
				RunFromMainView();
			}
			// Selection limit of ten items, paired with SelectedItemsLimitActionShowMessage as the
			// action for that limit.
			SelectedItemsLimit = 10;
			SelectedItemsLimitAction = SelectedItemsLimitActionShowMessage;
			FilterCriterion = FilterCriterionFunc;
			// Rebuilds the left-panel text in the new language from the running count.
			LanguageManager.Current.ChangeLanguageEvent += CurrentChangeLanguageEvent;
		}

		/// <summary>
		/// Counts installed programs in the background for the suggestion badge, which ShowSuggest
		/// later compares with 20. Exceptions thrown while starting the task are swallowed.
		/// </summary>
		public void PrepareForSuggestUninstallerModule()
		{
			try
			{
				if (!isPrepareForSuggestUninstallerModuleRun)
				{
					isPrepareForSuggestUninstallerModuleRun = true;
					new LightProgramsExplorer().GetAllInstalledPrograms(container).ContinueWith(delegate(Task<ExplorerScanResult> installedPrograms)
					{
						isPrepareForSuggestUninstallerModuleRun = false;
						InstalledAppsCount = installedPrograms.Result.InstalledProgramModels.Count;
						InstalledAppsSize = installedPrograms.Result.Size;
					});
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sends the screen view and a left-menu click event, labelled as promo while the suggest
		/// animation is active, then hides the suggestion and initializes on first use.
		/// </summary>
		public void SelectedMenuItem(SelectedType selectedType)
		{
			AnalyticsTracker.Current.SendScreen(ScreensAnalytics.UninstallView);
			if (RunShowSuggestAnimation)
			{
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.UninstallView, CategoryAnalytics.LeftMenu, ActionAnalytics.Click, "UninstallPromo");
			}
			else
			{
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.UninstallView, CategoryAnalytics.LeftMenu, ActionAnalytics.Click, "");
			}
			HideSuggest();
			Initialize();
		}

		/// <summary>
		/// Example: with 25 programs and a last suggestion 31 whole days ago, the animation runs
		/// and the date is reset to now; at 29 days, or with 19 programs, nothing happens.
		/// </summary>
		public void ShowSuggest()
		{
			DateTime lastUninstallerSuggestionDate = UserSettings.Current.LastUninstallerSuggestionDate;
			DateTime dateTime = DateTime.Now;
			if (InstalledAppsCount >= 20)
			{
				if ((dateTime - lastUninstallerSuggestionDate).Days >= 30)
				{
					base.RunShowSuggestAnimation = true;
					UserSettings.Current.LastUninstallerSuggestionDate = dateTime;
				}
			}
		}

		/// <summary>
		/// With nothing selected, a collapsed empty menu replaces the item's menu so no popup
		/// appears. Otherwise a single entry, whose text depends on the program state, calls
		/// UninstallSelectedActions, the same path the second button uses.
		/// </summary>
		public void View_OnMouseRightUpInvoked(object sender, ItemMouseUpEventArgs e)
		{
			if (SelectedForMultipleUninstallCount <= 0)
			{
				ContextMenu visibility = new ContextMenu
				{
					Visibility = Visibility.Collapsed
				};
				e.Item.ContextMenu = visibility;
				return;
			}
			InstalledProgramViewModel dataItem = e.Item.DataItem as InstalledProgramViewModel;
			if (dataItem == null)
			{
				return;
			}
			ContextMenu contextMenu = new ContextMenu();
			MenuItem headerString = new MenuItem();
			headerString.Header = new InstalledProgramStateToUninstallOrCleanLeftoversTextConverter().Convert(dataItem.State, null, null, null);
			headerString.Click += (object clickSender, RoutedEventArgs clickEventArgs) => UninstallSelectedActions(clickSender);
			contextMenu.Items.Add(headerString);
			e.Item.ContextMenu = contextMenu;
			e.Item.ContextMenu.Visibility = Visibility.Visible;
		}

		private void CurrentChangeLanguageEvent(object sender, EventArgs e)
		{
			SetInfoInLeftPanel(AvailablePrograms.TotalFoundTemp);
		}

		/// <summary>
		/// Case-insensitive substring match on the trimmed input. Example: a name containing
		/// "Studio" with the input " stud " gives "stud", so it matches; items with no name never
		/// match.
		/// </summary>
		private bool FilterCriterionFunc(object obj, string prefix)
		{
			if (obj is InstalledProgramViewModel installedProgramViewModel && !string.IsNullOrEmpty(installedProgramViewModel.Name))
			{
				return installedProgramViewModel.Name.ToLower().Contains(prefix.Trim().ToLower());
			}
			return false;
		}

		/// <summary>
		/// Two kinds of completion arrive here. A partial one records the count and sends analytics
		/// without using the dispatcher. A full one resets progress on the UI thread, and when the
		/// state is Idle it also sets progress to 100, switches to refresh mode, runs any pending
		/// path request and enables uninstalling again.
		/// </summary>
		private void InstalledProgramsScanCompleted(object sender, ScanCompletedEventArgs e)
		{
			if (!e.ShowAllItems)
			{
				TotalFound = e.Count;
				AnalyticsTracker.Current.SendEvent(ScreensAnalytics.UninstallView, CategoryAnalytics.LeftMenu, ActionAnalytics.UninstallerScanCompleted, "InstalledProgramsScanCompleted", TotalFound);
			}
			else
			{
				DispatcherHelper.BeginInvoke(DispatcherPriority.Send, delegate
				{
					IsInProgress = false;
					IsIndeterminate = false;
					ProgressState = TaskbarItemProgressState.None;
					if (State == UninstallManagerState.Uninstalling)
					{
						IsIndeterminate = false;
					}
					if (State == UninstallManagerState.Idle)
					{
						ProgressValue = 100.0;
						FirstButton?.SetDefaultRefresh();
						// The pending request runs only after the full list exists, so the program
						// it looks for can be found in it.
						ShowUnistallerFromContext();
						SecondButton?.SetEnabled(isEnabled: true);
					}
				}, closingCheck: true);
			}
		}

		/// <summary>
		/// The left-panel count updates on every progress event, but the bar moves from
		/// indeterminate to real percentages only after the background scan has completed.
		/// </summary>
		private void InstalledProgramsScanProgress(object sender, ProgressEventArgs e)
		{
			DispatcherHelper.BeginInvoke(DispatcherPriority.Send, delegate
			{
				SetInfoInLeftPanel(AvailablePrograms.TotalFoundTemp);
				if (AvailablePrograms.IsBackgraundScanCompleted)
				{
					IsIndeterminate = false;
					ProgressState = TaskbarItemProgressState.Normal;
					ProgressValue = e.ProgressArea;
				}
			}, closingCheck: true);
		}

		private void InstalledProgramsUninstallCompleted(object sender, ScanCompletedEventArgs e)
		{
			SetInfoInLeftPanel(AvailablePrograms.TotalFoundTemp);
		}

		/// <summary>
		/// Never blocks when the app is activated, or when exactly one program is selected and its
		/// name contains a fixed lowercase text. Always blocks when every selected item is a store
		/// app, which All also reports for an empty selection. Otherwise it first passes 0 to the
		/// counter (UpdateTrialData passes 1) and blocks when CanCleanCompleteUninstall is false,
		/// except for close-window actions.
		/// </summary>
		private bool NeedToShowTrialWindow(MultipleUninstallerViewModel multipleUninstallerViewModel, bool isCloseWindowAction)
		{
			List<IInstalledProgramViewModel> selectedForMultipleUninstall = multipleUninstallerViewModel.SelectedForMultipleUninstall;
			if ((selectedForMultipleUninstall.Count == 1 && selectedForMultipleUninstall.First().Name.Contains("dvd shrink")) || ActivationApp.IsActivated)
			{
				return false;
			}
			if (selectedForMultipleUninstall.All((IInstalledProgramViewModel application) => application.IsWinStore))
			{
				return true;
			}
			UnlockWindowsHelper.Current.CompleteUninstallUpdateValue(0L);
			return !UnlockWindowsHelper.Current.CanCleanCompleteUninstall() && !isCloseWindowAction;
		}

		/// <summary>
		/// Applies changes reported by the uninstall window. Update copies new labels onto the row
		/// found by model reference, Remove collects the model, and other event types are ignored.
		/// Removals are applied in one call after the loop, which runs even when the list is empty.
		/// </summary>
		private void OnInstalledApplicationChanged(object sender, InstalledApplicationChangedEventArgs eventArgs)
		{
			List<IInstalledProgramModel> list = new List<IInstalledProgramModel>();
			foreach (KeyValuePair<IInstalledProgramViewModel, InstalledApplicationEventType> item in eventArgs.ApplicationsChangesDictionary)
			{
				IInstalledProgramViewModel installedProgramViewModel = item.Key;
				IInstalledProgramModel installedProgramModel = item.Key.InstalledProgramModel;
				if (item.Value == InstalledApplicationEventType.Update)
				{
					IInstalledProgramViewModel installedProgramViewModel2 = AvailablePrograms.View.FirstOrDefault((IInstalledProgramViewModel programViewModel) => programViewModel.InstalledProgramModel == installedProgramModel);
					if (installedProgramViewModel2 != null && installedProgramViewModel2.Labels != installedProgramViewModel.Labels)
					{
						installedProgramViewModel2.Labels = installedProgramViewModel.Labels;
					}
				}
				else if (item.Value == InstalledApplicationEventType.Remove)
				{
					list.Add(installedProgramModel);
				}
			}
			AvailablePrograms.RemoveUninstallObjectRange(0, list);
		}

		/// <summary>
		/// Does nothing while the uninstall dialog is open.
		/// </summary>
		private void Refresh()
		{
			if (!cleaning)
			{
				StartScan();
			}
		}

		private void RefreshAction(object o)
		{
			FirstButton.SetDefaultStop();
			Refresh();
		}

		private void RunFromMainView()
		{
			SetStartMainView();
			Refresh();
		}

		/// <summary>
		/// No scan starts here; it waits until StartUsingAction leaves the tutorial.
		/// </summary>
		private void RunFromTutorialView()
		{
			SetTutorialView();
		}

		private void SelectedItemsLimitActionShowMessage()
		{
			bool flag = MessageManager.ShowMessage(MessageTypes.UninstallerCleanTooMany, Application.Current.MainWindow);
		}

		/// <summary>
		/// Converts with the invariant culture; a null result keeps the previous text.
		/// </summary>
		private void SetInfoInLeftPanel(long value)
		{
			object obj = leftMenuAppCountToStringConverter.Convert(value, null, null, CultureInfo.InvariantCulture);
			if (obj != null)
			{
				base.InfoTextItem = obj.ToString();
			}
		}

		private void SetMainView()
		{
			base.RunMainViewAnimation = true;
			base.ModuleViewNavigate = ModuleView.MainView;
		}

		private void SetStartMainView()
		{
			base.RunStartMainViewAnimation = true;
			base.ModuleViewNavigate = ModuleView.MainView;
		}

		/// <summary>
		/// The main button shows the tutorial caption, and its CleanAction, StartUsingAction,
		/// leaves the tutorial.
		/// </summary>
		private void SetTutorialView()
		{
			base.MainFunctionalButton.SetDefaultClean("SeeHowItWorks");
			base.RunTutorialViewAnimation = true;
			base.ModuleViewNavigate = ModuleView.TutorialView;
		}

		/// <summary>
		/// Opens at most one modal window, and only in the Idle state. The window model receives
		/// AvailablePrograms.Temp and the three trial callbacks of this class.
		/// </summary>
		private void ShowMultipleUninstallWindows(object obj, string eventLabel = "Uninstaller Module")
		{
			if (State != UninstallManagerState.Idle || isShowMultipleUninstallView)
			{
				return;
			}
			MultipleUninstallView multipleUninstallView = new MultipleUninstallView();
			MultipleUninstallerViewModel multipleUninstallViewModel = new MultipleUninstallerViewModel(container, AvailablePrograms.Temp, multipleUninstallView)
			{
				UninstallingEventLabel = eventLabel,
				ShowTrialWindow = ShowTrialWindow,
				UpdateTrialData = UpdateTrialData,
				IsNeedToShowTrialWindow = NeedToShowTrialWindow
			};
			multipleUninstallView.Owner = MainWindowHelper.Current.MainShellView;
			multipleUninstallView.DataContext = multipleUninstallViewModel;
			// The weak listener keeps the window model's event from holding this view model alive;
			// its detach action unsubscribes from the same window model.
			WeakEventListener<CompleteUninstallViewModel, object, InstalledApplicationChangedEventArgs> eventListener = new WeakEventListener<CompleteUninstallViewModel, object, InstalledApplicationChangedEventArgs>(this)
			{
				OnEventAction = delegate(CompleteUninstallViewModel instance, object source, InstalledApplicationChangedEventArgs eventArgs)
				{
					OnInstalledApplicationChanged(source, eventArgs);
				},
				OnDetachAction = delegate(CompleteUninstallViewModel instance, WeakEventListener<CompleteUninstallViewModel, object, InstalledApplicationChangedEventArgs> weakEventListener)
				{
					multipleUninstallViewModel.OnApplicationChanged -= weakEventListener.OnEvent;
				}
			};
			multipleUninstallViewModel.OnApplicationChanged += eventListener.OnEvent;
			// Both flags are set before ShowDialog, which blocks until the window closes.
			isShowMultipleUninstallView = true;
			cleaning = true;
			multipleUninstallView.ShowDialog();
			cleaning = false;
			// The bug report opens after the uninstall window closes, and
			// isShowMultipleUninstallView stays true until the report is closed as well.
			if (multipleUninstallViewModel.IsError)
			{
				new ReportWindow(FeedbackTypes.Bug)
				{
					Owner = MainWindowHelper.Current.MainShellView
				}.ShowDialog();
			}
			isShowMultipleUninstallView = false;
		}

		/// <summary>
		/// Command handler for ShowTrial. The argument must be enumerable: the first element is a
		/// file path and an optional second string is the event label. Outside the tutorial the
		/// list is refreshed. A known program is stored as a pending request for the next completed
		/// scan; an unknown one produces an error message instead.
		/// </summary>
		private void ShowTrialAction(object obj)
		{
			if (isShowTrialAction || isShowMultipleUninstallView)
			{
				return;
			}
			object[] array = ((IEnumerable)obj).Cast<object>().ToArray();
			// Example: a path with "Custom" uses "Custom"; a path alone, or a path with a number,
			// uses the default module label.
			string text = ((array.Length < 2 || !(array[1] is string text2)) ? "Uninstaller Module" : text2);
			string filePath = array[0] as string;
			if (string.IsNullOrWhiteSpace(filePath))
			{
				return;
			}
			if (!IsWithTutorial)
			{
				AvailablePrograms.Refresh();
			}
			if (filePath == null || filePath.Equals("Uninstall Context Menu", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}
			IInstalledProgramModel installedProgramModelFromPath = container.Resolve<ICommonInstalledProgramsExplorer>().GetInstalledProgramModelFromPath(filePath);
			if (installedProgramModelFromPath != null)
			{
				// Selects the program's row, makes it the only selection and queues the window
				// with the caller's label.
				ShowUnistallerFromContextMenu = delegate
				{
					IInstalledProgramViewModel installedProgramViewModel = AvailablePrograms.SelectedInstalledProgram(installedProgramModelFromPath);
					SelectedItems = new ObservableCollection<object>
					{
						installedProgramViewModel
					};
					DispatcherHelper.BeginInvoke(DispatcherPriority.Send, delegate
					{
						ShowMultipleUninstallWindows(installedProgramViewModel, text);
					}, closingCheck: true);
					return null;
				};
				return;
			}
			DispatcherHelper.BeginInvoke(DispatcherPriority.Send, delegate
			{
				bool flag = messageManager.ShowMessage(MessageTypes.UninstallerFucked, MainWindowHelper.Current.MainShellView);
			}, closingCheck: true);
		}

		/// <summary>
		/// Runs synchronously on the dispatcher. A selection made only of store apps opens the
		/// store variant of the activation window. Errors are swallowed, and finally clears the
		/// flag on every path, including the early return.
		/// </summary>
		private void ShowTrialWindow(MultipleUninstallerViewModel multipleUninstallerViewModel)
		{
			if (multipleUninstallerViewModel == null)
			{
				return;
			}
			DispatcherHelper.Invoke(DispatcherPriority.Normal, delegate
			{
				if (!isShowTrialAction)
				{
					try
					{
						isShowTrialAction = true;
						UniversalActivationView win = new UniversalActivationView();
						if (!(win.DataContext is UniversalActivationViewModel universalActivationViewModel))
						{
							return;
						}
						if (multipleUninstallerViewModel.SelectedForMultipleUninstall.All((IInstalledProgramViewModel application) => application.IsWinStore))
						{
							universalActivationViewModel.SetNewWindows(ScreensAnalytics.UninstallPromoView, multipleUninstallerViewModel.UninstallingEventLabel, UniversalActivationStep.Timer, UniversalActivationType.WinStore);
						}
						else
						{
							universalActivationViewModel.SetNewWindows(ScreensAnalytics.UninstallPromoView, multipleUninstallerViewModel.UninstallingEventLabel, UniversalActivationStep.Timer);
						}
						win.Owner = MainWindowHelper.Current.MainShellView;
						win.ShowDialog();
					}
					catch
					{
					}
					finally
					{
						isShowTrialAction = false;
					}
				}
			}, closingCheck: true);
		}

		private void ShowUnistallerFromContext()
		{
			if (ShowUnistallerFromContextMenu == null)
			{
				return;
			}
			try
			{
				ShowUnistallerFromContextMenu();
			}
			catch
			{
			}
			finally
			{
				ShowUnistallerFromContextMenu = null;
			}
		}

		/// <summary>
		/// Disables uninstalling and clears the count before the list refresh, so no stale total or
		/// action remains available during the scan.
		/// </summary>
		private void StartScan()
		{
			FirstButton.SetDefaultStop();
			SecondButton.SetEnabled(isEnabled: false);
			IsInProgress = true;
			TotalFound = 0L;
			IsIndeterminate = true;
			AvailablePrograms.Refresh();
			ProgressState = TaskbarItemProgressState.Indeterminate;
		}

		/// <summary>
		/// Leaving the tutorial stores false in the registry, so the next start goes straight to
		/// the main view.
		/// </summary>
		private void StartUsingAction(object o)
		{
			IsWithTutorial = false;
			SetMainView();
			Refresh();
		}

		/// <summary>
		/// Restores refresh mode and uninstalling before it stops the list scan.
		/// </summary>
		private void StopAction(object o)
		{
			FirstButton.SetDefaultRefresh();
			SecondButton.SetEnabled(isEnabled: true);
			StopScan();
		}

		private void StopScan()
		{
			IsInProgress = false;
			IsIndeterminate = false;
			ProgressState = TaskbarItemProgressState.None;
			AvailablePrograms.Stop();
		}

		private void UninstallSelectedActions(object obj)
		{
			ShowMultipleUninstallWindows(obj);
		}

		/// <summary>
		/// Increments the counter by one only when the selection contains at least one program that
		/// is not a store app.
		/// </summary>
		private void UpdateTrialData(MultipleUninstallerViewModel multipleUninstallerViewModel)
		{
			if (!multipleUninstallerViewModel.SelectedForMultipleUninstall.All((IInstalledProgramViewModel application) => application.IsWinStore))
			{
				UnlockWindowsHelper.Current.CompleteUninstallUpdateValue(1L);
			}
		}
	}
}
