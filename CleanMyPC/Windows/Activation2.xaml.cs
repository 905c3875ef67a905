/*
 * Drives the product activation window: a dependency property holds the current screen state, and
 * its change callback applies view changes only for transitions allowed by a fixed table. A serial
 * code is entered by typing, pasting or pressing Enter, and DoActivate checks its format. Codes of
 * one kind first need a name and email, which appear when a data panel slides in. Activation then
 * runs on a background thread through ActivationApp, whose completion callback act_Complited goes
 * back to the UI dispatcher to show either the success animation or an error text. Analytics
 * events are sent when the window is shown, on button clicks and on close.
 */
using CleanMyPC.Common;
using CleanMyPC.Common.UpdateCore;
using CleanMyPC.MainControls;
using Common;
using Common.Animations;
using Common.WCFServices;
using Microsoft.Win32;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Application = System.Windows.Application;
using ComboBox = System.Windows.Controls.ComboBox;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace CleanMyPC.Windows
{ 
	/// <summary>
	/// Логика взаимодействия для Activation2.xaml
	/// </summary>
	public partial class Activation2 : CleanMyPcWindowBase
	{
		/// <summary>
		/// Filled by act_Complited just before it switches to ErrorCode; ChangeStateView copies it
		/// into the top label, so it must be assigned before the state change.
		/// </summary>
		string errorText = string.Empty;
        /// <summary>
        /// When true, a 23-character code starting with "sl92" activates as soon as it is typed or
        /// pasted, and ControlSlide(true) does nothing, so the name/email panel never slides in.
        /// </summary>
        public bool isInOfflineMode = false;
        private bool _activationSuccessful = false;

        /// <summary>
        /// Candidate invokers passed to StackTraceTasks.GetKnownInvoker in ReportShown; the result
        /// becomes the tracking query and the analytics label.
        /// </summary>
        private List<string> Activation2Invokers = new List<string> { "License2/purchaseBtn", "License2/AWEnterRegCodeLbl", "link" };

		public Activation2()
		{
			InitializeComponent();

            // The English interface gets a larger font (16) on the thank-you text.
            if (UserSettings.Current.InterfaceLanguage == "EN")
            {
                ThanksForActivation.FontSize = 16;
            }

			// FirstScreen is also the property default, and CanDoChange refuses every move into
			// FirstScreen, so this assignment applies no view changes.
			CurrentState = ActivationWindowState.FirstScreen;
            // The icon is loaded only on Windows 7 or later; any failure is swallowed so the
            // window still opens.
            if (SystemProfiler.OsVersion >= OsVersion.Windows7)
            {

                try
                {
                    var uri = new Uri(CleanMyPcResources.ApplicationIcon, UriKind.RelativeOrAbsolute);
                    this.Icon = BitmapFrame.Create(uri);
                }
                catch { }
                    
            }

			
            // Routes pastes into the serial box through OnPaste, which strips line breaks, caps
            // the length and may start activation.
            System.Windows.DataObject.AddPastingHandler(this.tBSerialCode, OnPaste);

            // отчитываемся что показали exe
            this.ReportShown();

            // при закрытии - отчитываемся
            this.Closed += (s, ee) =>
            {
                // The menu-click flag is cleared on close so it does not carry over to the next
                // time the window opens; the else branch does nothing.
                if (GoogleAnalyticsApi.ClickFromMenu)
                {
                    GoogleAnalyticsApi.ClickFromMenu = false;
                }
                else
                {
                    
                }

				// The close is reported as an open-action event labelled "close", then the tracked
				// screen is reset to None.
				AnalyticsTracker.Current.SendEvent(CategoryAnalytics.ScrBuyProduct, ActionAnalytics.ActionOpen, label: "close");
				AnalyticsTracker.Current.SendScreen(ScreensAnalytics.None, true);
            };
		}

		/// <summary>
		/// Every screen switch in this class goes through this property; ChangeStateView runs after
		/// the new value is already stored, so a refused transition still changes CurrentState but
		/// leaves the controls as they were.
		/// </summary>
		public static DependencyProperty CurrentStateProperty = DependencyProperty.Register("CurrentState",
			typeof(ActivationWindowState),
			typeof(Activation2),
			new FrameworkPropertyMetadata(ActivationWindowState.FirstScreen, new PropertyChangedCallback(ChangeStateView)));

		public ActivationWindowState CurrentState
		{
			get { return (ActivationWindowState)GetValue(CurrentStateProperty); }
			set { SetValue(CurrentStateProperty, value); }
		}

		/// <summary>
		/// Incremented in act_Complited on a low-internet-timeout result; its change callback does
		/// nothing with the window.
		/// </summary>
		public static readonly DependencyProperty ErrorCountProperty =
			DependencyProperty.Register("ErrorCount", typeof(int), typeof(Activation2),
			new PropertyMetadata(0, OnErrorCountChanged));
		public int ErrorCount
		{
			get { return (int)GetValue(ErrorCountProperty); }
			set { SetValue(ErrorCountProperty, value); }
		}

		private static void OnErrorCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var window = d as Activation2;
			if (window != null)
			{
			}
		}

        /// <summary>
        /// Sends the activation-screen tracking call with the number of whole days since install,
        /// then the analytics event and screen.
        /// </summary>
        private void ReportShown()
        {
            string querry = StackTraceTasks.GetKnownInvoker(Activation2Invokers);

            //дата запуска устанавливалась не у всех пользователей, делаем защищаемся
            string days = "1";
            // If the install date is missing, "1" is sent. Otherwise the days are truncated: an
            // install 2.7 days ago gives TotalDays 2.7, which becomes 2.
            if (UserSettings.CMPInstallDate.HasValue)
                days = ((int)(DateTime.Now - UserSettings.CMPInstallDate.Value).TotalDays).ToString();

            int daysInt = -1;
            // The number is formatted and parsed back; if the parse failed, -1 is sent instead.
            bool success = int.TryParse(days, out daysInt);

            InternetHelper.SendTrack(InternetHelper.TrackType.activate, 0, querry, success ? daysInt : -1);

            // Cleared each time the window is shown; the entry handlers set it to true.
            tryEnter = false;
            // отправляем статистику
            AnalyticsTracker.Current.SendEvent(CategoryAnalytics.ScrBuyProduct, ActionAnalytics.ActionOpen, label: querry);
            AnalyticsTracker.Current.SendScreen(ScreensAnalytics.ScrBuyProduct, false);
        }

        /// <summary>
        /// Transition table: FirstScreen is never re-entered. EnteringNumber follows FirstScreen or
        /// Activating. Activating follows EnteringNumber or ErrorCode. ErrorCode and SuccessCode
        /// follow only Activating. For example, ErrorCode to EnteringNumber is refused, while
        /// ErrorCode to Activating is allowed.
        /// </summary>
        private static bool CanDoChange(ActivationWindowState oldVal, ActivationWindowState newVal)
		{
			switch (newVal)
			{
				case ActivationWindowState.FirstScreen: return false;
				case ActivationWindowState.EnteringNumber: return oldVal == ActivationWindowState.FirstScreen || oldVal == ActivationWindowState.Activating;
				case ActivationWindowState.Activating: return oldVal == ActivationWindowState.EnteringNumber || oldVal == ActivationWindowState.ErrorCode;
				case ActivationWindowState.ErrorCode: return oldVal == ActivationWindowState.Activating;
				case ActivationWindowState.SuccessCode: return oldVal == ActivationWindowState.Activating;
				default: return false;
			}
		}

		/// <summary>
		/// Reshapes the window for the new state, but only when CanDoChange accepts the old-to-new
		/// pair; the value itself has already changed either way.
		/// </summary>
		private static void ChangeStateView(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			Activation2 wnd = sender as Activation2;
			if (wnd != null)
			{
				if (CanDoChange((ActivationWindowState)e.OldValue, (ActivationWindowState)e.NewValue))
				{
					switch ((ActivationWindowState)e.NewValue)
					{
						// Entry screen: restores normal colours and the prompt text, swaps the
						// first panel for the entry panel, hides the progress indicator, enables
						// all inputs and focuses the serial box.
						case ActivationWindowState.EnteringNumber:
							wnd.tBSerialCode.Foreground = Brushes.Black;
                            wnd.tBSerialCode.BorderBrush = new BrushConverter().ConvertFromString(CMPColor.ElementBounds) as Brush;
                            wnd.topTextLbl.FontSize = 14;
                            wnd.topTextLbl.Text = App.CurrentApp.Locale.AWEnterRegCodeText;
							wnd.topTextLbl.Foreground = new BrushConverter().ConvertFromString(CMPColor.BlueText) as Brush;
							wnd.topTextLbl.FontWeight = FontWeights.Normal;

							wnd.FirstScreen.Visibility = Visibility.Collapsed;
							wnd.EnteringNumber.Visibility = Visibility.Visible;
							wnd.animPrgrs.Visibility = Visibility.Hidden;
							wnd.tBSerialCode.IsEnabled = true;
                            wnd.tBEmail.IsEnabled = true;
                            wnd.tBName.IsEnabled = true;
                            wnd.activationBtn.Content = App.CurrentApp.Locale.Activate;
							wnd.activationBtn.IsEnabled = true;
							bool focWaitCodeResult = wnd.tBSerialCode.Focus();
							break;

						// Locks the three inputs and the button and shows progress while a worker
						// thread runs the activation.
						case ActivationWindowState.Activating:
							wnd.tBSerialCode.IsEnabled = false;
							wnd.tBEmail.IsEnabled = false;
							wnd.tBName.IsEnabled = false;
							wnd.animPrgrs.Visibility = Visibility.Visible;
							wnd.activationBtn.Content = App.CurrentApp.Locale.PleaseWait;
							wnd.activationBtn.IsEnabled = false;
							break;

						// Shows errorText in bold red, colours the serial box red and re-enables
						// the inputs so the user can correct the code and retry.
						case ActivationWindowState.ErrorCode:
							wnd.animPrgrs.Visibility = Visibility.Hidden;
                            wnd.topTextLbl.FontSize = 11;
                            wnd.topTextLbl.Text = wnd.errorText;
							wnd.topTextLbl.FontWeight = FontWeights.Bold;
							wnd.topTextLbl.Foreground = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
							wnd.tBSerialCode.BorderBrush = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
							wnd.tBSerialCode.Foreground = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
							wnd.tBSerialCode.IsEnabled = true;
                            wnd.tBEmail.IsEnabled = true;
                            wnd.tBName.IsEnabled = true;
                            wnd.activationBtn.Content = App.CurrentApp.Locale.Activate;
							wnd.activationBtn.IsEnabled = true;
							bool focErrorResult = wnd.tBSerialCode.Focus();
							break;

						// Hides the entry panel and title, fades the smile in with the
						// "smileAnimation" resource, and chains "monitorDownFadeIn" once that
						// storyboard completes.
						case ActivationWindowState.SuccessCode:
							wnd.EnteringNumber.Visibility = Visibility.Collapsed;
							wnd.titleLbl.Visibility = Visibility.Collapsed;
							Storyboard storyCode = new Storyboard();
							storyCode.Children.Add(wnd.Resources["smileAnimation"] as Timeline);
							wnd.smile.Opacity = 0;
							wnd.smile.Visibility = Visibility.Visible;
                            storyCode.Completed += (s, ee) =>
                            {
                                Storyboard story = new Storyboard();
                                story.Children.Add(wnd.Resources["monitorDownFadeIn"] as Timeline);
                                story.Begin(wnd);
                            };
							storyCode.Begin(wnd);
							wnd.SuccessCode.Visibility = Visibility.Visible;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Set to true when the user chooses to enter a code and reset to false in ReportShown.
		/// </summary>
		bool tryEnter = false;
		/// <summary>
		/// Opens the purchase page in the browser; if the launch fails, a message is shown over the
		/// application's main window. It is static and needs no window instance.
		/// </summary>
		public static void ByLicense()
		{
            if (!HelpfulClass.SafeStartBrowserLink(UserSettings.Current.BuyLicenseKeyPage))
            {
                MessageManager.ShowMessage(MessageTypes.DefaultBrowserIsNotSet, System.Windows.Application.Current.MainWindow);
            }
                
		}

        /// <summary>
        /// Filled by CheckName and CheckEmail and passed to ActivateCore for codes that need owner
        /// data.
        /// </summary>
        string _firstName = string.Empty;
        string _lastName = string.Empty;
        string _email = string.Empty;

        /// <summary>
        /// Ключик проверен. Обрабатываем.
        /// </summary>
        private void act_Complited(ActivationEventArgs e)
        {
            if (e.Activated)	// успешно, переключаемся на экран подтверждения
            {
                // On success, the completion is tracked and the activation report is sent on its
                // own thread, so this callback does not wait on the network.
                InternetHelper.SendTrack(InternetHelper.TrackType.activationComplete);

                // шлем каждый раз после успешной активации
                Thread t = new Thread(() =>
                {
                    ActivationAppServiceAsCallback.SendReportActivated();
                });
                t.Start();

                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)(() =>
                {
                    // Hiding the dashboard offer and monitor tips is best effort; any exception is
                    // swallowed so the success screen still appears.
                    try
                    {
                        if (Dashboard.Current != null)
                        {
                            Dashboard.Current.HideOffer();
                        }
                    }
                    catch { }
                    try
                    {
                        if (Dashboard.Current != null && Dashboard.Current.AfterCleanActivationMonitorTip.IsVisible)
                        {
                            Dashboard.Current.HideMonitorTips(true, true, true);
                        }
                    }
                    catch { }
                    // Fades dialForm and Step3 to opacity 0 over 300 ms. SuccessCode is set only
                    // when the storyboard completes, and that transition is accepted only from
                    // Activating.
                    Storyboard story = new Storyboard();
                    DoubleAnimation anim = new DoubleAnimation(0, new System.Windows.Duration(TimeSpan.FromMilliseconds(300)));

                    Storyboard.SetTargetProperty(anim, new PropertyPath(OpacityProperty));
                    story.Children.Add(anim);
                    story.Completed += (ss, ee) =>
                    {
                        CurrentState = ActivationWindowState.SuccessCode;
                        if (!_activationSuccessful)
                        {
                            _activationSuccessful = true;
                        }
                        
                    };

                    dialForm.BeginStoryboard(story);
                    Step3.BeginStoryboard(story);
                }));
			}
			else
			{
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)(() =>
                {
                    // These two result codes carry their own message text in e.Message; the
                    // timeout case also bumps ErrorCount.
                    if (e.ActivationError == (int)ActivationResults.NomalError || e.ActivationError == (int)ActivationResults.WarningLowInternetTimeout)
                    {
                        if (e.ActivationError == (int)ActivationResults.WarningLowInternetTimeout)
                            ErrorCount = ErrorCount + 1;


                        // The message is encoded from UTF-16 to UTF-8 bytes and decoded back to a
                        // string. For well-formed text this gives the same characters; only
                        // invalid surrogates would be replaced.
                        Encoding w1251 = Encoding.UTF8;
                        Encoding unicode = Encoding.Unicode;

                        // перекодируем 
                        byte[] unicodeBytes = unicode.GetBytes(e.Message);
                        byte[] w1251Bytes = Encoding.Convert(unicode, w1251, unicodeBytes);

                        // перекодируем в string
                        var w1251Chars = new char[w1251.GetCharCount(w1251Bytes, 0, w1251Bytes.Length)];
                        w1251.GetChars(w1251Bytes, 0, w1251Bytes.Length, w1251Chars, 0);
                        string fImPatHsTr = new string(w1251Chars);

                        errorText = fImPatHsTr;
                    }
                    else
                    {
                        // Other result codes index the localized error list from 1. For example,
                        // result 3 reads ActivationErrors[2], and any Values fill its format
                        // placeholders.
                        errorText = App.CurrentApp.Locale.ActivationErrors[(int)e.ActivationError - 1];
                        if (e.Values != null)
                            errorText = string.Format(errorText, e.Values);
                    }
                    // The callback accepts this switch only while the window is in Activating.
                    CurrentState = ActivationWindowState.ErrorCode;
                }));
                
			}
		}

		/// <summary>
		/// The email is lower-cased and trimmed before matching _emailRegex. On a match it is
		/// stored in _email and the error styling is cleared; otherwise the box turns red and the
		/// invalid-email text is shown. An empty string already fails the regex.
		/// </summary>
		private bool CheckEmail(string email)
		{
            email = email.ToLower().Trim();
            if (_emailRegex.IsMatch(email) && !string.IsNullOrEmpty(email))
            {
                tBEmail.Foreground = Brushes.Black;
                tBEmail.BorderBrush = new BrushConverter().ConvertFromString(CMPColor.ElementBounds) as Brush;
                emailErrorLbl.Visibility = Visibility.Hidden;
                _email = email;
                return true;
            }
            else
            {
                tBEmail.BorderBrush = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
                tBEmail.Foreground = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
                emailErrorLbl.Text = App.CurrentApp.Locale.InvalidEmail;
                emailErrorLbl.Visibility = Visibility.Visible;
                return false;
            }
		}

        /// <summary>
        /// Needs at least two space-separated pieces made only of letters. Empty pieces from double
        /// spaces are skipped. _firstName gets the first non-empty piece and _lastName the last
        /// one, both lower-cased. For example, "John  Smith Doe" gives "john" and "doe", while
        /// "John" or "J0hn Smith" fails.
        /// </summary>
        private bool CheckName(string name)
        {
            name = name.ToLower().Trim();
            if (string.IsNullOrEmpty(name))
            {
                tBName.BorderBrush = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
                 tBName.Foreground = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
                nameErrorLbl.Text = App.CurrentApp.Locale.InvalidName;
                nameErrorLbl.Visibility = Visibility.Visible;
                return false;
            }
            // The split is on single spaces only, so tabs or other whitespace remain inside a
            // piece and fail the letter test.
            var names = name.Split(' ');
            if (names.Length < 2)
            {
                tBName.BorderBrush = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
                tBName.Foreground = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
                nameErrorLbl.Text = App.CurrentApp.Locale.InvalidName;
                nameErrorLbl.Visibility = Visibility.Visible;
                return false;
            }

            int i = 0;
            foreach (var nm in names)
            {
                var nmd = nm.Trim();
                foreach (var c in nmd)
                {
                    if (!char.IsLetter(c))
                    {
                        tBName.BorderBrush = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
                        tBName.Foreground = new BrushConverter().ConvertFromString(CMPColor.RedText) as Brush;
                        nameErrorLbl.Text = App.CurrentApp.Locale.InvalidName;
                        nameErrorLbl.Visibility = Visibility.Visible;
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(nmd))
                {
                    // The first non-empty piece sets i to 1 and falls into the next test, so it
                    // fills _lastName too. Each later non-empty piece overwrites _lastName.
                    if (i == 0)
                    {
                        _firstName = nmd;
                        i ++;
                    }
                    if (i == 1)
                        _lastName = nmd;
                }
            }
            
            tBName.Foreground = Brushes.Black;
            tBName.BorderBrush = new BrushConverter().ConvertFromString(CMPColor.ElementBounds) as Brush;
            nameErrorLbl.Visibility = Visibility.Hidden;
            return true;
        }

        public void DoActivate()
        {
            
			// The code is lower-cased and trimmed. A fixed literal is then swapped for another
			// fixed literal before any checks run.
			string serialCode = tBSerialCode.Text.ToLower().Trim();

            if (serialCode.ToLower() == "sleo-5df1-4518-8a38-53c04a4bee7e")
            {
                serialCode = "50b182-8c5836-37bde9-95d4c5-52b5b6-3444e1-sau";
            }
            // Activating is entered before validation, so a format error below can move to
            // ErrorCode, which is allowed only from Activating.
            CurrentState = ActivationWindowState.Activating;
			// Accepted formats are a code containing "-sau" together with "-nor", "-ozu" or
			// "-uky", or with 'u' third from the end, or else an "sl92" code of exactly 23
			// characters. Anything else ends with the serial-number error.
			if (!(serialCode.IndexOf("-sau") >= 0 && (serialCode.IndexOf("-nor") >= 0 || serialCode.IndexOf("-ozu") >= 0 || serialCode.IndexOf("-uky") >= 0 ||
                serialCode.Length <= 3 || serialCode[serialCode.Length - 3] == 'u')))
            {
                if (!serialCode.ToLower().StartsWith("sl92")) 
                {
                    act_Complited(new ActivationEventArgs(false, App.CurrentApp.Locale.ErrorSerialNumber));
                    return;
                }
                else
                {
                    if (serialCode.Length != 23)
                    {
                        act_Complited(new ActivationEventArgs(false, App.CurrentApp.Locale.ErrorSerialNumber));
                        return;
                    }
				}
            }

            // Codes ending in "-uky", or those ActivationApp.ChechEndsWithUKey accepts, need a
            // name and email. The state returns to EnteringNumber (allowed from Activating) to
            // unlock the inputs. The first attempt only slides the data panel in and stops there,
            // so the user must press Activate again once the fields are filled.
            if (serialCode.EndsWith("-uky") || ActivationApp.ChechEndsWithUKey(serialCode))
            {
                CurrentState = ActivationWindowState.EnteringNumber;
                if (boxData.Opacity == 0)
                {
                    ControlSlide(true);
                    return;
                }
                if (!CheckName(tBName.Text))
                {
                    tBName.Focus();
                    return;
                }
                if (!CheckEmail(tBEmail.Text))
                {
                    tBEmail.Focus();
                    return;
                }
            }
            else
            {
                // Other codes slide the panel back out if a previous code had shown it.
                if (boxData.Opacity != 0)
                    ControlSlide(false);
            }
            CurrentState = ActivationWindowState.Activating;
            // The callback is assigned before the thread starts, so the worker's completion is
            // routed to act_Complited.
            ActivationApp.ActivationCompleted = act_Complited;

            // The code goes to the worker as its argument, while the name and email come from the
            // fields set during validation. "sl92" codes first wait 200 to 299 ms, because
            // Random.Next excludes its upper bound.
            Thread t = new Thread(new ParameterizedThreadStart((obj) =>
            {
                Random r = new Random();
                if (obj.ToString().ToLower().StartsWith("sl92"))
                    Thread.Sleep(r.Next(200, 300));

                // Owner-data codes pass the stored name, email and true; all other codes pass
                // nulls and false.
                if (serialCode.EndsWith("-uky") || ActivationApp.ChechEndsWithUKey(serialCode))
                    ActivationApp.ActivateCore(obj.ToString(), _firstName, _lastName, _email, true);
                else
			ActivationApp.ActivateCore(obj.ToString(), null, null, null, false);
			}));
			t.Start(serialCode);
		}

		/// <summary>
		/// Opens the purchase page and also switches to code entry, so the window is ready when the
		/// user returns with a code.
		/// </summary>
		private void purchaseBtn_Click(object sender, RoutedEventArgs e)
		{
			ByLicense();
			CurrentState = ActivationWindowState.EnteringNumber;
			tryEnter = true;

			AnalyticsTracker.Current.SendEvent(CategoryAnalytics.ScrBuyProduct, ActionAnalytics.ActionOpen, label: "purchaseBtn");
		}

        private void AWEnterRegCodeLbl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CurrentState = ActivationWindowState.EnteringNumber;
            tryEnter = true;

			AnalyticsTracker.Current.SendEvent(CategoryAnalytics.ScrBuyProduct, ActionAnalytics.ActionOpen, label: "AWEnterRegCodeLbl");
        }

		private void activationBtn_Click(object sender, RoutedEventArgs e)
		{
            DoActivate();
		}

		/// <summary>
		/// Enter in the serial box starts activation, just like the button.
		/// </summary>
		private void tBSerialCode_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
				DoActivate();
		}

		/// <summary>
		/// After an error, editing the code restores the normal prompt and colours while
		/// CurrentState stays ErrorCode. In the entry state, a code that already has the full
		/// online format, or equals the fixed literal, activates without a click.
		/// </summary>
		private void tBSerialCode_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (CurrentState == ActivationWindowState.ErrorCode)
			{
				tBSerialCode.Foreground = Brushes.Black;
                tBSerialCode.BorderBrush = new BrushConverter().ConvertFromString(CMPColor.ElementBounds) as Brush;
                topTextLbl.FontSize = 14;
                topTextLbl.Text = App.CurrentApp.Locale.AWEnterRegCodeText;
                topTextLbl.Foreground = new BrushConverter().ConvertFromString(CMPColor.BlueText) as Brush;
				topTextLbl.FontWeight = FontWeights.Normal;
			}
			if (CurrentState == ActivationWindowState.EnteringNumber)
			{
				// This check reads the 'u' third from the end only when the text is longer than 3
				// characters, so short text cannot index out of range.
				if ((tBSerialCode.Text.ToLower().IndexOf("-sau") >= 0 && (tBSerialCode.Text.ToLower().IndexOf("-nor") >= 0 ||
                    tBSerialCode.Text.ToLower().IndexOf("-ozu") >= 0 || tBSerialCode.Text.ToLower().IndexOf("-uky") >= 0 ||
                    (tBSerialCode.Text.Length > 3 && tBSerialCode.Text.ToLower()[tBSerialCode.Text.ToLower().Length - 3] == 'u'))) ||
                    tBSerialCode.Text.ToLower() == "sleo-5df1-4518-8a38-53c04a4bee7e")
				{
					DoActivate();
				}
            }
            // In offline mode, a 23-character "sl92" code activates as soon as it is complete.
            if (isInOfflineMode)
            {
                if (tBSerialCode.Text.ToLower().StartsWith("sl92") && tBSerialCode.Text.Length == 23)
                    DoActivate();
            }
        }

		/// <summary>
		/// Both directions use 400 ms CircleEase animations. Showing moves the monitor up by its
		/// own height, shifts the title, prompt and serial box to new margins, then waits 400 ms
		/// before fading boxData in and focusing the name box.
		/// </summary>
		private void ControlSlide(bool show)
		{
			int t = 400;
			if (show)
			{
                // In offline mode the panel never opens, so owner-data codes return early from
                // DoActivate without collecting a name.
                if (isInOfflineMode)
                    return;

                monitor.CreateAnimationList(this, true)
                    .EasingMarginSlideTo(t, 0, -monitor.Height, 0, 0, new CircleEase() { EasingMode = EasingMode.EaseInOut })
                    .Begin();

                titleLbl.CreateAnimationList(this, true)
                    .EasingMarginSlideTo(t, 0, 20, 0, 0, new CircleEase() { EasingMode = EasingMode.EaseInOut })
					.Begin();

                topTextLbl.CreateAnimationList(this, true)
                    .EasingMarginSlideTo(t, 0, 0, 0, 143, new CircleEase() { EasingMode = EasingMode.EaseInOut })
					.Begin();

                serialBoxSP.CreateAnimationList(this, true)
                    .EasingMarginSlideTo(t, 31, 0, 0, 100, new CircleEase() { EasingMode = EasingMode.EaseInOut })
					.Begin();

				boxData.Visibility = Visibility.Visible;
				boxData.CreateAnimationList(this, true)
                    .Wait(t)
                    .EasingFadeIn(t, new CircleEase() { EasingMode = EasingMode.EaseInOut })
					.BeginSequential((s, e) =>
				{
					tBName.Focus();
				});
			}
            else
            {
                // Hiding runs the other way round: the panel fades out first, and only when that
                // finishes do the four elements slide back to their resting margins (monitor top
                // -83, title 105, prompt bottom 45, serial box bottom 0).
                boxData.CreateAnimationList(this, true)
                    .EasingFadeOut(t, new CircleEase() { EasingMode = EasingMode.EaseInOut })
                    .Begin((s, e) =>
                    {
                        monitor.CreateAnimationList(this, true)
                            .EasingMarginSlideTo(t, 0, -83, 0, 0, new CircleEase() { EasingMode = EasingMode.EaseInOut })
                            .Begin();

                        titleLbl.CreateAnimationList(this, true)
                            .EasingMarginSlideTo(t, 0, 105, 0, 0, new CircleEase() { EasingMode = EasingMode.EaseInOut })
                            .Begin();

                        topTextLbl.CreateAnimationList(this, true)
                            .EasingMarginSlideTo(t, 0, 0, 0, 45, new CircleEase() { EasingMode = EasingMode.EaseInOut })
                            .Begin();
                        
                        serialBoxSP.CreateAnimationList(this, true)
                            .EasingMarginSlideTo(t, 31, 0, 0, 0, new CircleEase() { EasingMode = EasingMode.EaseInOut })
                            .Begin();
                    });
            }
		}

		/// <summary>
		/// Replaces the default paste with cleaned text. "ab\r\ncd" becomes "abcd", and text longer
		/// than 50 characters keeps only its first 50.
		/// </summary>
		private void OnPaste(object sender, DataObjectPastingEventArgs e)
		{
			if (e.SourceDataObject.GetDataPresent(System.Windows.DataFormats.Text, true))
			{
				string text = e.SourceDataObject.GetData(System.Windows.DataFormats.Text) as string;
				text = text.Replace("\r", "").Replace("\n", "");
				if (text.Length > 50)
					text = text.Substring(0, 50);
				// The default paste is cancelled and the text is assigned directly. This raises
				// TextChanged, whose own checks run before the ones below.
				e.CancelCommand();
				tBSerialCode.Text = text;
				// Unlike the TextChanged check, this one also accepts text of 3 characters or
				// fewer and the fixed literal, then activates immediately.
				if ((tBSerialCode.Text.ToLower().IndexOf("-sau") >= 0 && (tBSerialCode.Text.ToLower().IndexOf("-nor") >= 0 ||
                    tBSerialCode.Text.ToLower().IndexOf("-ozu") >= 0 || tBSerialCode.Text.ToLower().IndexOf("-uky") >= 0 ||
                    tBSerialCode.Text.Length <= 3 || tBSerialCode.Text.ToLower()[tBSerialCode.Text.ToLower().Length - 3] == 'u')) ||
                    tBSerialCode.Text.ToLower() == "sleo-5df1-4518-8a38-53c04a4bee7e")
				{
					DoActivate();
				}
				if (isInOfflineMode)
				{
					if (tBSerialCode.Text.ToLower().StartsWith("sl92") && tBSerialCode.Text.Length == 23)
						DoActivate();
				}
			}
		}

		/// <summary>
		/// Reports the same "purchaseBtn" label as the purchase button.
		/// </summary>
		private void getOnline_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			ByLicense();

			AnalyticsTracker.Current.SendEvent(CategoryAnalytics.ScrBuyProduct, ActionAnalytics.ActionOpen, label: "purchaseBtn");
		}

		private void offlineActivation_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
		}

        static Regex _emailRegex = new Regex(@"^[a-z0-9._%\-+]+@(?:[a-z0-9-]+\.)+[a-z]{2,4}$", RegexOptions.IgnoreCase);

		/// <summary>
		/// Each of these buttons only calls the matching SocialHelper method.
		/// </summary>
		private void TweetFollowButton_Click(object sender, RoutedEventArgs e)
		{
			SocialHelper.TwitterFollow();
		}

		private void FasebookButton_Click(object sender, RoutedEventArgs e)
		{
			SocialHelper.FacebookLike();
		}

		private void IUTButton_Click(object sender, RoutedEventArgs e)
		{

		}

        /// <summary>
        /// Escape closes the window. On the first screen, Enter or Space opens the purchase page
        /// and logs the same event as the purchase button. The state check still runs after Close.
        /// </summary>
        private void CleanMyPcWindowBase_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
            if (CurrentState == ActivationWindowState.FirstScreen)
            {
                if (e.Key == Key.Return || e.Key == Key.Space)
                {
                    ByLicense();

					AnalyticsTracker.Current.SendEvent(CategoryAnalytics.ScrBuyProduct, ActionAnalytics.ActionOpen, label: "purchaseBtn");
                }
            }
        }
    }
}
