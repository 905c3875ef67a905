/*
 * Drives the modal dialog that limits cleaning during the trial. Check, UpdateValue and UpdateText
 * each call a counter delegate with a tag and an amount. The delegate is looked up in the
 * activation framework, or else taken from UnlockWindowsHelper. They compare the returned Item2
 * with a fixed threshold to set IsCanClean, and Check and UpdateText also choose the TryFreeText
 * shown by the view. ShowBeforeClean and ShowAfterClean refresh that state and open the dialog
 * only when IsCanClean is false. Check runs at construction and again whenever the activation
 * state changes after the dialog has been created.
 */
using CleanMyPC.View;
using CleanMyPC.Windows;
using DevMateKit.DMActivation.API;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using System;
using System.Windows;
using System.Windows.Input;

namespace CleanMyPC.ViewModel
{
    public class UnlockWindowsViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null until the first Show. It is replaced there once the previous window is no
        /// longer visible, and being non-null lets activation changes trigger Check.
        /// </summary>
        private UnlockWindowsView _window;

        private string _tryFreeText;
        public string TryFreeText
        {
            get
            {
                return this._tryFreeText;
            }
            set
            {
                this._tryFreeText = value;
                base.RaisePropertyChanged("TryFreeText");
            }
        }

        private string _tryFreeTextSecond;
        public string TryFreeTextSecond
        {
            get
            {
                return this._tryFreeTextSecond;
            }
            set
            {
                this._tryFreeTextSecond = value;
                base.RaisePropertyChanged("TryFreeTextSecond");
            }
        }

        private ICommand _buttonCloseCommand;
        public ICommand ButtonCloseCommand
        {
            get
            {
                return this._buttonCloseCommand;
            }
        }

        private ICommand _closeWindowCommand;
        public ICommand CloseWindowCommand
        {
            get
            {
                return this._closeWindowCommand;
            }
        }

        /// <summary>
        /// Only a counter result with Item2 other than -1 changes this value. When the delegate is
        /// missing, returns null or throws, the previous value stays, which is false before any
        /// successful check.
        /// </summary>
        public bool IsCanClean { get; internal set; }

        public bool IsBeforeClean { get; internal set; }

        /// <summary>
        /// Check runs here so that IsCanClean and both texts are filled before the first
        /// ShowBeforeClean or ShowAfterClean.
        /// </summary>
        public UnlockWindowsViewModel()
        {
            this._buttonCloseCommand = new CommandModel(new Action<object>(this.CloseCommand));
            this._closeWindowCommand = new CommandModel(new Action<object>(this.CloseWindowsCommand));
            ActivationApp.IsActivatedContainer.PropertyChanged += CurrentApp_PropertyChanged;
            Check();
        }

        void CurrentApp_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Recheck on a change of the licence state only after the dialog has been created at
            // least once.
            if (e.PropertyName == "Value")
            {
                if (this._window != null)
                    Check();
            }
        }

        /// <summary>
        /// Passes the amount to the counter and updates only IsCanClean and TryFreeTextSecond,
        /// never TryFreeText. The long is narrowed to int, so amounts above int.MaxValue do not
        /// reach the counter unchanged. Any exception is swallowed.
        /// </summary>
        internal void UpdateValue(long value)
        {
            try
            {
                TryFreeTextSecond = App.CurrentApp.Locale.TryFreeTextSecond;
                // The as-cast yields null when the framework has no delegate under that id or has
                // one of another signature, and then TrialCounter is used. If that is null too,
                // nothing else happens.
                var ca = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>> ?? Common.UnlockWindowsHelper.Current.TrialCounter;
                if (ca != null)
                {
                    var tt = ca.Invoke("pb2", (int)value);

                    if (tt != null)
                    {
                        //tt.Item1 XML или Null или ошибка
                        //tt.Item2 установленный дебаг поинт или -1 если не 		установлен, либо установлен неверный.
                        if (tt != null)
                        {
                            if (tt.Item2 != -1)
                            {       // Точка останова была установлена.
                                // Any Item2 below the threshold, for example 0, allows cleaning; a
                                // value equal to the threshold or above it blocks cleaning.
                                if (tt.Item2 < 524288000)
                                {
                                    IsCanClean = true;
                                }
                                else
                                {
                                    IsCanClean = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// The unlock dialog is closed before the activation window opens, so the two modal windows
        /// are never stacked. Activation2 then opens modally over MainWindow.Current in the
        /// number-entry state.
        /// </summary>
        public void IHaveOnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CloseWindowsCommand(sender);
            AnalyticsTracker.Current.SendEvent(CategoryAnalytics.Access, ActionAnalytics.More, "UnlockWindows", null, StartAppType.Undefined);
           
            Activation2 w = new Activation2();
            w.Owner = MainWindow.Current;
            w.CurrentState = ActivationWindowState.EnteringNumber;
            w.ShowDialog();
        }

        public void HandleIHaveOnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the routed event handled stops it from reaching handlers higher in the
            // element tree.
            e.Handled = true;
        }

        public void ShowAfterClean()
        {
            // IsBeforeClean must be set before UpdateText, because the text chosen for a blocked
            // state depends on it.
            IsBeforeClean = false;
            UpdateText();
            if (!IsCanClean)
            {
                Show();
            }
        }

        public void ShowBeforeClean()
        {
            IsBeforeClean = true;
            UpdateText();
            if (!IsCanClean)
            {
                Show();
            }
        }

        /// <summary>
        /// Builds a new view when none exists or when the previous one is no longer visible, since
        /// a closed WPF window cannot be shown again. It then positions the view over its
        /// MainWindow owner and blocks in ShowDialog.
        /// </summary>
        private void Show()
        {
            if (this._window == null)
            {
                this._window = new UnlockWindowsView();
                this._window.DataContext = this;
                this._window.Owner = App.Current.MainWindow;
            }
            else if (!this._window.IsVisible)
            {
                this._window = new UnlockWindowsView();
                this._window.DataContext = this;
                this._window.Owner = App.Current.MainWindow;
            }
            
            if (this._window != null)
            {
                MainWindow window = this._window.Owner as MainWindow;
                if (window != null)
                {
                    System.Drawing.Rectangle rect = this.getWindowRectangle(window);
                    // Centres the dialog over the control area to the right of the left panel. For
                    // example, rect.Left 100, panel width 200, control width 800 and dialog width
                    // 400 give 100 + 200 + (400 - 200) = 500.
                    this._window.Left = rect.Left + window.GetLeftPanelWidth() + ((window.GetControlWidth()) / 2 - this._window.Width / 2);
                    // The top edge sits a quarter of the owner's actual height below the owner's
                    // top.
                    this._window.Top = rect.Top + window.ActualHeight / 4;
                }
            }
            this._window.ShowDialog();
        }

        /// <summary>
        /// Returns the owner's bounds in WPF units. A maximized window's Left and Top do not
        /// describe where it is on screen, so the working area of its screen is used instead.
        /// </summary>
        private System.Drawing.Rectangle getWindowRectangle(Window w)
        {
            if (w.WindowState == WindowState.Maximized)
            {
                IntPtr windowHandle = new System.Windows.Interop.WindowInteropHelper(w).Handle;
                var sc = System.Windows.Forms.Screen.FromHandle(windowHandle);

                var dpi = 1.0;
                using (System.Drawing.Graphics grfx =
                          System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    float dpiX = grfx.DpiX;
                    float dpiY = grfx.DpiY;
                    // Converts screen pixels to device-independent units using the horizontal DPI
                    // for both axes. At 144 DPI the factor is 96/144, about 0.667, so a
                    // 1920-pixel-wide working area becomes 1280.
                    dpi = 96 / grfx.DpiX;
                }

                return new System.Drawing.Rectangle(Convert.ToInt32(sc.WorkingArea.X * dpi),
                    Convert.ToInt32(sc.WorkingArea.Y * dpi),
                    Convert.ToInt32(sc.WorkingArea.Width * dpi),
                    Convert.ToInt32(sc.WorkingArea.Height * dpi));
            }
            else
            {
                // Fractional positions and sizes are truncated to whole units.
                return new System.Drawing.Rectangle((int)w.Left, (int)w.Top, (int)w.ActualWidth, (int)w.ActualHeight);
            }
        }

        /// <summary>
        /// Queries the counter with amount 0. When cleaning is blocked, it picks TryFreeTextAfter
        /// before a clean, or TryFreeText formatted with the threshold size after one. When
        /// cleaning is allowed, TryFreeText keeps its last value.
        /// </summary>
        private void UpdateText()
        {
            try
            {
                TryFreeTextSecond = App.CurrentApp.Locale.TryFreeTextSecond;
                var ca = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>> ?? Common.UnlockWindowsHelper.Current.TrialCounter;
                if (ca != null)
                {
                    var tt = ca.Invoke("pb2", 0);

                    if (tt != null)
                    {
                        //tt.Item1 XML или Null или ошибка
                        //tt.Item2 установленный дебаг поинт или -1 если не 		установлен, либо установлен неверный.
                        if (tt != null)
                        {
                            if (tt.Item2 != -1)
                            {       // Точка останова была установлена.
                                if (tt.Item2 < 524288000)
                                {
                                    IsCanClean = true;
                                }
                                else
                                {
                                    IsCanClean = false;
                                    if (IsBeforeClean)
                                    {
                                        TryFreeText = App.CurrentApp.Locale.TryFreeTextAfter;
                                    }
                                    else
                                    {
                                        CleanMyPC.Converters.SizeToStringConverter conv = new CleanMyPC.Converters.SizeToStringConverter();
                                        // The threshold goes through the same size converter the
                                        // view uses, so the message shows it as a readable size.
                                        object v = conv.Convert(524288000, null, null, null);
                                        TryFreeText = string.Format(App.CurrentApp.Locale.TryFreeText, v);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        private void CloseCommand(object obj)
        {
        }

        private void CloseWindowsCommand(object obj)
        {
            // The reference is kept after closing, and Show replaces it because the closed window
            // is no longer visible.
            if (this._window != null)
            {
                this._window.Close();
            }
        }

        /// <summary>
        /// Queries the counter with the given amount, which is 0 by default. When allowed, the text
        /// shows the returned Item2 as a size; when blocked, it shows TryFreeTextAfter. Failures
        /// leave the properties unchanged.
        /// </summary>
        private void Check(int value = 0)
        {
            try
            {
                TryFreeTextSecond = App.CurrentApp.Locale.TryFreeTextSecond;
                var ca = ActivationFramework.Current.FindDelegate(7790994) as Func<string, int, Tuple<string, int>> ?? Common.UnlockWindowsHelper.Current.TrialCounter;
                if (ca != null)
                {
                    var tt = ca.Invoke("pb2", value);

                    if (tt != null)
                    {
                        //tt.Item1 XML или Null или ошибка
                        //tt.Item2 установленный дебаг поинт или -1 если не 		установлен, либо установлен неверный.
                        if (tt != null)
                        {
                            if (tt.Item2 != -1)
                            {       // Точка останова была установлена.
                                if (tt.Item2 < 524288000)
                                {
                                    IsCanClean = true;
                                    CleanMyPC.Converters.SizeToStringConverter conv = new CleanMyPC.Converters.SizeToStringConverter();
                                    object v = conv.Convert(tt.Item2, null, null, null);
                                    TryFreeText = string.Format(App.CurrentApp.Locale.TryFreeText, v);
                                }
                                else
                                {
                                    IsCanClean = false;
                                    TryFreeText = App.CurrentApp.Locale.TryFreeTextAfter;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                
            }
        }
    }
}
