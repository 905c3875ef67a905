/*
 * Base class for the main utility views, which keeps a static list of every constructed instance,
 * exposes the dependency properties those views share and tracks a scan state. Loading and
 * unloading attach and detach the progress of the associated MenuItem to the taskbar. Each change
 * of ScanningState notifies listeners and asks MainWindow.Current to re-check the scanning state.
 * Derived views set the state through the protected StartScan, PauseScan, ResumeScan, StopScan and
 * ScanComplete methods and override the virtual hooks, which do nothing here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CleanMyPC.Controls;
using System.ComponentModel;

namespace CleanMyPC.MainControls
{
    public class CleanMyPCItemsControl : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IList), typeof(CleanMyPCItemsControl));

        public static readonly DependencyProperty PrivateUIElementProperty =
            DependencyProperty.Register("PrivateUIElement", typeof(UIElement), typeof(CleanMyPCItemsControl),
                                        new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty TopMenuUIElementProperty =
            DependencyProperty.Register("TopMenuUIElement", typeof(UIElement), typeof(CleanMyPCItemsControl),
                                        new FrameworkPropertyMetadata(null));
        
        /// <summary>
        /// Nullable, so null is a valid third value besides true and false; the default is true.
        /// </summary>
        public static readonly DependencyProperty AllCheckedProperty =
            DependencyProperty.Register("AllChecked", typeof(bool?), typeof(CleanMyPCItemsControl),
                                        new FrameworkPropertyMetadata(true));

        /// <summary>
        /// The default provider is a single instance held in the metadata and shared by every
        /// control that never assigns its own ButtonsState.
        /// </summary>
        public static readonly DependencyProperty ButtonsStateProperty =
            DependencyProperty.Register("ButtonsState", typeof(MainWindowButtonsStateProvider), typeof(CleanMyPCItemsControl),
                                        new FrameworkPropertyMetadata(new MainWindowButtonsStateProvider()));

        public static readonly DependencyProperty MenuItemProperty =
            DependencyProperty.Register("MenuItem", typeof(UtilMenuItem), typeof(CleanMyPCItemsControl));

        public static readonly DependencyProperty HelpControlProperty =
            DependencyProperty.Register("HelpControl", typeof(Control), typeof(CleanMyPCItemsControl));

        public IList ItemsSource
        {
            get
            {
                return GetValue(ItemsSourceProperty) as IList;
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        public UIElement PrivateUIElement
        {
            get { return (UIElement)GetValue(PrivateUIElementProperty); }
            set { SetValue(PrivateUIElementProperty, value); }
        }

        public UIElement TopMenuUIElement
        {
            get { return (UIElement)GetValue(TopMenuUIElementProperty); }
            set { SetValue(TopMenuUIElementProperty, value); }
        }

        public bool? AllChecked
        {
            get { return (bool?)GetValue(AllCheckedProperty); }
            set { SetValue(AllCheckedProperty, value); }
        }

        public MainWindowButtonsStateProvider ButtonsState
        {
            get { return (MainWindowButtonsStateProvider)GetValue(ButtonsStateProperty); }
            set { SetValue(ButtonsStateProperty, value); }
        }

        public UtilMenuItem MenuItem
        {
            get { return GetValue(MenuItemProperty) as UtilMenuItem; }
            set { SetValue(MenuItemProperty, value); }
        }

        public Control HelpControl
        {
            get { return GetValue(HelpControlProperty) as Control; }
            set { SetValue(HelpControlProperty, value); }
        }

        #region Ctor, Dtor

        /// <summary>
        /// Each instance is added from the constructor and nothing here removes it, so the list
        /// holds every view created, loaded or not.
        /// </summary>
        public static readonly List<CleanMyPCItemsControl> Controls = new List<CleanMyPCItemsControl>();

        public CleanMyPCItemsControl()
        {
            // Any exception is swallowed, including the one raised when MenuItem is still null at
            // load time, so loading never fails because of taskbar progress.
            Loaded += delegate
                          {
                              try
                              {
                                  MenuItem.Progress.IsBoundToTaskbar = true;
                                  MenuItem.Progress.UpdateTaskBar();
                              }
                              catch
                              {
                              }
                          };
            // When the view leaves the tree, ScanningComplete and CleaningComplete are reset to
            // Normal, while states such as Scanning or ScanningPaused are kept. The reset happens
            // before the progress is detached, and a failure in either step is ignored.
            Unloaded += delegate
                            {
                                try
                                {
                                    if (ScanningState == CleanMyPCItemsControlState.ScanningComplete
                                        || ScanningState == CleanMyPCItemsControlState.CleaningComplete)
                                    {
                                        ScanningState = CleanMyPCItemsControlState.Normal;
                                    }

                                    MenuItem.Progress.IsBoundToTaskbar = false;
                                }
                                catch
                                {
                                }
                            };

            Controls.Add(this);
        }


        #endregion

        public virtual void Refresh()
        {
        }

        public virtual void StopProgress()
        {
        }

        public virtual bool MainWindowIsClosing()
        {
            return true;
        }

        public virtual void DoubleClickAction()
        {
        }

        public virtual void ContextMenuGeneration(ContextMenu ctxMenu)
        {
        }

        #region Scanning Control

        #region ScanningState

        public event PropertyChangedEventHandler PropertyChanged;

        private CleanMyPCItemsControlState _scanningState;
        public CleanMyPCItemsControlState ScanningState
        {
            get
            {
                return _scanningState;
            }
            set
            {
                // Assigning the current value again does nothing, so PropertyChanged and the main
                // window check run only on a real change. CheckScanningState runs after listeners
                // are notified, and any exception it throws is swallowed, including the one raised
                // when MainWindow.Current is null.
                if (_scanningState != value)
                {
                    _scanningState = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("ScanningState"));
                    }
                    try
                    {
                        MainWindow.Current.CheckScanningState();
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion

        protected virtual void StartScan()
        {
            ScanningState = CleanMyPCItemsControlState.Scanning;
        }

        protected virtual void StopScan()
        {
            ScanningState = CleanMyPCItemsControlState.Normal;
        }

        protected virtual void ScanComplete()
        {
            ScanningState = CleanMyPCItemsControlState.ScanningComplete;
        }

        protected virtual void PauseScan()
        {
            ScanningState = CleanMyPCItemsControlState.ScanningPaused;
        }

        /// <summary>
        /// Resuming sets the same Scanning state as StartScan, so listeners cannot tell a resumed
        /// scan from a new one by the state alone.
        /// </summary>
        protected virtual void ResumeScan()
        {
            ScanningState = CleanMyPCItemsControlState.Scanning;
        }

        /// <summary>
        /// Text shown before any scan result; the base returns the locale's FoundZeroKb string from
        /// App.CurrentApp.
        /// </summary>
        public virtual string GetInitialString()
        {
            return App.CurrentApp.Locale.FoundZeroKb;
        }

        public virtual void OnMenuItemPreviewKeyDown(KeyEventArgs e)
        {
            
        }

        #endregion
    }
}
