/*
 * Drives a sliding panel on the dashboard that moves between grids kept in Resources (ButtonsGrid,
 * StopScanGrid, StopCleanGrid, CleanedWellGrid, TweetResultGrid). It does this in response to the
 * scan and clean events of the dashboard's Cleaner and to clicks on its own buttons. Each view
 * change goes through WaitToSlide: a pool thread claims a ManualResetEvent and puts the incoming
 * grid into NewContent, and the storyboard animates it in. Storyboard_Completed then moves that
 * grid into OldContent and releases the event, so slides run one after another. MasterState
 * records the slider's own phase, mirrors it to the owning Dashboard and keeps a stack of earlier
 * phases. Along the way the control estimates time left, rebuilds the jump list for each phase,
 * plays sounds and flashes the taskbar; Slider_Loaded must run first, because it sets the cleaner
 * and storyboard the rest relies on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CleanMyPC.CleanMyPCTasks;
using CleanMyPC.Common;
using CleanMyPC.MainControls;
using SearchHelper.Extensions;

namespace CleanMyPC.Controls
{
	/// <summary>
	/// Interaction logic for DashboardSlider.xaml
	/// </summary>
	public partial class DashboardSlider : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Backing property for OwnerDashboard. Slider_Loaded sets it to Dashboard.Current, and
		/// MasterState and RestoreMasterState copy the phase into it whenever it is non-null.
		/// </summary>
		public static readonly DependencyProperty OwnerDashboardProperty = DependencyProperty.Register(
			"OwnerDashboard", typeof(Dashboard), typeof(DashboardSlider));

		public DashboardSlider()
		{
			InitializeComponent();

			// After any earlier clean (TotalCleaned above zero), the slider starts on the
			// tweet-result grid instead of the content declared in XAML.
			if (UserSettings.Current.TotalCleaned > 0)
			{
				OldContent.Child = Resources["TweetResultGrid"] as Grid;
			}
		}

		/// <summary>
		/// The Cleaner whose events Slider_Loaded subscribes to. Most methods dereference it
		/// without a null check, so they depend on Slider_Loaded having run with a non-null
		/// ChildCleaner.
		/// </summary>
		Cleaner cleaner = null;

		/// <summary>
		/// The slider's current phase, which can differ from cleaner.ScanningState. Handlers
		/// compare the two to decide whether a slide is still needed.
		/// </summary>
		CleanMyPCItemsControlState _masterState = CleanMyPCItemsControlState.Normal;
		/// <summary>
		/// History of earlier phases. Every set of MasterState pushes the value it replaces, and in
		/// this file only RestoreMasterState pops from it.
		/// </summary>
		Stack<CleanMyPCItemsControlState> _masterStates = new Stack<CleanMyPCItemsControlState>();
		public CleanMyPCItemsControlState MasterState
		{
			get
			{
				return _masterState;
			}
			// The setter does not compare old and new values. Setting the same phase twice still
			// pushes a copy onto the stack and raises PropertyChanged again.
			set
			{
				_masterStates.Push(_masterState);
				_masterState = value;

				if (OwnerDashboard != null)
				{
					OwnerDashboard.ScanningState = _masterState;
				}

				if (PropertyChanged != null)
				{
					PropertyChanged.Invoke(this, new PropertyChangedEventArgs("MasterState"));
				}
			}
		}

		public Dashboard OwnerDashboard
		{
			get
			{
				return this.GetValue(OwnerDashboardProperty) as Dashboard;
			}
			set
			{
				this.SetValue(OwnerDashboardProperty, value);
			}
		}

		/// <summary>
		/// Returns to the phase before the latest set, or to Normal when the stack is empty, and
		/// tells the dashboard. Unlike the setter, it pushes nothing and raises no PropertyChanged.
		/// </summary>
		private void RestoreMasterState()
		{
			if (_masterStates.Count > 0)
			{
				_masterState = _masterStates.Pop();
			}
			else
			{
				_masterState = CleanMyPCItemsControlState.Normal;
			}

			if (OwnerDashboard != null)
			{
				OwnerDashboard.ScanningState = _masterState;
			}
		}

		private void Slider_Loaded(object sender, RoutedEventArgs e)
		{
			// The storyboard must be fetched here before any slide runs. SetSlideLeft,
			// SetSlideRight and the Slide methods all use _storyboard without a null check.
			_storyboard = Resources["switchItems"] as Storyboard;
			OwnerDashboard = Dashboard.Current;
			var newCleaner = OwnerDashboard.ChildCleaner;
			// Gives the visible half the full width of the dashboard's slider container, so the
			// shift timelines move whole panels.
			OldContent.Width = Dashboard.Current.sliderContainer.ActualWidth;

			{
				var win = MainWindow.Current;

				if (win != null)
				{
					// Subscriptions are made inside the loop, but the cleaner != newCleaner guard
					// lets only the first UtilMenuItem do it. After that, cleaner equals
					// newCleaner. As a result, each new cleaner is wired once, a repeated Loaded
					// with the same cleaner adds no duplicate handlers, and nothing is wired if
					// the left list has no UtilMenuItem.
					foreach (var item in win.LeftList.Items)
					{
						var utilItem = item as UtilMenuItem;

						if (utilItem != null)
						{
							if (newCleaner != null && cleaner != newCleaner)
							{
								newCleaner.ScanningEnded += delegate { cleaner_ScanningEnded(); };
								newCleaner.StopScanButtonClicked += delegate { ManualStopScan(); };
								newCleaner.ScanningStarted += delegate { cleaner_ScanningStarted(); };
								newCleaner.StartScanButtonClicked += delegate { ManualStartScan(); };
								newCleaner.CleaningEnded += delegate { cleaner_CleaningEnded(); };
								// The delegate captures newCleaner, so ManualStopClean reads
								// CleanStop from the cleaner that raised the event.
								newCleaner.StopCleanButtonClicked += delegate { ManualStopClean(newCleaner); };
								newCleaner.CleaningStarted += delegate { cleaner_CleaningStarted(); };
								newCleaner.StartCleanButtonClicked += delegate { ManualStartClean(); };
								cleaner = newCleaner;
							}
						}
					}
				}

			}

			// ShowBaloon only sets this flag while the control is not loaded, so a request made
			// earlier is carried out here.
			if (NeedsToShowBaloon)
			{
				ShowBaloon();
				NeedsToShowBaloon = false;
			}
		}

		/// <summary>
		/// Runs when the cleaner's own stop button is pressed. It acts only once the cleaner has
		/// already left Scanning: it marks an animation as pending and hides the time-left display
		/// at Send, the highest dispatcher priority.
		/// </summary>
		private void ManualStopScan()
		{
			if (cleaner.ScanningState != CleanMyPCItemsControlState.Scanning)
			{
				IsAnimationInProgress = true;
				Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
				{
					TimeLeftVisibility = false;
				}));
			}
		}

		/// <summary>
		/// Counterpart for the cleaner's start button. It acts only when the slider itself is not
		/// yet in Scanning, so a start begun from TryStartScan (which sets Scanning first) does
		/// nothing here.
		/// </summary>
		private void ManualStartScan()
		{
			if (MasterState != CleanMyPCItemsControlState.Scanning)
			{
				IsAnimationInProgress = true;
				Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
				{
					TimeLeftVisibility = true;
				}));
			}
		}

		private void ManualStopClean(Cleaner source)
		{
			// A stop flagged on the cleaner sets _stopped. CleaningEnded later passes !_stopped to
			// ReportFinished, so this clean is reported as not completed.
			if (source.CleanStop)
			{
				_stopped = true;
			}

			if (cleaner.ScanningState != CleanMyPCItemsControlState.Cleaning)
			{
				IsAnimationInProgress = true;
				Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
				{
					TimeLeftVisibility = false;
				}));
			}
		}

		private void ManualStartClean()
		{
			if (MasterState != CleanMyPCItemsControlState.Cleaning)
			{
				IsAnimationInProgress = true;
				Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
				{
					TimeLeftVisibility = true;
				}));
			}
		}

		private void cleaner_CleaningStarted()
		{
			CleaningStarted();
		}

		private void cleaner_CleaningEnded()
		{
			// The end event is ignored while the cleaner still reports Cleaning. Only an end that
			// has actually left that state reaches CleaningEnded.
			if (cleaner.ScanningState == CleanMyPCItemsControlState.Cleaning)
			{
				return;
			}

			CleaningEnded();
		}

		private void cleaner_ScanningStarted()
		{
			ScanningStarted();
		}

		private void cleaner_ScanningEnded()
		{
			// Delete may be null, true or false.
			var res =  cleaner.TargetResultInfo.Delete;
			// The event is ignored while the target's Delete is null or true and the cleaner is
			// still Scanning or ScanningPaused. With Delete false, or once the state has moved on,
			// it goes through. For example, Delete false in Scanning proceeds to ScanningEnded.
			if ((res == null || res.Value) &&
				(cleaner.ScanningState == CleanMyPCItemsControlState.Scanning ||
				cleaner.ScanningState == CleanMyPCItemsControlState.ScanningPaused))
			{
				return;
			}

			ScanningEnded();
		}

		/// <summary>
		/// True while a scan or clean started from this slider (StartScan, StartCleanInternal) is
		/// running. ScanningEnded and CleaningEnded clear it. It decides whether stops pause or
		/// stop, whether handlers slide, and which sounds and labels are used.
		/// </summary>
		bool _selfControl;

		public bool SelfControl { get => _selfControl; set => _selfControl = value; }

		/// <summary>
		/// Used as the completion callback of the slide in TryStartScan, so the scan begins only
		/// after ButtonsGrid is in place. The cleaner's own controls are disabled after starting so
		/// the user steers the scan only from the slider.
		/// </summary>
		public void StartScan()
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
			{
				TimeLeftVisibility = true;
			}));

			SelfControl = true;
			cleaner.StartScan(false);
			cleaner.ButtonsState.StopButtonProvider.IsEnabled = false;
			cleaner.EnableCheckBoxes(false);
			cleaner.EnableButtons(false);
		}

		/// <summary>
		/// Set when the user stops a scan or clean, and cleared when a scan or clean starts or a
		/// scan resumes. ScanningEnded uses it to skip its slide and jump-list rebuild, and
		/// CleaningEnded reports it as the outcome.
		/// </summary>
		bool _stopped;
		public bool Stopped { get => _stopped; set => _stopped = value; }

		public void StopScan()
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
			{
				TimeLeftVisibility = false;
			}));

			// The guard depends on the ScanningButton state: ScanningStarted and ResumeScan enable
			// it, while TryStartScan and ScanningEnded disable it. A stop requested while it is
			// disabled only hides the time-left display.
			var startButton = GetButton("ButtonsGrid", "ScanningButton");
			if ((startButton == null) || (!startButton.IsEnabled))
			{
				return;
			}

			if (AssertStopScan() == false)
			{
				return;
			}

			// A self-started scan is paused rather than stopped, so ResumeScan can continue it
			// with SetPaused(false). A scan started elsewhere is stopped outright in the else
			// branch.
			if (SelfControl)
			{
				_stopped = true;
				// Slides to StopScanGrid and shows the safety tip only after that slide has
				// finished.
				WaitToSlide(SlideStopToClean, () => ShowBaloon());
				if (cleaner.ScanningState == CleanMyPCItemsControlState.Scanning)
				{
					// just pause, not stop
					cleaner.SetPaused(true);
				}
				cleaner.EnableCheckBoxes(true);
				cleaner.EnableButtons(true);
				// Setting ScanningPaused makes the next ScanningStarted or resume slide back from
				// the right with SlidePausedToStop.
				MasterState = CleanMyPCItemsControlState.ScanningPaused;
				// The found size is stored per logged-in user, and only when it is nonzero, so an
				// empty result does not overwrite an earlier figure.
				if ((MainWindow.Current != null) && (MainWindow.Current.MyComputer.Size != 0))
				{
					UserSettings.Current.LastTimeScanned.FindOrCreateByName(global::Common.SystemProfiler.GetLoggedInUserName()).FoundSize = MainWindow.Current.MyComputer.Size;
					UserSettings.Current.Save();
				}
				if (MainWindow._jumpListManager != null)
				{
					// Each phase clears the jump list before adding its tasks, so only the tasks
					// for the current phase stay. Here they are Clean, ContinueScan and
					// StartNewScan, then the main utilities, and Refresh applies the list.
					MainWindow._jumpListManager.ClearTasks();

					var jl = MainWindow._jumpListManager;
					jl.AddUserTask(new Win7.JumpList.ShellLink()
					{
						Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
						Title = App.CurrentApp.Locale.Clean,
						Category = "Tasks",
						IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
						IconIndex = -455,
						Arguments = "Clean"
					});
					jl.AddUserTask(new Win7.JumpList.ShellLink { IsSeparator = true });
					jl.AddUserTask(new Win7.JumpList.ShellLink()
					{
						Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
						Title = App.CurrentApp.Locale.ContinueScan,
						Category = "Tasks",
						IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
						IconIndex = -457,
						Arguments = "ContinueScan"
					});
					jl.AddUserTask(new Win7.JumpList.ShellLink()
					{
						Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
						Title = App.CurrentApp.Locale.StartNewScan,
						Category = "Tasks",
						IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
						IconIndex = -459,
						Arguments = "ScanNow"
					});
					jl.AddUserTask(new Win7.JumpList.ShellLink { IsSeparator = true });
					MainWindow.AddMainUtilitesForUserTask();
					bool r = MainWindow._jumpListManager.Refresh();
				}

				// The label is looked up in the StopScanGrid resource and not through
				// _startNewScanLabel, so this works even before StartNewScanLabel_Loaded has run.
				var startNewScanLabel = System.Windows.LogicalTreeHelper.FindLogicalNode((Resources["StopScanGrid"] as Grid), "StartNewScanAfterStopButton") as CleanMyPCLabel;
				if (startNewScanLabel != null)
				{
					startNewScanLabel.SetBinding(ContentProperty, new Binding("[Start New Scan]") { Source = App.CurrentApp });
				}
			}
			else
			{
				if (cleaner.ScanningState == CleanMyPCItemsControlState.Scanning)
				{
					cleaner.StopScan(false);
				}
			}

            // Both branches end by telling the task scheduler to move on to the next scan.
            TaskScheduler.ScanAllToBottom();
            TaskScheduler.ScanNextIfNeeded(OwnerDashboard.MenuItem);
		}

		bool AssertStopScan()
		{
			return true;
		}

		public void StartClean()
		{
            // Trial installs get only the limitation dialog; nothing is reported or cleaned.
            if (ActivationApp.IsTrial())
            {
                Windows.LimitationWindow win = new Windows.LimitationWindow(Windows.LimitationTypes.OnlyPurchased, false);
                win.Owner = App.Current.MainWindow;
                win.ShowDialog();
                return;
            }

			_cleanedSizeHelper = new CleanedSizeHelper();
            // The returned size decides what happens: zero aborts, and a positive size is marked
            // for cleaning in StartCleanInternal. Any other nonzero value starts the clean without
            // marking.
            var returnedSize = _cleanedSizeHelper.ReportWantClean(MainWindow.Current.MyComputer.SelectedSize, "Gaming");

		    if (returnedSize == 0)
                return;

			{
				// Checks the application-cleaner results for programs that are still running and
				// must be closed before cleaning.
				var computer = MainWindow.Current.MyComputer.Find("AppCleaner");
				if (computer != null)
				{
					List<SearchHelper.Extensions.ExtensionHolder> holders = new List<SearchHelper.Extensions.ExtensionHolder>();
					// Takes the executable's base name after the last backslash, allowing a hyphen
					// on either side. For example, "C:\Apps\foo.exe" gives group 1 "foo", and a
					// path without a "\name.exe" part is skipped.
					Regex regex = new Regex(@"\\(?:-|)(\w+)(?:-|)\.exe", RegexOptions.IgnoreCase);
					foreach (global::Common.ResultInfo item in computer.Child)
					{
						var res = item.Delete;
						// Only items explicitly excluded (Delete false) are skipped; null and true
						// both count as selected.
						if (res != null && !res.Value)
						{
							continue;
						}

						Match m = regex.Match(item.ExeFile);
						if (!m.Success)
						{
							continue;
						}

						string name = m.Groups[1].Value;
						// Each holder links the process name to its result item and to the size
						// helper of this clean.
						ExtensionHolder holder = new ExtensionHolder()
						{
							Icon = item.IconImage,
							Name = item.Name,
							ProcessName = name,
							AssosiatedInfo = item,
							AssosiatedCleanContoller = _cleanedSizeHelper
						};
						holders.Add(holder);
					}

					// With no matching programs, the clean starts at once with no monitor.
					if (holders.Count > 0)
					{
						var monitor = new SearchHelper.Extensions.HolderProgramMonitor(holders);
						// Cleaning starts from the monitor's end event once listed programs are no
						// longer running. The ForceQuit dialog is shown modally only when some of
						// them are running at start.
						// The monitor tells from its own thread.
						monitor.MonitoringEnded += delegate
						{
							// StartCleanInternal touches UI elements, so it is marshalled back to
							// the dispatcher.
							Dispatcher.BeginInvoke((ThreadStart)(() => StartCleanInternal(returnedSize)));
						};

						monitor.Start(1000);

						if (monitor.RunningHolders.Count > 0)
						{
							new Windows.ForceQuit { Owner = MainWindow.Current, Monitor = monitor }.ShowDialog();
						}
					}
					else
					{
					    StartCleanInternal(returnedSize);						
					}
				}
				else
				{
				    StartCleanInternal(returnedSize);
				}
			}
		}

        /// <summary>
        /// Prepares the UI and jump list at once, but the cleaner starts only in the completion
        /// callback of the slide to StopCleanGrid. _lastProgress is reset right away, because
        /// WaitToSlide returns before the slide has run.
        /// </summary>
        private void StartCleanInternal(long returnedSize)
		{
            if (returnedSize > 0)
            {
                // Marks the size agreed by ReportWantClean so the computer item knows how much to
                // clean.
                MainWindow.Current.MyComputer.MarkToClean(returnedSize);
            }

            cleaner.EnableCheckBoxes(false);
            cleaner.EnableButtons(false);
            cleaner.MenuItem.Progress.Value = 0;

            if (MainWindow._jumpListManager != null)
            {
                MainWindow._jumpListManager.ClearTasks();
                var jl = MainWindow._jumpListManager;
                jl.AddUserTask(new Win7.JumpList.ShellLink()
                {
                    Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
                    Title = App.CurrentApp.Locale.StopClean,
                    Category = "Tasks",
                    IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
                    IconIndex = -460,
                    Arguments = "StopClean"
                });
                jl.AddUserTask(new Win7.JumpList.ShellLink { IsSeparator = true });
                MainWindow.AddMainUtilitesForUserTask();
                bool r = MainWindow._jumpListManager.Refresh();
            }


            WaitToSlide(SlideCleanToStopClean, () =>
            {
                // A null (indeterminate) checkbox counts as checked; only an explicit false skips
                // the clean.
                if (cleaner.MenuItem.CheckBox.IsChecked != false)
                {
                    // Any paused or running scan is ended first. SelfControl is set before
                    // StartClean, so the resulting CleaningStarted skips its own slide.
                    cleaner.SetPaused(false);
                    cleaner.StopScan(false);
                    // Stop() procedure
                    // when Delete == false, nothing will be cleaned
                    // but a State will be changed to ScanningComplete
                    SelfControl = true;
                    cleaner.StartClean(false, _cleanedSizeHelper);
                }
            });
            _lastProgress = 0;
		}

        /// <summary>
        /// Created for each StartClean call. CleaningEnded reports the outcome on it and drops it,
        /// so each clean is reported once.
        /// </summary>
        CleanedSizeHelper _cleanedSizeHelper = null;

		public void StopClean()
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
			{
				TimeLeftVisibility = false;
			}));

			// _stopped is set before the cleaner is stopped, so the CleaningEnded that follows
			// reports the clean as not finished.
			_stopped = true;
			// The cleaner is stopped only while it is Cleaning or CleaningPaused; the jump list is
			// reset to StartNewScan in every case.
			if (cleaner.ScanningState == CleanMyPCItemsControlState.Cleaning || cleaner.ScanningState == CleanMyPCItemsControlState.CleaningPaused)
			{
				cleaner.StopClean();
			}
			if (MainWindow._jumpListManager != null)
			{
				MainWindow._jumpListManager.ClearTasks();

				var jl = MainWindow._jumpListManager;
				jl.AddUserTask(new Win7.JumpList.ShellLink()
				{
					Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
					Title = App.CurrentApp.Locale.StartNewScan,
					Category = "Tasks",
					IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
					IconIndex = -459,
					Arguments = "ScanNow"
				});
				jl.AddUserTask(new Win7.JumpList.ShellLink { IsSeparator = true });
				MainWindow.AddMainUtilitesForUserTask();
				bool r = MainWindow._jumpListManager.Refresh();
			}
		}

		/// <summary>
		/// Searches the logical tree of a Grid kept in Resources by element name. It returns null
		/// if the grid is missing, the name is not found, or the element is not a Button.
		/// </summary>
		private Button GetButton(string gridName, string buttonName)
		{
			Grid grid = Resources[gridName] as Grid;

			if (grid != null)
			{
				return LogicalTreeHelper.FindLogicalNode(grid, buttonName) as Button;
			}

			return null;
		}

		private void ScanningStarted()
		{
			var dashboard = OwnerDashboard;

			// Events that arrive before Slider_Loaded has set the owner are ignored.
			if (dashboard == null)
			{
				return;
			}

            dashboard.MenuItem.LabelFoundedVisibility = Visibility.Visible;


			var state = MasterState;
			// A scan event during a clean changes nothing, because the clean keeps the view.
			if (state != CleanMyPCItemsControlState.Cleaning)
			{
				_stopped = false;

				// Only scans started elsewhere need a slide here, since TryStartScan and
				// ResumeScan slide before starting. A paused scan comes back from the right; any
				// other comes in from the left.
				if (!SelfControl && MasterState != CleanMyPCItemsControlState.Scanning)
				{
					if (MasterState == CleanMyPCItemsControlState.ScanningPaused)
					{
						WaitToSlide(SlidePausedToStop);
					}
					else
					{
						WaitToSlide(SlideScanToStop);
					}
				}

				// The rest is skipped only for a self-started scan whose cleaner has no Scanner
				// and whose target is selected (Delete true). In every other case the stop button,
				// timer, green progress, Scanning phase, jump list and bottom-label binding are
				// set.
				if (!(SelfControl
					&& cleaner.Scanner == null
					&& cleaner.TargetResultInfo.Delete != null && cleaner.TargetResultInfo.Delete.Value))
				{
					if (cleaner.ScanningState == CleanMyPCItemsControlState.ScanningComplete)
					{
						cleaner.ScanningState = CleanMyPCItemsControlState.Normal;
					}

					{
						var btn = GetButton("ButtonsGrid", "ScanningButton");
						if (btn != null)
						{
							btn.IsEnabled = true;
							// Focus moves to the stop button only when the dashboard already holds
							// keyboard focus, so a background scan does not take focus.
							if (OwnerDashboard.IsKeyboardFocused
								|| OwnerDashboard.IsKeyboardFocusWithin)
							{
								btn.Focus();
								Keyboard.Focus(btn);
							}
						}
						StartTimer();
						MainWindow.Current.myComputerMenu.Progress.ProgressBarColor = ProgressBarColors.Green;

						MasterState = CleanMyPCItemsControlState.Scanning;

						if (MainWindow._jumpListManager != null)
						{
							MainWindow._jumpListManager.ClearTasks();
							MainWindow._jumpListManager.AddUserTask(new Win7.JumpList.ShellLink()
							{
								Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
								Title = App.CurrentApp.Locale.StopScan,
								Category = "Tasks",
								IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
								IconIndex = -460,
								Arguments = "StopScan"
							});

							MainWindow._jumpListManager.AddUserTask(new Win7.JumpList.ShellLink { IsSeparator = true });
							MainWindow.AddMainUtilitesForUserTask();
							bool r = MainWindow._jumpListManager.Refresh();
						}

					}

					// The bottom label shows the found size and count together, recomputed by the
					// converter whenever either value changes.
					MultiBinding multi = new MultiBinding();
					multi.Converter = new Converters.LeftMenuSizeToStringConverter();
					multi.Bindings.Add(new Binding
					{
						Source = (MainWindow.Current).MyComputer,
						Path = new PropertyPath("Size")
					});

					multi.Bindings.Add(new Binding
					{
						Source = (MainWindow.Current).MyComputer,
						Path = new PropertyPath("Count")
					});

					(MainWindow.Current).myComputerMenu.BottomLabel.SetBinding(ContentProperty, multi);
				}
			}
		}

		/// <summary>
		/// Records the reference time and starts a timer that fires at once and then every 1000 ms.
		/// Each tick runs TimeChanged synchronously on the UI thread, and ScanningEnded disposes
		/// the timer.
		/// </summary>
		private void StartTimer()
		{
			_startTime = DateTime.Now;
			_timer = new Timer((s) =>
			{
				var r = Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(() => TimeChanged()));
			}, null, 0, 1000);
		}

		/// <summary>
		/// The "switchItems" storyboard. Its first two children stay fixed, and SetSlideLeft or
		/// SetSlideRight swap the rest before each slide.
		/// </summary>
		Storyboard _storyboard;

		/// <summary>
		/// Callback that WaitToSlide stores and OnStoryboardComplete runs once, after the slide it
		/// belongs to.
		/// </summary>
		ThreadStart _onStoryBoardComplete;

		DateTime _startTime;
		Timer _timer;
		/// <summary>
		/// Progress value at _startTime, used as the baseline for the time-left extrapolation. It
		/// is 0 for a fresh scan or clean and the current value after a resume.
		/// </summary>
		double _lastProgress = 0;

		bool _resumed;

		private void TimeChanged()
		{
			// Any exception in the estimate is swallowed, so a failed tick only leaves the
			// previous text.
			try
			{
				var progress = MainWindow.Current.myComputerMenu.Progress;
				if (progress != null)
				{
					double elapsedTime = (DateTime.Now - _startTime).TotalMilliseconds;
					double progressDiff = progress.Value - _lastProgress;

					// With no progress since _startTime the rate is unknown, so the display is not
					// updated rather than dividing by zero.
					if (progressDiff != 0)
					{
						// Extrapolates linearly from progress made since _startTime. Time for the
						// range left at _startTime is (100 - _lastProgress) * elapsed / progressDiff,
						// and the time left is that total minus elapsed. Example: 30 s elapsed and
						// progress up 20 points from 0 gives 150 s total, so 120 s left.
						TimeSpan ts = TimeSpan.FromMilliseconds(((100 - _lastProgress) * elapsedTime) / progressDiff - elapsedTime);
						SetTimeLeft(ToNiceString(ts));
					}
                }
			}
			catch
			{
			}
		}

		private void SetFoundAmount(string content)
		{
			var gridStop = Resources["StopScanGrid"] as Grid;

			if (gridStop != null)
			{
				var foundAmountLabel = LogicalTreeHelper.FindLogicalNode(gridStop, "FoundAmount") as CleanMyPCLabel;
				if (foundAmountLabel != null)
				{
				}
			}
		}

		/// <summary>
		/// The visibility check runs when the queued delegate executes. A call queued after
		/// TimeLeftVisibility = false at the same priority therefore leaves the text as it is.
		/// </summary>
		private void SetTimeLeft(string content)
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
			{
				if (this.TimeLeftVisibility)
					TimeLeft = content;
			}));
		}

		string _timeLeft;
		public string TimeLeft
		{
			get
			{
				// Null or empty text reads as "00:00:00". The setter raises a notification only
				// when the value actually changes.
				if (string.IsNullOrEmpty(_timeLeft))
				{
					return "00:00:00";
				}
				else
					return _timeLeft;
			}
			set
			{
				if (_timeLeft != value)
				{
					_timeLeft = value;
					RaisePropertyChanged("TimeLeft");
				}
			}
		}

		bool _timeLeftVisibility = false;

		public bool TimeLeftVisibility
		{
			get
			{
				return _timeLeftVisibility;
			}
			set
			{
				if (_timeLeftVisibility != value)
				{
					_timeLeftVisibility = value;
					RaisePropertyChanged("TimeLeftVisibility");

					// Each show or hide resets the text, so a new scan does not start with the
					// previous estimate.
					TimeLeft = "00:00:00";
				}
			}
		}

		/// <summary>
		/// Maps the estimate to an entry of the localized TimeLeftStrings table: 10 or more minutes
		/// uses entry 10, and less uses whole minutes plus one. For example, 30 s gives 1, 2.5 min
		/// gives 3 and 9.9 min gives 10, while an estimate between -1 min and 0 gives 0.
		/// </summary>
		private string ToNiceString(TimeSpan time)
		{
			if (time.TotalMinutes >= 10)
			{
				return App.CurrentApp.Locale.TimeLeftStrings[10];
			}

			int minutes = (int)Math.Floor(time.TotalMinutes) + 1;
			return App.CurrentApp.Locale.TimeLeftStrings[minutes];
		}

		private void ScanningEnded()
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
			{
				TimeLeftVisibility = false;
			}));

			// _timer is null if no timer was ever started; the catch also covers that case.
			try
			{
				_timer.Dispose();
			}
			catch
			{
			}

			SetTimeLeft("");

			// Controls are given back to the cleaner only once it reports ScanningComplete or
			// Normal.
			if (cleaner != null && (cleaner.ScanningState == CleanMyPCItemsControlState.ScanningComplete
				|| cleaner.ScanningState == CleanMyPCItemsControlState.Normal))
			{
				cleaner.EnableCheckBoxes(true);
				cleaner.EnableButtons(true);
			}

			var startButton = GetButton("ButtonsGrid", "ScanningButton");
			if (startButton != null)
			{
				startButton.IsEnabled = false;
			}

			if ((MainWindow.Current != null) && (MainWindow.Current.MyComputer.Size != 0))
			{
				UserSettings.Current.LastTimeScanned.FindOrCreateByName(global::Common.SystemProfiler.GetLoggedInUserName()).FoundSize = MainWindow.Current.MyComputer.Size;
				UserSettings.Current.Save();
			}

			// A self-started scan that the user stopped has already slid in StopScan, so this
			// slide happens only for other endings while still in Scanning. An empty result (size
			// 0) shows the completion grid; otherwise StopScanGrid and the safety tip follow.
			if (!(_stopped && SelfControl) && MasterState == CleanMyPCItemsControlState.Scanning)
			{
				if ((MainWindow.Current != null) && (MainWindow.Current.MyComputer.Size == 0))
				{
					// Switches the completion grid's inner panels before sliding it in.
					ShowPanelOnCleanCompleteGrid("StopCleanGrid", "CleanedWellGrid");
					WaitToSlide(SlideStopCleanToCleanComplete);
				}
				else
				{
					WaitToSlide(SlideStopToClean, () => ShowBaloon());
				}
			}

			if (MasterState != CleanMyPCItemsControlState.Cleaning)
			{
				// Trace with the stack [..., A] and the current phase Scanning: Restore sets the
				// current phase to A with the stack [...], then the set pushes A and makes
				// ScanningComplete current. Scanning drops out of the history and the dashboard
				// briefly sees A.
				RestoreMasterState();
				MasterState = CleanMyPCItemsControlState.ScanningComplete;
			}

			if (!_stopped)
			{
				// Lazy lookup for when StartNewScanLabel_Loaded has not yet stored the label.
				if (_startNewScanLabel == null)
				{
					_startNewScanLabel = LogicalTreeHelper.FindLogicalNode((Resources["StopScanGrid"] as Grid), "StartNewScanAfterStopButton") as CleanMyPCLabel;
				}

				if (SelfControl)
				{
					PlayScanEndedSound();
					_startNewScanLabel.SetBinding(ContentProperty, new Binding("[START NEW SCAN]") { Source = App.CurrentApp.Locale });
				}
				else
				{
					_startNewScanLabel.SetBinding(ContentProperty, new Binding("[START FULL SCAN]") { Source = App.CurrentApp.Locale });
				}

				// Feeds the ResumeButton visibility binding and the jump-list choice below.
				WasSelfControlled = SelfControl;

				if (MainWindow._jumpListManager != null)
				{
					try
					{
						MainWindow._jumpListManager.ClearTasks();

						var jl = MainWindow._jumpListManager;
						jl.AddUserTask(new Win7.JumpList.ShellLink()
						{
							Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
							Title = App.CurrentApp.Locale.Clean,
							Category = "Tasks",
							IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
							IconIndex = -455,
							Arguments = "Clean"
						});
						jl.AddUserTask(new Win7.JumpList.ShellLink { IsSeparator = true });

						// Before 100 % progress the jump list offers a new scan. At 100 % it
						// offers a full scan only after a scan not started here, and no scan task
						// at all after a self-started one.
						if (MainWindow.Current.myComputerMenu.Progress.Value != 100)
						{
							jl.AddUserTask(new Win7.JumpList.ShellLink()
							{
								Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
								Title = App.CurrentApp.Locale.StartNewScan,
								Category = "Tasks",
								IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
								IconIndex = -459,
								Arguments = "ScanNow"
							});
							jl.AddUserTask(new Win7.JumpList.ShellLink { IsSeparator = true });
						}
						else if (!WasSelfControlled)
						{
							jl.AddUserTask(new Win7.JumpList.ShellLink()
							{
								Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
								Title = App.CurrentApp.Locale.StartFullScan,
								Category = "Tasks",
								IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
								IconIndex = -459,
								Arguments = "ScanNow"
							});
							jl.AddUserTask(new Win7.JumpList.ShellLink { IsSeparator = true });
						}

						MainWindow.AddMainUtilitesForUserTask();
						bool r = MainWindow._jumpListManager.Refresh();
					}
					catch
					{
					}
				}
			}

			// Reset last, because the branches above still depend on SelfControl.
			SelfControl = false;
			TaskScheduler.ScanAllToBottom();
			TaskScheduler.ScanNextIfNeeded(OwnerDashboard.MenuItem);
			BeamInTaskbar();
		}

		/// <summary>
		/// Inside the CleanedWellGrid resource, shows one named StackPanel and collapses the other.
		/// The hide happens only if the panel to show was found.
		/// </summary>
		private void ShowPanelOnCleanCompleteGrid(string panelName, string hidePanelName)
		{
			var grid = Resources["CleanedWellGrid"] as Grid;

			if (grid != null)
			{
				var panel = LogicalTreeHelper.FindLogicalNode(grid, panelName) as StackPanel;
				if (panel != null)
				{
					panel.Visibility = Visibility.Visible;

					var hidePanel = LogicalTreeHelper.FindLogicalNode(grid, hidePanelName) as StackPanel;
					if (hidePanel != null)
					{
						hidePanel.Visibility = Visibility.Collapsed;
					}
				}
			}
		}

		bool _wasSelfControlled = false;
		public bool WasSelfControlled { get => _wasSelfControlled; set => _wasSelfControlled = value; }

		private void BeamInTaskbar()
		{
			// If current window is not active, highlight the notification area.
			if (!MainWindow.Current.IsActive)
			{
				Win7.WindowExtensions.FlashWindow(MainWindow.Current, 3);
			}
		}

		/// <summary>
		/// Kept in a field so the player stays referenced after the method returns, while Play
		/// continues asynchronously.
		/// </summary>
		System.Media.SoundPlayer _player;

		private void PlayScanEndedSound()
		{
			try
			{
				// Sounds respect the user setting, and load or play errors such as a missing file
				// are swallowed.
				if (UserSettings.Current.EnableSounds)
				{
					_player = new System.Media.SoundPlayer(@"Resources\sound_sweet.wav");
					_player.Load();
					_player.Play();
				}
			}
			catch
			{
			}
		}

		// to start clean
		// sets animation left and changes the views
		private void CleaningStarted()
		{
			// Cleans started by StartCleanInternal have already slid, so only a clean started
			// elsewhere slides to StopCleanGrid here.
			if ((!SelfControl && (MasterState != CleanMyPCItemsControlState.Cleaning)))
			{
				WaitToSlide(SlideCleanToStopClean);
			}

			OwnerDashboard.SetCurrentViewType(Dashboard.ViewType.DashBoard);

			// The timer starts only when the cleaner is in a clean state or its target is
			// unselected (Delete false).
			if (cleaner.ScanningState == CleanMyPCItemsControlState.Cleaning ||
				cleaner.ScanningState == CleanMyPCItemsControlState.CleaningComplete ||
				cleaner.TargetResultInfo.Delete == false)
			{
				StartTimer();
			}

			_stopped = false;

			MasterState = CleanMyPCItemsControlState.Cleaning;
			MainWindow.Current.myComputerMenu.Progress.ProgressBarColor = ProgressBarColors.Blue;
		}

		// to end clean
		private void CleaningEnded()
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
			{
				TimeLeftVisibility = false;
			}));

			// Reports success as !_stopped, then drops the helper so a second end event cannot
			// report again.
			if (SelfControl && _cleanedSizeHelper != null)
			{
				var r = _cleanedSizeHelper.ReportFinished(!_stopped);
				_cleanedSizeHelper = null;
			}
			// As in ScanningEnded, controls return only once the cleaner reports CleaningComplete
			// or Normal.
			if(cleaner.ScanningState == CleanMyPCItemsControlState.CleaningComplete 
				|| cleaner.ScanningState == CleanMyPCItemsControlState.Normal)
			{
				cleaner.EnableCheckBoxes(true);
				cleaner.EnableButtons(true);
			}
			// Slides to the completion grid only if the slider was still in Cleaning; a repeated
			// end finds CleaningComplete and does not slide again.
			if (MasterState == CleanMyPCItemsControlState.Cleaning)
			{
				ShowPanelOnCleanCompleteGrid("CleanedWellGrid", "StopCleanGrid");
				WaitToSlide(SlideStopCleanToCleanComplete);
			}

			MasterState = CleanMyPCItemsControlState.CleaningComplete;

			if (SelfControl)
			{
				PlayCleanEndedSound();
			}

			BeamInTaskbar();

			SelfControl = false;
		}

		private void PlayCleanEndedSound()
		{
			try
			{
				if (UserSettings.Current.EnableSounds)
				{
					_player = new System.Media.SoundPlayer(@"Resources\sound_complete.wav");
					_player.Load();
					_player.Play();
				}
			}
			catch
			{
			}
		}			

		private void StartButton_Click(object sender, RoutedEventArgs e)
		{
			TryStartScan();
		}

		// slideRight = true For the case when StartScan from StopScanGrid (middle grid, left arrow button)
		public void TryStartScan(bool slideRight = false)
		{
			// Both checks treat null as checked. If the box is unchecked, the else branch checks
			// it and calls this method again, and on that second call the main branch runs.
			if (cleaner.MenuItem.CheckBox.IsChecked != false)
			{
				cleaner.MenuItem.CheckBox.IsChecked = true;
			}
			if (cleaner.MenuItem.CheckBox.IsChecked != false)
			{
				cleaner.MenuItem.Progress.Value = 0;
				var startButton = GetButton("ButtonsGrid", "ScanningButton");
				if (startButton != null)
				{
					startButton.IsEnabled = false;
				}
				_lastProgress = 0;
				// Scanning is set before the slide, so the ScanningStarted raised by StartScan
				// neither slides again nor re-runs ManualStartScan.
				MasterState = CleanMyPCItemsControlState.Scanning;
                OwnerDashboard.HideMonitorTips(true, true, true);
                OwnerDashboard.ShowTweetFeedTip();
				if (MainWindow._jumpListManager != null)
				{
					MainWindow._jumpListManager.ClearTasks();
					MainWindow._jumpListManager.AddUserTask(new Win7.JumpList.ShellLink()
					{
						Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
						Title = App.CurrentApp.Locale.StopScan,
						Category = "Tasks",
						IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
						IconIndex = -460,
						Arguments = "StopScan"
					});

					MainWindow._jumpListManager.AddUserTask(new Win7.JumpList.ShellLink { IsSeparator = true });
					MainWindow.AddMainUtilitesForUserTask();
					bool r = MainWindow._jumpListManager.Refresh();
				}

				// From StopScanGrid the panel slides right (SlidePausedToStop), otherwise left. In
				// both cases StartScan runs only after the slide completes.
				if (slideRight)
					WaitToSlide(SlidePausedToStop, StartScan);
				else
					WaitToSlide(SlideScanToStop, StartScan);
			}
			else
			{
				cleaner.MenuItem.CheckBox.IsChecked = true;
				TryStartScan(slideRight);
			}
		}

		// to show or stop scan (go from left)
		private void Storyboard_Completed(object sender, EventArgs e)
		{
			// Runs only when the slide brought in a different child. The incoming grid moves into
			// OldContent, NewContent is emptied for the next slide, and Remove clears the
			// storyboard's hold on the animated values.
			if (NewContent.Child != OldContent.Child)
			{
				// Logic to set focus where it was
				UIElement oldChild = OldContent.Child;
				UIElement newContent = NewContent.Child;
				NewContent.Child = null;
				OldContent.Child = newContent;
				_storyboard.Remove(this);

				// Focus is read before the swap settles. After a 50 ms pause the rest runs at
				// Background priority, so the new content is laid out before a button inside it is
				// focused.
				bool isFoucused = oldChild.IsKeyboardFocused || oldChild.IsKeyboardFocusWithin;
				ThreadPool.QueueUserWorkItem((w) =>
				{
					Thread.Sleep(50);
					var r = Dispatcher.Invoke(DispatcherPriority.Background, (ThreadStart)(() =>
					{
						if (isFoucused)
						{
							var buttons = FocusVisualTreeChanger.FindSubButtons(newContent, false, false);
							if (buttons.Count > 0)
							{
								buttons[0].Focus();
								Keyboard.Focus(buttons[0]);
							}
							else if (MainWindow.Current != null)
							{
								MainWindow.Current.FocusLeftListSelectedItem();
							}
						}

						// The callback runs before the event is set, so work chained to this
						// slide, such as StartScan, finishes before a queued slide may begin.
						OnStoryboardComplete();

						IsAnimationInProgress = false;
						bool set = _resetEvent.Set();
					}));
				});
			}
		}

		// ManualResetEvent instance
		ManualResetEvent _resetEvent = new ManualResetEvent(true);
		/// <summary>
		/// Set when a slide is queued or a manual start or stop handler fires. In this file it is
		/// cleared only when a slide finishes or WaitToSlide's proc starts none.
		/// </summary>
		public bool IsAnimationInProgress { get => _isAnimationInProgress; set => _isAnimationInProgress = value; }

		private void OnStoryboardComplete()
		{
			// Cleared after running, so each callback fires at most once.
			if (_onStoryBoardComplete != null)
			{
				_onStoryBoardComplete();
				_onStoryBoardComplete = null;
			}
		}

		public void Stop()
		{
			// Stops whichever of scan or clean is active. StopScan can move the phase to
			// ScanningPaused, which makes the second check false.
			if (MasterState == CleanMyPCItemsControlState.Scanning)
			{
				StopScan();
			}

			if (MasterState == CleanMyPCItemsControlState.Cleaning)
			{
				StopClean();
			}
		}

		private void StopButton_Click(object sender, RoutedEventArgs e)
		{
			StopScan();
		}

		private void CleanButton_Click(object sender, RoutedEventArgs e)
		{
            OwnerDashboard.HideMonitorTips(false, false, true);
			// Unactivated copies may clean only when the unlock helper allows it. Otherwise its
			// dialog is shown, and an activation made there is sent as an analytics event, but the
			// clean itself is not started in that branch.
			if (ActivationApp.IsActivated == false)
			{
				if (UnlockWindowsHelper.Current.CanClean())
				{
					StartClean();
				}
				else
				{
					UnlockWindowsHelper.Current.ShowBeforeClean();
					if (ActivationApp.IsActivated == true)
					{
						var ev = new Alvario.Infrastructure.GoogleAnalytics.AnalyticsEvent
						{
							IsMixPanelOnly = true,
							MixpanelEvent = Alvario.Infrastructure.MixpanelEventAnalytics.UnlockBeforeClean,
							MixpanelProperty = Alvario.Infrastructure.MixpanelPropertyAnalytics.Option,
							MixpanelValue = Alvario.Infrastructure.MixpanelValueAnalytics.BeforeClean,
						};
						Alvario.Common.GoogleAnalytics.AnalyticsTracker.Current.SendEvent(ev);
					}
				}
			}
			else
			{
				StartClean();
			}
		}

		private void ShiverActivationTip()
		{
			OwnerDashboard.ShiverActivationTip();
        }

        private void StopCleanButton_Click(object sender, RoutedEventArgs e)
		{
			StopClean();
		}

		private void SetSlideLeft()
		{
			// The i-- keeps removing index 2 until only the first two children remain. The two
			// direction timelines are then appended, so the storyboard never holds both
			// directions.
			for (int i = 2; i < _storyboard.Children.Count; i++)
			{
				_storyboard.Children.RemoveAt(i);
				i--;
			}

			_storyboard.Children.Add(this.Resources["timelineShiftOldLeft"] as Timeline);
			_storyboard.Children.Add(this.Resources["timelineShiftNewLeft"] as Timeline);
		}

		private void SetSlideRight()
		{
			for (int i = 2; i < _storyboard.Children.Count; i++)
			{
				_storyboard.Children.RemoveAt(i);
				i--;
			}

			_storyboard.Children.Add(this.Resources["timelineShiftOldRight"] as Timeline);
			_storyboard.Children.Add(this.Resources["timelineShiftNewRight"] as Timeline);
		}

		// Slides Scanning To StopScan
		private void SlideScanToStop()
		{
			// If ButtonsGrid is already showing or about to show, nothing happens.
			// NewContent.Child is then unchanged, and WaitToSlide completes the request at once.
			if ((OldContent.Child != this.Resources["ButtonsGrid"]) && (NewContent.Child != this.Resources["ButtonsGrid"]))
			{
				SetSlideLeft();

				// NOTE
				// if timeline is not set, the BRUSH animation does not work. INTERESTING !
				NewContent.Child = Resources["ButtonsGrid"] as Grid;

				_storyboard.Begin(this);

				CleanMyPC.MainControls.Dashboard.Current.HideTip();

			}
		}

		// Slides PausedToStop
		private void SlidePausedToStop()
		{
			if ((OldContent.Child != this.Resources["ButtonsGrid"]) && (NewContent.Child != this.Resources["ButtonsGrid"]))
			{
				SetSlideRight();

				// NOTE
				// if timeline is not set, the BRUSH animation does not work. INTERESTING !
				NewContent.Child = Resources["ButtonsGrid"] as Grid;

				_storyboard.Begin(this);

				CleanMyPC.MainControls.Dashboard.Current.HideTip();

			}
		}

		// Slides StopToClean
		private void SlideStopToClean()
		{
			if ((NewContent.Child != this.Resources["StopScanGrid"]) && (OldContent.Child != this.Resources["StopScanGrid"]))
			{
				this.SetSlideLeft();
				// Passes the found size, formatted by the size converter, to SetFoundAmount before
				// the grid comes in.
				this.SetFoundAmount(new Converters.SizeToStringConverter().Convert(ComputeFoundAmount(), null, null, null) as String);

				// NOTE
				// if timeline is not set, the BRUSH animation does not work. INTERESTING !
				NewContent.Child = Resources["StopScanGrid"] as Grid;

				_storyboard.Begin(this);
			}
		}

		/// <summary>
		/// Returns the target's size only if the cleaner actually scanned, otherwise 0.
		/// </summary>
		double ComputeFoundAmount()
		{
			double result = 0;
			if (cleaner.WasScanning)
			{
				result += cleaner.TargetResultInfo.Size;
			}

			return result;
		}

		/// <summary>
		/// Slides are serialized through _resetEvent, which starts signalled. A pool thread waits
		/// for it, resets it to claim the slider, stores the callback, then runs proc synchronously
		/// on the UI thread. When proc leaves NewContent.Child unchanged, no storyboard will fire,
		/// so the callback runs and the event is released here; otherwise Storyboard_Completed
		/// releases it. A second call meanwhile waits on its own pool thread.
		/// </summary>
		void WaitToSlide(ThreadStart proc, ThreadStart onComplete = null)
		{
            IsAnimationInProgress = true;
            ThreadPool.QueueUserWorkItem(w =>
			{
				//check for flag
				bool r = _resetEvent.WaitOne();
                r = _resetEvent.Reset();

                _onStoryBoardComplete = onComplete;

				// Invoke blocks this pool thread until proc has run on the UI thread. The event is
				// set again at the end of Storyboard_Completed, or here when proc started no slide.
				var res = Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)(() =>
				{
					var before = NewContent.Child;
					proc();
					if (NewContent.Child == before)
					{
						OnStoryboardComplete();
						IsAnimationInProgress = false;
						_resetEvent.Set();
					}
				}));

			});
		}

		// Slides StopCleanToStopClean (tweet social networks page)
		private void SlideCleanToStopClean()
		{
			if ((NewContent.Child != this.Resources["StopCleanGrid"]) && (OldContent.Child != this.Resources["StopCleanGrid"]))
			{
				this.SetSlideLeft();

				// The safety tip is hidden as the clean view comes in.
				HideBaloon();

				// NOTE
				// if timeline is not set, the BRUSH animation does not work. INTERESTING !
				NewContent.Child = Resources["StopCleanGrid"] as Grid;

				_storyboard.Begin(this);
			}
		}

		// Slides StopCleanToCleanComplete
		private void SlideStopCleanToCleanComplete()
		{
			if ((NewContent.Child != this.Resources["CleanedWellGrid"]) && (OldContent.Child != this.Resources["CleanedWellGrid"]))
			{
				this.SetSlideLeft();

				// NOTE
				// if timeline is not set, the BRUSH animation does not work. INTERESTING !
				NewContent.Child = Resources["CleanedWellGrid"] as Grid;

				_storyboard.Begin(this);
			}
		}

		// Slides to CleanedToTweetResult
		private void SlideCleanedToTweetResult()
		{
			if (NewContent.Child != this.Resources["TweetResultGrid"])
			{
				this.SetSlideLeft();

				// NOTE
				// if timeline is not set, the BRUSH animation does not work. INTERESTING !
				NewContent.Child = Resources["TweetResultGrid"] as Grid;

				_storyboard.Begin(this);
			}
		}

		/// <summary>
		/// Ties the indicator's value to the main progress bar, so it follows scan and clean
		/// progress.
		/// </summary>
		private void ScanProgress_Loaded(object sender, RoutedEventArgs e)
		{
			var progress = sender as DashboardProgressIndicator;

			if (progress != null)
			{
				Binding value = new Binding();
				value.Source = MainWindow.Current.myComputerMenu.Progress;
				value.Path = new PropertyPath("Value");
				var r = progress.SetBinding(DashboardProgressIndicator.ValueProperty, value);
			}
		}

		private void StartNewScanButton_Click(object sender, RoutedEventArgs e)
		{
			TryStartScan(true);
		}

		private void CleanMyPCLabel_Loaded(object sender, RoutedEventArgs e)
		{
		}

		private void StartNewScanAfterStopButton_Loaded(object sender, RoutedEventArgs e)
		{
			var label = sender as FrameworkElement;

			if (label != null)
			{
				// The label's visibility follows the main progress value through the converter.
				label.SetBinding(FrameworkElement.VisibilityProperty, new Binding()
				{
					Source = MainWindow.Current.myComputerMenu.Progress,
					Path = new PropertyPath("Value"),
					Converter = new ProgressBarValueToVisibilityConverter()
				});
			}
		}

		private bool _isAnimationInProgress = false;

		// Event
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Slides back from the right to ButtonsGrid, then resumes the scan once the slide has
		/// completed.
		/// </summary>
		public void ManualResumeScan()
		{
			WaitToSlide(SlidePausedToStop, ResumeScan);
		}

		private void ResumeScan()
		{
			var startButton = GetButton("ButtonsGrid", "ScanningButton");
			if (startButton != null)
			{
				startButton.IsEnabled = true;
			}
			// As elsewhere, only an explicitly unchecked box skips the unpause; controls are
			// disabled first so the user steers only from the slider.
			if (cleaner.MenuItem.CheckBox.IsChecked != false)
			{
				cleaner.ButtonsState.StopButtonProvider.IsEnabled = false;
				cleaner.EnableCheckBoxes(false);
				cleaner.EnableButtons(false);

				cleaner.SetPaused(false);
			}
			_resumed = true;
			_stopped = false;
			// The baseline is reset so the estimate uses only progress since the resume. For
			// example, resuming at 40 and reaching 50 after 10 s gives (60 × 10)/10 − 10 = 50 s
			// left.
			_startTime = DateTime.Now;

			_lastProgress = MainWindow.Current.myComputerMenu.Progress.Value;
			MasterState = CleanMyPCItemsControlState.Scanning;

			if (MainWindow._jumpListManager != null)
			{
				MainWindow._jumpListManager.ClearTasks();
				MainWindow._jumpListManager.AddUserTask(new Win7.JumpList.ShellLink()
				{
					Path = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
					Title = App.CurrentApp.Locale.StopScan,
					Category = "Tasks",
					IconLocation = Directory.GetCurrentDirectory() + @"\CleanMyPC.exe",
					IconIndex = -460,
					Arguments = "StopScan"
				});
				MainWindow._jumpListManager.AddUserTask(new Win7.JumpList.ShellLink { IsSeparator = true });
				MainWindow.AddMainUtilitesForUserTask();

				bool r = MainWindow._jumpListManager.Refresh();
			}

			// If the target is unselected or the cleaner is no longer scanning or paused, nothing
			// remains to resume, so the scan goes straight to the stop path.
			if (cleaner.TargetResultInfo.Delete == false || (cleaner.ScanningState != CleanMyPCItemsControlState.Scanning && cleaner.ScanningState != CleanMyPCItemsControlState.ScanningPaused))
			{
				StopScan();
			}
		}

		private void ResumeButton_Loaded(object sender, RoutedEventArgs e)
		{
			var label = sender as FrameworkElement;

			if (label != null)
			{
				// Visibility depends on both the progress value and WasSelfControlled, which
				// ScanningEnded records.
				MultiBinding visibilityBinding = new MultiBinding();
				visibilityBinding.Converter = new ProgressBarValueToVisibilityIfStoppedConverter();
				visibilityBinding.Bindings.Add(new Binding
				{
					Source = MainWindow.Current.myComputerMenu.Progress,
					Path = new PropertyPath("Value"),
				});
				visibilityBinding.Bindings.Add(new Binding
				{
					Source = this,
					Path = new PropertyPath("WasSelfControlled"),
				});
				label.SetBinding(FrameworkElement.VisibilityProperty, visibilityBinding);
			}
		}

        bool _needsToShowBaloon;

        public bool NeedsToShowBaloon { get => _needsToShowBaloon; set => _needsToShowBaloon = value; }

        public void ShowBaloon(bool fadeIn = true)
        {
            // Before loading, OwnerDashboard may not be set, so the request is deferred until
            // Slider_Loaded.
            if (!IsLoaded)
            {
                NeedsToShowBaloon = true;
                return;
            }
            OwnerDashboard.ShowItIsSafeMonitorTipBeforeClean();
        }

		private void HideBaloon()
		{
            OwnerDashboard.HideMonitorTips(true, true, true);

            // Clearing the flag stops a deferred tip from appearing after it was dismissed.
            NeedsToShowBaloon = false;
        }

		private void ResumeLabel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			HideBaloon();
			ManualResumeScan();
		}

		private void StartNewScanAfterStopLabel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			HideBaloon();
			TryStartScan(true);
		}

		CleanMyPCLabel _startNewScanLabel;

		private void StartNewScanLabel_Loaded(object sender, RoutedEventArgs e)
		{
			// Stored for ScanningEnded, which relabels this label after a scan.
			_startNewScanLabel = sender as CleanMyPCLabel;
		}

		private void ShowListLabel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			OwnerDashboard.SetCurrentViewType(Dashboard.ViewType.List);
		}

		protected virtual void RaisePropertyChanged(String propName)
		{
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot cause a null invocation.
			var x = PropertyChanged;
			if (x != null) x(this, new PropertyChangedEventArgs(propName));
		}

		private void TweetButton_Click(object sender, RoutedEventArgs e)
		{
			SocialHelper.TweetResultForLastTimeCleaned();
		}

		private void FaceBookButton_Click(object sender, RoutedEventArgs e)
		{
			SocialHelper.FacebookShareForLastTimeCleaned();
		}
	}
}
