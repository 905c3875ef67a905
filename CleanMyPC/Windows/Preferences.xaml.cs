/*
 * Runs the preferences dialog, in which every edit goes to cloned "TempCurrent" copies of the user
 * and reminder settings rather than to the live objects. OK copies the temporary user settings
 * back into Current and saves them, then sends command code 128 to the configured Windows service.
 * It saves reminder settings only when a reminder toggle raised the changed flag. Closing without
 * OK restores the interface language captured at construction. Tab changes resize the main grid to
 * the selected tab's content. The converters at the end map recycle-size values to slider indices
 * and labels, and fold several bools into one checkbox state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Common;
using Common.Animations;
using CleanMyPC.Windows;
using CleanMyPC.Common;
using Microsoft.Win32;
using System.ServiceProcess;
using Microsoft.Practices.Unity;
using CleanMyPC.Common.UpdateCore;
using CleanMyPC.Converters;
using CleanMyPC.Methods;
using CleanMyPC.Updates;
using Alvario.Common;
using Alvario.Common.RegistryUtilities;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using DevMateKit.DMUpdates.API;
using ReminderSystem.Reminders;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// Interaction logic for Preferences.xaml
    /// </summary>
    public partial class Preferences : CleanMyPcWindowBase
    {
        /// <summary>
        /// Replaced by GetLanguages with the temporary settings' own list, so the empty list
        /// created here only lives until then.
        /// </summary>
        private List<LocaleViewModel> languages = new List<LocaleViewModel>();
        /// <summary>
        /// Maps language codes to display names; PrefWindow_ContentRendered indexes it with the
        /// current interface language, which throws if that code is not a key.
        /// </summary>
        private readonly Dictionary<string, string> languageList = new Dictionary<string, string>
        {
            {"en", "English"},
            {"ru", "Русский"},
            {"de", "Deutsch"},
            {"es", "Español"},
            {"fr", "Français"},
            {"it", "Italiano"},
            {"ja", "日本語"},
            {"ko", "한국어"},
            {"nl", "Platt"},
            {"pt", "Português"},
            {"sv", "Svenska"},
        };

        /// <summary>
        /// Interface language as it was when the window opened; the Closing handler writes it back
        /// unless OK was pressed.
        /// </summary>
        private string currentLanguage;
        /// <summary>
        /// Set only by OK; while false, the Closing handler reverts any language change.
        /// </summary>
        private bool doNotSaveLanguage = false;
        /// <summary>
        /// Only touched in the Closing handler, which sets Cancel on it when it is not null.
        /// </summary>
        private Updater _upd;

        /// <summary>
        /// The settings are cloned before InitializeComponent, and GetLanguages and the reminder
        /// list then read those clones, so nothing reaches the live settings until OK.
        /// </summary>
        public Preferences()
        {
            currentLanguage = UserSettings.Current.InterfaceLanguage;
            // Clone(null) gives a detached copy; btnOk_Click later calls Clone with Current as the
            // argument and then saves Current.
            UserSettings.TempCurrent = UserSettings.Current.Clone(null);
            ReminderSettingsGhost.TempCurrent = ReminderSettingsGhost.Current.Clone();
            // Reset per window so a reminder save happens only if a toggle fires in this session.
            ReminderSettingsGhost.TempCurrentChanged = false;
            InitializeComponent();

            // On Windows 8 and later the window icon is loaded from a pack resource; any load
            // failure is swallowed and the default icon stays.
            if (SystemProfiler.OsVersion >= OsVersion.Windows8)
            {
                try
                {
                    Uri iconUri = new Uri("pack://application:,,,/package_2/" + "brushes/32X32.ico", UriKind.RelativeOrAbsolute);
                    Icon = BitmapFrame.Create(iconUri);
                }
                catch
                {
                }
            }
            GetLanguages();
            listBox1.ItemsSource = languages;

            lBReminderTypeSettings.ItemsSource = ReminderSettingsGhost.TempCurrent.TypedSettings;
            // The inverting converter makes the checkbox checked when IsDisabledByUser is false on
            // the temporary popup settings.
            var binding = new Binding("IsDisabledByUser");
            binding.Converter = new BoolToInvertedBoolConverter();
            cbReminderPopupSettings.DataContext = ReminderSettingsGhost.TempCurrent.PopupsSettings;
            var be = cbReminderPopupSettings.SetBinding(CheckBox.IsCheckedProperty, binding);
            // Hidden rather than Collapsed, so the checkbox keeps its layout space when the
            // distributor is "obtaBex".
            cbReminderPopupSettings.Visibility = UserSettings.Current.Distributor == "obtaBex" ? Visibility.Hidden : Visibility.Visible;
            // Only this constructor sends the Settings screen analytics on close.
            Closed += (s, e) =>
            {
                AnalyticsTracker.Current.SendScreen(ScreensAnalytics.Settings);
            };
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but it preselects a tab, and it neither
        /// binds the popup checkbox nor registers the Closed analytics handler.
        /// </summary>
        public Preferences(int selectedTabIndex)
        {
            currentLanguage = UserSettings.Current.InterfaceLanguage;
            UserSettings.TempCurrent = UserSettings.Current.Clone(null);
            ReminderSettingsGhost.TempCurrent = ReminderSettingsGhost.Current.Clone();
            ReminderSettingsGhost.TempCurrentChanged = false;
            InitializeComponent();

            if (SystemProfiler.OsVersion >= OsVersion.Windows8)
            {
                try
                {
                    Uri iconUri = new Uri("pack://application:,,,/package_2/" + "brushes/32X32.ico", UriKind.RelativeOrAbsolute);
                    Icon = BitmapFrame.Create(iconUri);
                }
                catch
                {
                }
            }
            GetLanguages();
            listBox1.ItemsSource = languages;

            lBReminderTypeSettings.ItemsSource = ReminderSettingsGhost.TempCurrent.TypedSettings;
            // Changing the index raises SelectionChanged, which counts toward the threshold in
            // tabCtrlMain_SelectionChanged.
            tabCtrlMain.SelectedIndex = selectedTabIndex;
            cbReminderPopupSettings.Visibility = UserSettings.Current.Distributor == "obtaBex" ? Visibility.Hidden : Visibility.Visible;
        }

        public Dictionary<string, string> LanguageList
        {
            get { return languageList; }
        }

        /// <summary>
        /// Clear empties the list the field held before; the field then points at the very list
        /// inside the temporary settings, so checkbox edits land there.
        /// </summary>
        private void GetLanguages()
        {
            languages.Clear();
            languages = UserSettings.TempCurrent.LanguageSettings;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Set before DialogResult closes the window, so the Closing handler keeps the newly
            // chosen language.
            doNotSaveLanguage = true;

            // Copies the temporary settings into Current; the returned value is not used, and
            // Current is what gets saved.
            var currentSettings = UserSettings.TempCurrent.Clone(UserSettings.Current);
            UserSettings.Current.Save();
            try
            {
                // Any failure, such as the service being absent or stopped, is swallowed so OK
                // still completes.
                ServiceController sc = new ServiceController(Config.ServiceName);
                sc.ExecuteCommand(128);
            }
            catch
            {
            }


            // Only the IsDisabledByUser flags move from the temporary copy into the live reminder
            // settings; the save result is ignored.
            if (ReminderSettingsGhost.TempCurrentChanged)
            {
                var settings = ReminderSettingsGhost.Current;
                ReminderSettingsGhost.CopyIsDisabledByUser(ReminderSettingsGhost.TempCurrent, settings);
                bool res = settings.Save();
            }

            // Setting DialogResult closes the modal window and raises the Closing handler.
            DialogResult = true;
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            DevMateCmpc.Current.CheckUpdates();
            RunUpdateWindow();
        }

        void RunUpdateWindow()
        {
            // Reads the "guidComp" value from HKLM under the software key and application name;
            // read errors are logged, and a missing or empty value becomes "0".
            RegistryHelper reg = new RegistryHelper();
            RegistryKey rkOldUpdStorage = null;
            string guidComp = string.Empty;
            try
            {
                rkOldUpdStorage = reg.rkHKLM.OpenSubKey(Path.Combine(Config.SofwareKeyName, Config.ApplicationName), true);
                if (rkOldUpdStorage != null)
                    guidComp = Convert.ToString(rkOldUpdStorage.GetValue("guidComp"));
            }
            catch (Exception)
            {
                Logger.Log(DateTime.Now, "Preferences::btnCheckUpdate_Click");
            }
            if (string.IsNullOrEmpty(guidComp)) guidComp = "0";
            // With no stored value the arguments become "install /quiet 0 id!!!".
            DMUpdatesFrameworkSettings.UpdateArguments = string.Format("install /quiet {0} id!!!", guidComp);
            // The pre-start action and the window's callback both point at InstallUpdate, so
            // starting the updater shuts this application down.
            DMUpdatesFrameworkSettings.ActionBeforeStartUpdater = () => InstallUpdate();
            var uw = new DMUpdatesWindow(null, InstallUpdate, null);
            uw.BigIconSource = new BitmapImage(new Uri("pack://application:,,,/package_images/" + "prefs/Attention_128.png"));
            var res = uw.ShowDialog();
        }

        void InstallUpdate()
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// The UI work is marshalled through the Dispatcher because the handler touches controls.
        /// Anything other than a true ConnectionExists shows the no-internet message; otherwise it
        /// shows the server-connection message.
        /// </summary>
        private void upd_UpdateError(object sender, InternetEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                  new System.Threading.ThreadStart(delegate
                                  {
                                      btnUpdate.Visibility = Visibility.Visible;
                                      ipiUpdating.Visibility = Visibility.Collapsed;
                                      if (e.ConnectionExists != true)
                                      {
                                          MessageManager.ShowMessage(MessageTypes.CantUpdateNoInternet, App.CurrentApp.MainWindow);
                                      }
                                      else
                                      {
                                          MessageManager.ShowMessage(MessageTypes.CantUpdateNoConnectionToServer, App.CurrentApp.MainWindow);
                                      }
                                  }));
        }

        private void upd_CheckUpdatesComplete(object sender, EventArgs e)
        {
            // Both copies get the date; otherwise pressing OK would overwrite Current's new date
            // with the older value still held in TempCurrent.
            UserSettings.TempCurrent.PrivacyLastCheckDate = DateTime.Now;
            UserSettings.Current.PrivacyLastCheckDate = DateTime.Now;

            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                  new System.Threading.ThreadStart(delegate
                                  {
                                      btnUpdate.Visibility = Visibility.Visible;
                                      ipiUpdating.Visibility = Visibility.Collapsed;
                                  }));
        }

        private void btnManageBlackList_Click(object sender, RoutedEventArgs e)
        {
            BlackListWindow bw = new BlackListWindow();
            bw.Owner = this;
            bw.ShowDialog();
        }

        /// <summary>
        /// An empty gray list only gets an informational message; otherwise the user must confirm,
        /// then the list is cleared, written to its XML path and success is reported.
        /// </summary>
        private void btnResetGrayList_Click(object sender, RoutedEventArgs e)
        {
            if (UserLists.Current.GrayList.Count == 0)
            {
                MessageManager.ShowMessage(MessageTypes.GrayListAlreadyIsEmpty, this);
            }
            else if (MessageManager.ShowMessage(MessageTypes.ReallyResetGrayList, this))
            {
                UserLists.Current.GrayList.Clear();
                XmlParser<UserLists>.SaveObject(UserLists.Current, UserLists.PathToSave);
                MessageManager.ShowMessage(MessageTypes.GrayListHasBeenSuccessfullyCleaned, this);
            }
        }

        private void CleanMyPcWindowBase_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Reverts the interface language whenever it changed and OK was not the way out (Escape,
        /// Cancel or the close button).
        /// </summary>
        private void CleanMyPcWindowBase_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (UserSettings.Current.InterfaceLanguage != currentLanguage && doNotSaveLanguage == false)
                UserSettings.Current.InterfaceLanguage = currentLanguage;

            if (_upd != null)
            {
                _upd.Cancel = true;
            }
        }

        /// <summary>
        /// Space toggles the selected language, but only when the entry is enabled.
        /// </summary>
        private void listBox1_KeyDown(object sender, KeyEventArgs e)
        {
            //need to check for enabled because don't handle other langs will cause an exception
            var settings = listBox1.SelectedItem as LocaleViewModel;
            if (e.Key == Key.Space && settings != null && settings.IsEnabled)
            {
                settings.IsChecked = !settings.IsChecked;
            }
        }

        /// <summary>
        /// Unchecking the system language needs confirmation; declining re-checks the box, which
        /// raises Checked rather than Unchecked, so it does not recurse. Exceptions from a sender
        /// or context of an unexpected type are swallowed.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                var checkBox = sender as CheckBox;
                var context = checkBox.DataContext as LocaleViewModel;
                // don't allow user to uncheck the system language
                if (context.IsSystemLang)
                {
                    if (!MessageManager.ShowMessage(MessageTypes.UncheckSystemLanguage, MainWindow.Current, context.DisplayName))
                    {
                        checkBox.IsChecked = true;
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Any toggle marks the reminder settings as changed, even one that returns to the original
        /// value.
        /// </summary>
        private void DisabledByUserChanged(object sender, RoutedEventArgs e)
        {
            ReminderSettingsGhost.TempCurrentChanged = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Counts every SelectionChanged that reaches the tab control, including ones bubbling up
        /// from the list and combo boxes inside and the synthetic one posted by
        /// PrefWindow_DataContextChanged.
        /// </summary>
        int selectionChangedCount = 0;

        /// <summary>
        /// The first two events are skipped; the initial height is set without animation by
        /// PrefWindow_ContentRendered. Bubbled events whose first added item is not a TabItem
        /// return at the null check.
        /// </summary>
        private void tabCtrlMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            selectionChangedCount = selectionChangedCount + 1;
            if (selectionChangedCount > 2)
            {
                var tabItem = e.AddedItems[0] as TabItem;
                if (tabItem == null) return;

                SetRequiredTabHeight(tabItem);
            }
        }

        /// <summary>
        /// Target height is the tab content's Height plus 80, plus 25 more when the headers' summed
        /// width exceeds the control width by over 15. Example: content 300, headers 520 in a
        /// 480-wide control, and 520 &gt; 495, so the height becomes 405.
        /// </summary>
        private void SetRequiredTabHeight(TabItem selectedItem, bool animate = true)
        {
            var framework = selectedItem.Content as FrameworkElement;
            if (framework == null) return;

            double totalWidth = 0;
            foreach (TabItem tab in tabCtrlMain.Items)
            {
                totalWidth += tab.ActualWidth;
            }
            double additional = 0;
            if (totalWidth > tabCtrlMain.ActualWidth + 15)
                additional = 25;
            // resize window
            if (animate)
            {
                // Animated path: builds an animation list on mainGrid that slides its height to
                // the target.
                var tl = mainGrid.CreateAnimationList(this, true)
                  .LinearSizeSlideTo(250, height: framework.Height + 80 + additional);

                tl.Begin();
            }
            else
            {
                mainGrid.Height = framework.Height + 80 + additional;
            }
        }

        /// <summary>
        /// Re-evaluates the popup checkbox visibility, then posts, at Render priority, a synthetic
        /// selection change whose added item is the currently selected tab.
        /// </summary>
        private void PrefWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (tabCtrlMain != null)
            {
                cbReminderPopupSettings.Visibility = UserSettings.Current.Distributor == "obtaBex" ? Visibility.Hidden : Visibility.Visible;
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                    tabCtrlMain_SelectionChanged(sender, new SelectionChangedEventArgs(Selector.SelectionChangedEvent, new List<TabItem>(), new List<TabItem>() { (tabCtrlMain.SelectedItem as TabItem) }))));
            }
        }

        /// <summary>
        /// Sizes the grid for the initial tab without animation, then refreshes the language
        /// combo's SelectedValue from its source before setting its text from LanguageList.
        /// </summary>
        private void PrefWindow_ContentRendered(object sender, EventArgs e)
        {
            if (tabCtrlMain != null && tabCtrlMain.SelectedItem is TabItem)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                                                                                SetRequiredTabHeight(tabCtrlMain.SelectedItem as TabItem, false)));
            }
            langCBox.GetBindingExpression(Selector.SelectedValueProperty).UpdateTarget();
            langCBox.Text = LanguageList[UserSettings.Current.InterfaceLanguage];
        }
    }

    /// <summary>
    /// Convert returns true only if every value is a bool and all are true; an empty array gives
    /// true, and any non-bool value makes the cast throw and gives false. ConvertBack pushes the
    /// one bool to every source, or leaves nulls if the value is not a bool.
    /// </summary>
    sealed class AutomaticCleanupSettingsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var arr = new bool[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    arr[i] = (bool)values[i];
                }
                switch (values.Length)
                {
                    default:
                        bool chb = true;
                        foreach (bool val in arr)
                        {
                            chb &= val;
                        }
                        return chb;
                }
            }
            catch
            {
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    CultureInfo culture)
        {
            var res = new object[targetTypes.Length];
            try
            {
                var chb = (bool)value;
                for (int i = 0; i < res.Length; i++)
                {
                    res[i] = chb;
                }
            }
            catch
            {
            }
            return res;
        }
    }

    /// <summary>
    /// Convert turns a size into the nearest slider index via FindClosestValueSliderIndex;
    /// ConvertBack turns an index into the SliderSteps entry. Non-numeric input or an index outside
    /// SliderSteps yields 0.
    /// </summary>
    internal sealed class RecycledSizeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            try
            {
                var val = System.Convert.ToInt64(value);
                return UserSettings.FindClosestValueSliderIndex(val);
            }
            catch
            {
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            try
            {
                var val = System.Convert.ToInt32(value);
                return UserSettings.SliderSteps[val];
            }
            catch
            {
                return 0;
            }
        }

        #endregion
    }

    /// <summary>
    /// The input is a slider index. It is turned back into a step size through
    /// RecycledSizeConverter.ConvertBack.
    /// </summary>
    internal sealed class RecycledSizeToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        private static SizeToStringConverter _sizeToStringConverter = new SizeToStringConverter();
        private static RecycledSizeConverter _sizeConverter = new RecycledSizeConverter();

        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            try
            {
                var val =
                    System.Convert.ToInt64(_sizeConverter.ConvertBack(value, null, null, null));
                // A step size of 0 shows the localized Off label; any other size is formatted by
                // SizeToStringConverter, and any failure yields an empty string.
                if (val == 0) return App.CurrentApp.Locale.Off;
                return _sizeToStringConverter.Convert(val, null, null, null);
              
            }
            catch
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // Display-only converter; there is no conversion back from the label.
            throw new NotSupportedException();
        }

        #endregion
    }



}
