/*
 * Runs an activation window through WPF bindings. It picks which step to show, checks the typed
 * key, user name and e-mail through IDataErrorInfo, and runs each activation attempt on a
 * background thread. Every edit of the key goes through the ActiavtionCode setter: the value is
 * validated, a second pattern switches the form between standard and upgrade (name and e-mail)
 * input, and a third pattern starts an attempt at once. TryActivation either calls Activate, or
 * sets pressEnter and re-raises change events so the indexer pushes the broken rule into the info
 * line. Activate registers ActComplited as the completion callback on ActivationApp, and that
 * callback updates the step, info text and analytics. WindowLoaded throws for any step other than
 * EnterCode, Activation and ActivationCompleted; SetNewWindows, through Refresh, moves the other
 * handled steps into those.
 */
#region using directives

using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CleanMyPC.Common;
using CleanMyPC.Controls;
using Common;
using Common.WCFServices;
using DevMateKit.DMActivation.API;
using Alvario.Common;
using Alvario.Common.Activation;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Link;
using Alvario.Common.WCF;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.GoogleAnalytics;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.WCF.ActivationWCF;
using DevMateKit.DMActivation;

#endregion

namespace CleanMyPC.ViewModel
{
    public class UniversalActivationViewModel : ViewModelBase, IUniversalActivationViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Only one activation thread at a time can run the ActivateCore block, even when a
        /// replaced thread is still inside it.
        /// </summary>
        private readonly object lockActiavtion = new object();
        /// <summary>
        /// Largest number of characters of AutorunAppName shown before it is cut; the constructor
        /// sets it to 30.
        /// </summary>
        private readonly int trimLimit;
        /// <summary>
        /// Holds broken rules keyed by property name. The Validation* methods fill it, and
        /// TryActivation and the indexer read it.
        /// </summary>
        private readonly ValidationHandler validationHandler = new ValidationHandler();

        private string actiavtionCode;
        private ICommand activateCommand;
        private string activationDescription;
        private ActivationKeyType activationKeyWindowsType;
        private string autorunAppName;
        private double availableMyComputerClean;
        private double availableRegistryClean;
        private ICommand closeCommand;
        /// <summary>
        /// CloseClickCommand closes this window; the field stays null until WindowLoaded receives a
        /// Window as sender.
        /// </summary>
        private Window currentWindow; //Get from Loaded Event
        private ICommand enterKeyCommand;
        /// <summary>
        /// Label attached to every analytics event sent from this window; SetNewWindows sets it.
        /// </summary>
        private string eventLabel;
        private ICommand facebookCommand;

        private ICommand goToStoreCommand;
        private string infoText;
        private bool isDisableEnable;
        private bool isEnterCodeTextBoxFocused;
        private bool isError;
        private bool isShowErrorLeanMore;
        private bool isUserMailTextBoxFocused;
        private bool isUserNameTextBoxFocused;
        private ICommand learnMoreCommand;
        private double limitMyComputerClean;
        private double limitRegistryClean;
        private string onlineStoreButtonText;
        private string onlineStoreDescriptionText;
        /// <summary>
        /// TryActivation sets this when validation fails, so the next indexer read reports the
        /// error even while its box has focus. The indexer then clears it.
        /// </summary>
        private bool pressEnter;
        private bool runDoneActivationAnimation;
        private bool runEnterKeyAnimation;
        private bool runFirstStartAnimation;
        private bool runGoNormalKeyAnimation;
        private bool runGoUksKeyAnimation;
        private bool runStartAnimation;
        /// <summary>
        /// Lets the activation result analytics event go out at most once per view model instance.
        /// </summary>
        private bool sendActivate; 
        /// <summary>
        /// The current background attempt. Activate aborts it before starting a new one.
        /// </summary>
        private Thread tryActivationThread;
        private ICommand tweeterCommand;
        private UniversalActivationStep universalActivationWindowsStep;
        private UniversalActivationTime universalActivationWindowsTime;
        private UniversalActivationType universalActivationWindowsType;
        private string userMail;
        private string userName;
        /// <summary>
        /// True while an attempt is pending. CanActivateCommand disables ActivateCommand while it
        /// is set, and ActComplited and SetEnterCode reset it.
        /// </summary>
        private bool waitToActivation;
        /// <summary>
        /// A three-digit prefix from a fixed pair, a hyphen and four digits. There are no anchors,
        /// so the pattern matches anywhere in the text. A match starts an attempt directly from the
        /// ActiavtionCode setter.
        /// </summary>
        private static readonly Regex CodeOdrRegex = new Regex(@"(584|586)-(\d\d\d\d)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Pattern for a well-formed standard key. It has three alternatives: a numeric prefix and
        /// a second group, each from a fixed list, followed by four groups of four digits; a letter
        /// prefix with three groups of four digits; and another letter prefix with four groups.
        /// Letter case is ignored.
        /// </summary>
        private static readonly Regex CodeRegex = new Regex(@"(190|157|680|696|628)-(0897|4751|1993|2002|2004|2007|2008|2009|2010|3142|2080|2103)-(\d\d\d\d)-(\d\d\d\d)-(\d\d\d\d)-(\d\d\d\d)|(FEA)-(\d\d\d\d)-(\d\d\d\d)-(\d\d\d\d)|(EXV)-(\d\d\d\d)-(\d\d\d\d)-(\d\d\d\d)-(\d\d\d\d)$", RegexOptions.IgnoreCase);
        /// <summary>
        /// Upgrade key form: a prefix from a fixed list, then four groups of four digits. On a
        /// match, CheckUserActiavtionCode switches to name and e-mail input, and OnPaste holds back
        /// the automatic attempt because those fields are still empty.
        /// </summary>
        private static readonly Regex CodeUksRegex = new Regex(@"(257|258|692)-(\d\d\d\d)-(\d\d\d\d)-(\d\d\d\d)-(\d\d\d\d)$", RegexOptions.IgnoreCase);
        /// <summary>
        /// \A and \Z anchor the check to the whole string. It allows a local part of dot-separated
        /// atoms and domain labels that do not start or end with a hyphen.
        /// </summary>
        private static readonly Regex MailRegex = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
        /// <summary>
        /// Not anchored, so one ASCII letter or digit anywhere is enough. For example, "-Jo-"
        /// passes because "Jo" matches.
        /// </summary>
        private static readonly Regex NameRegex = new Regex(@"([a-z]|[0-9])+", RegexOptions.IgnoreCase);

        /// <summary>
        /// Wires each command to its handler; only ActivateCommand gets a CanExecute predicate.
        /// SetOnlineStoretext then fills in the default, non-limit store texts.
        /// </summary>
        public UniversalActivationViewModel()
        {
            trimLimit = 30;
            ActivateCommand = new CommandModel(ActivateClickCommand, CanActivateCommand);
            CloseCommand = new CommandModel(CloseClickCommand);
            EnterKeyCommand = new CommandModel(EnterKeyClickCommand);
            FacebookCommand = new CommandModel(Facebook_onClick);
            GoToStoreCommand = new CommandModel(GoToStoreClickCommand);
            LearnMoreCommand = new CommandModel(LearnMoreClickCommand);
            TweeterCommand = new CommandModel(Tweeter_onClick);
            SetOnlineStoretext();
        }

        #region Properties

        public string ActiavtionCode
        {
            get { return actiavtionCode; }
            set
            {
                actiavtionCode = value;

                RaisePropertyChanged(() => ActiavtionCode);

                // Validation runs before the pattern checks, so an attempt started by
                // CheckOdrActiavtionCode sees the rule state for the new value.
                ValidationActiavtionCode();
                CheckUserActiavtionCode();
                CheckOdrActiavtionCode();
                // Each edit replaces any earlier error or server message in the info line with the
                // default prompt, and hides the learn-more link.
                SetInfoTex(App.CurrentApp.Locale.IfYouHave);
            }
        }

        public ICommand ActivateCommand
        {
            get { return activateCommand; }
            set
            {
                activateCommand = value;
                RaisePropertyChanged(() => ActivateCommand);
            }
        }

        public string ActivationDescription
        {
            get { return activationDescription; }
            set
            {
                activationDescription = value;
                RaisePropertyChanged(() => ActivationDescription);
            }
        }

        public ActivationKeyType ActivationKeyWindowsType
        {
            get { return activationKeyWindowsType; }
            set
            {
                activationKeyWindowsType = value;
                RaisePropertyChanged(() => ActivationKeyWindowsType);
            }
        }

        /// <summary>
        /// The getter returns a shortened copy and the field keeps the full name.
        /// </summary>
        public string AutorunAppName
        {
            get
            {
                // With the limit of 30, a 40-character name comes back as its first 30 characters
                // plus "...", 33 characters in all. Null and short names are returned unchanged.
                if (autorunAppName != null)
                    if (autorunAppName.Length > trimLimit)
                        return autorunAppName.Substring(0, trimLimit) + "...";
                return autorunAppName;
            }
            set
            {
                autorunAppName = value;
                RaisePropertyChanged(() => AutorunAppName);
            }
        }

        public double AvailableMyComputerClean
        {
            get { return availableMyComputerClean; }
            set
            {
                availableMyComputerClean = value;
                RaisePropertyChanged(() => AvailableMyComputerClean);
            }
        }

        public double AvailableRegistryClean
        {
            get { return availableRegistryClean; }
            set
            {
                availableRegistryClean = value;
                RaisePropertyChanged(() => AvailableRegistryClean);
            }
        }

        public ICommand CloseCommand
        {
            get { return closeCommand; }
            set
            {
                closeCommand = value;
                RaisePropertyChanged(() => CloseCommand);
            }
        }

        public ScreensAnalytics CurrentScreensAnalytics { get; set; }

        public ICommand EnterKeyCommand
        {
            get { return enterKeyCommand; }
            set
            {
                enterKeyCommand = value;
                RaisePropertyChanged(() => EnterKeyCommand);
            }
        }

        /// <summary>
        /// Object-level IDataErrorInfo message. Errors are reported per property through the
        /// indexer.
        /// </summary>
        public string Error { get; }

        public ICommand FacebookCommand
        {
            get { return facebookCommand; }
            set
            {
                facebookCommand = value;
                RaisePropertyChanged(() => FacebookCommand);
            }
        }

        public ICommand GoToStoreCommand
        {
            get { return goToStoreCommand; }
            set
            {
                goToStoreCommand = value;
                RaisePropertyChanged(() => GoToStoreCommand);
            }
        }

        public string InfoText
        {
            get { return infoText; }
            set
            {
                infoText = value;
                RaisePropertyChanged(() => InfoText);
            }
        }

        public bool IsDisableEnable
        {
            get { return isDisableEnable; }
            set
            {
                isDisableEnable = value;
                RaisePropertyChanged(() => IsDisableEnable);
            }
        }

        /// <summary>
        /// Setting the value it already holds first raises a change with false, then with the
        /// value. Bound views therefore see a change each time; setting true while already true
        /// raises false and then true.
        /// </summary>
        public bool IsEnterCodeTextBoxFocused
        {
            get { return isEnterCodeTextBoxFocused; }
            set
            {
                if (isEnterCodeTextBoxFocused == value)
                {
                    isEnterCodeTextBoxFocused = false;
                    RaisePropertyChanged(() => IsEnterCodeTextBoxFocused);
                }
                isEnterCodeTextBoxFocused = value;
                RaisePropertyChanged(() => IsEnterCodeTextBoxFocused);
            }
        }

        public bool IsError
        {
            get { return isError; }
            set
            {
                isError = value;
                RaisePropertyChanged(() => IsError);
            }
        }

        public bool IsShowErrorLeanMore
        {
            get { return isShowErrorLeanMore; }
            set
            {
                isShowErrorLeanMore = value;
                RaisePropertyChanged(() => IsShowErrorLeanMore);
            }
        }

        /// <summary>
        /// Same re-raise pattern as IsEnterCodeTextBoxFocused: setting the same value again goes
        /// through false before it is applied.
        /// </summary>
        public bool IsUserMailTextBoxFocused
        {
            get { return isUserMailTextBoxFocused; }
            set
            {
                if (isUserMailTextBoxFocused == value)
                {
                    isUserMailTextBoxFocused = false;
                    RaisePropertyChanged(() => IsUserMailTextBoxFocused);
                }
                isUserMailTextBoxFocused = value;
                RaisePropertyChanged(() => IsUserMailTextBoxFocused);
            }
        }

        /// <summary>
        /// Same re-raise pattern as IsEnterCodeTextBoxFocused for the user name box.
        /// </summary>
        public bool IsUserNameTextBoxFocused
        {
            get { return isUserNameTextBoxFocused; }
            set
            {
                if (isUserNameTextBoxFocused == value)
                {
                    isUserNameTextBoxFocused = false;
                    RaisePropertyChanged(() => IsUserNameTextBoxFocused);
                }
                isUserNameTextBoxFocused = value;
                RaisePropertyChanged(() => IsUserNameTextBoxFocused);
            }
        }

        public ICommand LearnMoreCommand
        {
            get { return learnMoreCommand; }
            set
            {
                learnMoreCommand = value;
                RaisePropertyChanged(() => LearnMoreCommand);
            }
        }

        public double LimitMyComputerClean
        {
            get { return limitMyComputerClean; }
            set
            {
                limitMyComputerClean = value;
                RaisePropertyChanged(() => LimitMyComputerClean);
            }
        }

        public double LimitRegistryClean
        {
            get { return limitRegistryClean; }
            set
            {
                limitRegistryClean = value;
                RaisePropertyChanged(() => LimitRegistryClean);
            }
        }

        public string OnlineStoreButtonText
        {
            get { return onlineStoreButtonText; }
            set
            {
                if (onlineStoreButtonText != value)
                {
                    onlineStoreButtonText = value;
                    RaisePropertyChanged(() => OnlineStoreButtonText);
                }
            }
        }

        public string OnlineStoreDescriptionText
        {
            get { return onlineStoreDescriptionText; }
            set
            {
                if (onlineStoreDescriptionText != value)
                {
                    onlineStoreDescriptionText = value;
                    RaisePropertyChanged(() => OnlineStoreDescriptionText);
                }
            }
        }

        public bool RunDoneActivationAnimation
        {
            get { return runDoneActivationAnimation; }
            set
            {
                runDoneActivationAnimation = value;
                RaisePropertyChanged(() => RunDoneActivationAnimation);
            }
        }

        public bool RunEnterKeyAnimation
        {
            get { return runEnterKeyAnimation; }
            set
            {
                runEnterKeyAnimation = value;
                RaisePropertyChanged(() => RunEnterKeyAnimation);
            }
        }

        /// <summary>
        /// The done flag is on ActivationApp, not on this instance. The first assignment anywhere
        /// plays the first-start animation, and every later window gets RunStartAnimation instead.
        /// </summary>
        public bool RunFirstStartAnimation
        {
            get { return runFirstStartAnimation; }
            set
            {
                if (ActivationApp.RunFirstStartAnimationDone == false)
                {
                    ActivationApp.RunFirstStartAnimationDone = true;
                    runFirstStartAnimation = value;
                    RaisePropertyChanged(() => RunFirstStartAnimation);
                }
                else
                    RunStartAnimation = value;
            }
        }

        public bool RunGoNormalKeyAnimation
        {
            get { return runGoNormalKeyAnimation; }
            set
            {
                runGoNormalKeyAnimation = value;
                RaisePropertyChanged(() => RunGoNormalKeyAnimation);
            }
        }

        public bool RunGoUksKeyAnimation
        {
            get { return runGoUksKeyAnimation; }
            set
            {
                runGoUksKeyAnimation = value;
                RaisePropertyChanged(() => RunGoUksKeyAnimation);
            }
        }

        public bool RunStartAnimation
        {
            get { return runStartAnimation; }
            set
            {
                runStartAnimation = value;
                RaisePropertyChanged(() => RunStartAnimation);
            }
        }

        public ICommand TweeterCommand
        {
            get { return tweeterCommand; }
            set
            {
                tweeterCommand = value;
                RaisePropertyChanged(() => TweeterCommand);
            }
        }

        /// <summary>
        /// Raises a change only when the step actually differs, so reassigning the current step
        /// does not restart step-driven view changes.
        /// </summary>
        public UniversalActivationStep UniversalActivationWindowsStep
        {
            get { return universalActivationWindowsStep; }
            set
            {
                if (universalActivationWindowsStep != value)
                {
                    universalActivationWindowsStep = value;
                    RaisePropertyChanged(() => UniversalActivationWindowsStep);
                }
            }
        }

        public UniversalActivationTime UniversalActivationWindowsTime
        {
            get { return universalActivationWindowsTime; }
            set
            {
                universalActivationWindowsTime = value;
                RaisePropertyChanged(() => UniversalActivationWindowsTime);
            }
        }

        public UniversalActivationType UniversalActivationWindowsType
        {
            get { return universalActivationWindowsType; }
            set
            {
                if (universalActivationWindowsType != value)
                {
                    universalActivationWindowsType = value;
                    RaisePropertyChanged(() => UniversalActivationWindowsType);
                }
            }
        }

        /// <summary>
        /// Validated on every assignment, so the UserMail rule matches the current text when
        /// TryActivation checks it.
        /// </summary>
        public string UserMail
        {
            get { return userMail; }
            set
            {
                userMail = value;
                RaisePropertyChanged(() => UserMail);
                ValidationUserMail();
            }
        }

        /// <summary>
        /// Validated on every assignment through NameRegex, the same way as UserMail.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                RaisePropertyChanged(() => UserName);
                ValidationUserName();
            }
        }

        public bool WaitToActivation
        {
            get { return waitToActivation; }
            set
            {
                waitToActivation = value;
                RaisePropertyChanged(() => WaitToActivation);
            }
        }

        #endregion

        #region Indexers

        /// <summary>
        /// IDataErrorInfo per-property message. It returns an error for ActiavtionCode, UserName or
        /// UserMail only when a rule is broken and that box is not focused or Enter was pressed.
        /// When pressEnter is set, the message is also copied to the info line as an error. Any
        /// other column gets an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var result = string.Empty;

                if (columnName == "ActiavtionCode")
                {
                    // Errors stay hidden while the user types in the focused box; a pending Enter
                    // press overrides that.
                    if (!IsEnterCodeTextBoxFocused || pressEnter)
                        if (validationHandler.BrokenRuleExists(columnName))
                        {
                            if (pressEnter)
                                SetInfoTex(validationHandler[columnName], true);
                            pressEnter = false;
                            return validationHandler[columnName];
                        }
                    // Cleared even when no rule is broken, so one read of ActiavtionCode uses up
                    // the Enter request.
                    pressEnter = false;
                }

                if (columnName == "UserName")
                    if ((!IsUserNameTextBoxFocused || pressEnter) && validationHandler.BrokenRuleExists(columnName))
                    {
                        if (pressEnter)
                            SetInfoTex(validationHandler[columnName], true);
                        pressEnter = false;
                        return validationHandler[columnName];
                    }

                if (columnName == "UserMail")
                    if ((!IsUserMailTextBoxFocused || pressEnter) && validationHandler.BrokenRuleExists(columnName))
                    {
                        if (pressEnter)
                            SetInfoTex(validationHandler[columnName], true);
                        pressEnter = false;
                        return validationHandler[columnName];
                    }

                return result;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Return in the key box takes the same path as the Activate button.
        /// </summary>
        public void ActivationTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                TryActivation();
        }

        /// <summary>
        /// Returns false once activated or while an attempt is pending. ActComplited asks WPF to
        /// query this again after WaitToActivation resets.
        /// </summary>
        public bool CanActivateCommand(object parameter)
        {
            if (ActivationApp.IsActivated)
                return false;
            return !WaitToActivation;
        }

        /// <summary>
        /// Brings the step to one the window can show. None, First and Timer become Activation and
        /// play the start animation. EnterKey becomes EnterCode. EnterCode and ActivationCompleted
        /// are left as they are. Any other value throws.
        /// </summary>
        public void Refresh()
        {
            switch (UniversalActivationWindowsStep)
            {
                // The steps the callers open the window at: the offer, or the key entry.
                case UniversalActivationStep.None:
                case UniversalActivationStep.First:
                case UniversalActivationStep.Timer:
                    UniversalActivationWindowsStep = UniversalActivationStep.Activation;
                    // Falls into the Activation case so these steps also play the start animation.
                    goto case UniversalActivationStep.Activation;

                case UniversalActivationStep.EnterKey:
                    UniversalActivationWindowsStep = UniversalActivationStep.EnterCode;
                    break;

                case UniversalActivationStep.Activation:
                    RunFirstStartAnimation = true;
                    break;

                case UniversalActivationStep.EnterCode:
                case UniversalActivationStep.ActivationCompleted:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The leading values go straight into fields without change events. Step and type are set
        /// through their properties, which raise events, and then Refresh adjusts the step.
        /// </summary>
        public void SetNewWindows(ScreensAnalytics screensAnalytics,
            string eventGaLabel,
            UniversalActivationStep activationStep = UniversalActivationStep.Activation,
            UniversalActivationType activationType = UniversalActivationType.MainActivation,
            UniversalActivationTime activationTime = UniversalActivationTime.Undefined, double sizeToBeCleaned = 0,
            string autorunName = "")
        {
            CurrentScreensAnalytics = screensAnalytics;
            eventLabel = eventGaLabel;
            // Both available sizes get the same value; the two limit properties are left alone
            // here.
            availableMyComputerClean = sizeToBeCleaned;
            availableRegistryClean = sizeToBeCleaned;
            // Stored in full; the AutorunAppName getter applies the 30-character cut.
            autorunAppName = autorunName;
            universalActivationWindowsTime = activationTime;

            // switch activation type last because it raise changed event
            UniversalActivationWindowsStep = activationStep;
            UniversalActivationWindowsType = activationType;

            Refresh();
        }

        /// <summary>
        /// Hooks OnPaste to each TextBox that loads; a sender that is not a TextBox is ignored.
        /// </summary>
        public void TextBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
                DataObject.AddPastingHandler(textBox, OnPaste);
        }

        /// <summary>
        /// Escape closes the window. WindowClosing then reports the close if the product is not yet
        /// activated.
        /// </summary>
        public void UniversalActivationView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var window = sender as Window;
                if (window != null)
                    window.Close();
            }
        }

        /// <summary>
        /// A left-button press anywhere on the window starts dragging the window.
        /// </summary>
        public void UniversalActivationView_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var window = sender as Window;
            if (window != null)
                window.DragMove();
        }

        public void WatermarkActivationKeyTextBox_OnRealTextChached(object sender, StringEventArgs e)
        {
        }

        /// <summary>
        /// A close after a successful activation sends no event; only unactivated closes are
        /// reported.
        /// </summary>
        public void WindowClosing(object sender, CancelEventArgs e)
        {
            if (!ActivationApp.IsActivated)
                AnalyticsTracker.Current.SendEvent(CurrentScreensAnalytics, CategoryAnalytics.Activations,
                    ActionAnalytics.ActivationClosedWindowButtonClicked, eventLabel);
        }

        /// <summary>
        /// Stores the window for CloseClickCommand and reports the opening. At the EnterCode step
        /// with a standard key, it resets the form through SetEnterCode. It throws for steps other
        /// than EnterCode, Activation and ActivationCompleted, and for unknown key types.
        /// </summary>
        public void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // This local shadows the field, so the assignment below needs "this.".
            var currentWindow = sender as Window;
            if (currentWindow != null)
                this.currentWindow = currentWindow;

            AnalyticsTracker.Current.SendEvent(CurrentScreensAnalytics, CategoryAnalytics.Activations,
                ActionAnalytics.ActivationWindowOpened, eventLabel);

            switch (UniversalActivationWindowsStep)
            {
                case UniversalActivationStep.EnterCode:
                    switch (ActivationKeyWindowsType)
                    {
                        case ActivationKeyType.StandartKey:
                            SetEnterCode();
                            break;

                        case ActivationKeyType.UpgradeKey:
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;

                case UniversalActivationStep.Activation:
                case UniversalActivationStep.ActivationCompleted:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Completion callback that Activate registers on ActivationApp. On success it moves to the
        /// completed step, sends the result event once and reports the activation on a separate
        /// thread. On failure it leaves upgrade mode, picks the store texts and shows the server or
        /// localized error.
        /// </summary>
        private void ActComplited(ActivationEventArgs e)
        {
            WaitToActivation = false;

            // Queued on the application dispatcher, so WPF re-queries CanActivateCommand on the UI
            // thread and ActivateCommand re-enables after WaitToActivation is false. It is skipped
            // when there is no Application, and any exception is ignored.
            if (Application.Current != null)
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ThreadStart(delegate
                {
                    try
                    {
                        CommandManager.InvalidateRequerySuggested();
                    }
                    catch (Exception)
                    {
                    }
                }));

            if (e.Activated)
            {
                SetActivationCompleted();

                // sendActivate keeps the result event from going out twice when completion fires
                // more than once.
                if (ActivationApp.IsActivated && !sendActivate)
                {
                    sendActivate = true;

                    var analyticsEvent = new AnalyticsEvent {IsMixPanelOnly = true};
                    analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.ActivationResult;
                    analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.Result;

                    // Maps the window type to the event value. Undefined maps to SpyActivation,
                    // and an unknown type throws before anything is sent.
                    switch (UniversalActivationWindowsType)
                    {
                        case UniversalActivationType.MainActivation:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.FullVersionActivated;
                            break;

                        case UniversalActivationType.CleanRegCustomActivation:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.CleanRegCustomActivation;
                            break;

                        case UniversalActivationType.TotalReportActivation:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.TotalReportActivation;
                            break;

                        case UniversalActivationType.CriticalErrorsActivation:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.CriticalErrorsActivation;
                            break;

                        case UniversalActivationType.SecuritySpySettingsActivation:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.SecuritySpySettingsActivation;
                            break;

                        case UniversalActivationType.PermanentUpdateActivation:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.PermanentUpdateActivation;
                            break;

                        case UniversalActivationType.PermanentCheckingActivation:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.PermanentCheckingActivation;
                            break;

                        case UniversalActivationType.AutorunAddActivation:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AutorunAddActivation;
                            break;

                        case UniversalActivationType.Undefined:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.SpyActivation;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    AnalyticsTracker.Current.SendEvent(analyticsEvent);
                }

                // Sends the report on its own thread so the callback does not wait for it. The
                // caller's cultures are copied so the report runs under the same culture.
                var thread = new Thread(() => { ActivationAppServiceAsCallback.SendReportActivated(); }) {
                    CurrentCulture = Thread.CurrentThread.CurrentCulture,
                    CurrentUICulture = Thread.CurrentThread.CurrentUICulture
                };
                thread.Start();
            }
            else
            {
                // If an attempt fails while the upgrade form is shown, the form switches back to
                // the standard key with its animation.
                if (UniversalActivationWindowsStep == UniversalActivationStep.EnterCode)
                    if (ActivationKeyWindowsType == ActivationKeyType.UpgradeKey)
                    {
                        ActivationKeyWindowsType = ActivationKeyType.StandartKey;
                        RunGoNormalKeyAnimation = true;
                    }

                // The MulCompActCodeDB server error switches the store texts to the
                // additional-license wording and shows the learn-more link next to the message.
                var limitError = e.ServerErrorType == ServerErrorTypes.MulCompActCodeDB;

                SetOnlineStoretext(limitError);

                // For these two codes the server's own message is shown; other codes use the
                // localized ActivationErrors list.
                if (e.ActivationError == (int) ActivationServerError.NorError ||
                    e.ActivationError == (int) ActivationServerError.InvalidPartner
                )
                {
                    // Despite the names, utf8Bytes holds UTF-16 bytes and isoBytes holds UTF-8
                    // bytes. Decoding them again gives the same characters as e.Message, except
                    // that unpaired surrogates become replacement characters.
                    var encoding = Encoding.UTF8;
                    var initialEncoding = Encoding.Unicode;
                    var utf8Bytes = initialEncoding.GetBytes(e.Message);
                    var isoBytes = Encoding.Convert(initialEncoding, encoding, utf8Bytes);
                    var chars = new char[encoding.GetCharCount(isoBytes, 0, isoBytes.Length)];
                    encoding.GetChars(isoBytes, 0, isoBytes.Length, chars, 0);
                    var message = new string(chars);

                    SetInfoTex(message, true, limitError);
                }                  
                else
                {
                    // ActivationError is treated as 1-based: error 3 shows ActivationErrors[2].
                    SetInfoTex(App.CurrentApp.Locale.ActivationErrors[e.ActivationError - 1], true, limitError);

                    // When the server sends values, the localized text just set is used as a
                    // format string with e.Values, and the formatted result replaces it.
                    if (e.Values != null)
                        SetInfoTex(string.Format(InfoText, e.Values), true, limitError);
                }
            }
        }

        /// <summary>
        /// Registers the callback, marks the attempt as pending and aborts the previous thread; any
        /// exception from that, such as when no thread exists yet, is ignored. The new thread takes
        /// the lock, rechecks activation, waits a random delay and calls ActivateCore.
        /// ActiavtionCode, UserName and UserMail are read inside the thread after the delay, so
        /// their values at that point are the ones sent.
        /// </summary>
        private void Activate(bool isUks = false)
        {
            // Set again for every attempt, so the result of this attempt comes back to this view
            // model.
            ActivationApp.ActivationCompleted = ActComplited;
            WaitToActivation = true;
            try
            {
                tryActivationThread.Abort();
            }
            catch
            {
            }

            tryActivationThread = new Thread(obj =>
            {
                lock (lockActiavtion)
                {
                    if (!ActivationApp.IsActivated)
                    {
                        // Next(1000, 3000) gives a wait of 1000 to 2999 milliseconds before
                        // activation runs.
                        Thread.Sleep(new Random().Next(1000, 3000));

                        if (isUks)
                        {
                            var firstName = string.Empty;
                            var lastName = string.Empty;
                            // Blank tokens from repeated spaces are skipped. Worked through: "Ann
                            // Lee" gives firstName Ann and lastName Lee; "Ann Marie Lee" gives Ann
                            // and Lee; "Ann" alone gives Ann for both, because the same token also
                            // passes the i == 1 check.
                            var nameList = UserName.Split(' ');
                            var i = 0;
                            foreach (var value in nameList)
                            {
                                var name = value.Trim();
                                if (!string.IsNullOrEmpty(name))
                                {
                                    if (i == 0)
                                    {
                                        firstName = name;
                                        i++;
                                    }
                                    if (i == 1) lastName = name;
                                }
                            }

                            // The upgrade path sends the split name, the mail and true; the
                            // standard path sends nulls and false.
                            ActivationApp.ActivateCore(CurrentScreensAnalytics,
                                eventLabel,
                                ActiavtionCode,
                                firstName,
                                lastName,
                                UserMail,
                                true);
                        }
                        else
                            ActivationApp.ActivateCore(CurrentScreensAnalytics,
                                eventLabel,
                                ActiavtionCode,
                                null, null, null, false);
                    }
                }
            })
            {
                // The attempt runs under the UI thread's culture and UI culture.
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture
            };
            tryActivationThread.Start(ActiavtionCode);
        }

        private void ActivateClickCommand(object obj)
        {
            TryActivation();
        }

        /// <summary>
        /// Reports the store click and opens the buy link; during the campaign that DateConstants
        /// checks, the sale link is used. A message is shown when no browser could be started.
        /// </summary>
        private void ByLicense()
        {
            AnalyticsTracker.Current.SendEvent(CurrentScreensAnalytics, CategoryAnalytics.Activations,
                ActionAnalytics.ActivationWindowGetOneInStoreClicked, eventLabel);
            var isSend = false;

            if (Alvario.Common.ApplicationConstants.DateConstants.IsInChristmas2017Campaign())
                isSend = HelpfulClass.SafeStartBrowserLink(TdsLinks.GetBuySaleLink());
            else
                isSend = HelpfulClass.SafeStartBrowserLink(TdsLinks.GetBuyLink());

            if (!isSend)
            {
                var isOk = CleanMyPC.Common.MessageManager.ShowMessage(
                    Alvario.Infrastructure.MessageManager.MessageTypes.UnableToLinkToStoreWebPage,
                    Application.Current.MainWindow);
            }
        }

        /// <summary>
        /// Starts an attempt as soon as the text contains the short pattern, without waiting for
        /// Enter; TryActivation still applies its own checks.
        /// </summary>
        private void CheckOdrActiavtionCode()
        {
            if (CodeOdrRegex.Match(ActiavtionCode).Success)
            {
                TryActivation();
            }
        }


        /// <summary>
        /// At the EnterCode step, an upgrade-pattern match switches to the upgrade form and any
        /// other text switches back to the standard form. Each switch plays its animation only on
        /// an actual change of key type, and other steps are left as they are.
        /// </summary>
        private void CheckUserActiavtionCode()
        {
            if (CodeUksRegex.Match(ActiavtionCode).Success)
            {
                if (UniversalActivationWindowsStep == UniversalActivationStep.EnterCode)
                    if (ActivationKeyWindowsType == ActivationKeyType.StandartKey)
                    {
                        ActivationKeyWindowsType = ActivationKeyType.UpgradeKey;
                        RunGoUksKeyAnimation = true;
                    }
            }
            else
            {
                if (UniversalActivationWindowsStep == UniversalActivationStep.EnterCode)
                    if (ActivationKeyWindowsType == ActivationKeyType.UpgradeKey)
                    {
                        ActivationKeyWindowsType = ActivationKeyType.StandartKey;
                        RunGoNormalKeyAnimation = true;
                    }
            }
        }


        /// <summary>
        /// Does nothing before WindowLoaded has stored the window; exceptions from Close are
        /// ignored.
        /// </summary>
        private void CloseClickCommand(object obj)
        {
            if (currentWindow != null)
                try
                {
                    currentWindow.Close();
                }
                catch (Exception)
                {
                }
        }

        /// <summary>
        /// The "EnterKeyWatermarkTextBox" parameter opens the store first. Other non-null
        /// parameters skip both the store and the event, and null sends the enter-key click event.
        /// Every path then resets to key entry.
        /// </summary>
        private void EnterKeyClickCommand(object obj)
        {
            if (obj != null)
            {
                if (obj as string == "EnterKeyWatermarkTextBox")
                    ByLicense();
            }
            else
                AnalyticsTracker.Current.SendEvent(CurrentScreensAnalytics, CategoryAnalytics.Activations,
                    ActionAnalytics.ActivationWindowEnterKeyClicked, eventLabel);
            SetEnterCode();
        }

        private void Facebook_onClick(object obj)
        {
            SocialHelper.FacebookLike(ScreensAnalytics.ActivationWindow);
        }

        private void GoToStoreClickCommand(object obj)
        {
            ByLicense();
        }

        /// <summary>
        /// Opens the learn-more page and shows the store-link message if no browser could be
        /// started.
        /// </summary>
        private void LearnMoreClickCommand(object obj)
        {
            if (!HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("learn_more")))
            {
                var isOk = CleanMyPC.Common.MessageManager.ShowMessage(
                    Alvario.Infrastructure.MessageManager.MessageTypes.UnableToLinkToStoreWebPage,
                    Application.Current.MainWindow);
            }
        }

        /// <summary>
        /// Strips the separator from pasted text, cancels the default paste and writes the cleaned
        /// text into the box. Then it queues an attempt, since the text is already a complete key.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            var isText = e.SourceDataObject.GetDataPresent(DataFormats.Text, true);
            if (!isText) return;

            var text = e.SourceDataObject.GetData(DataFormats.Text) as string;
            if (text != null)
            {
                // Spaces used as separators are removed from pasted keys; the hyphens stay, the key's
                // pattern needs them.
                text = text.Replace(ActivationApp.ActivationResources.SpaceActivationSeparator, string.Empty);

                // Stops WPF from inserting the original clipboard text. The cleaned text replaces
                // the whole box content instead of going in at the caret.
                e.CancelCommand();

                var textBox = sender as TextBox;
                if (textBox != null)
                    textBox.Text = text;
            }            
            // Queued at Send priority, so it runs after this handler returns and reads
            // ActiavtionCode at that point.
            if (Application.Current != null)
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    try
                    {
                        // Upgrade keys are left for the user to add name and e-mail; exceptions
                        // during the attempt are ignored.
                        if (CodeUksRegex.Match(ActiavtionCode).Success) return;

                        TryActivation(true);
                    }
                    catch
                    {
                    }
                }));
        }

        /// <summary>
        /// Moves to the completed step once; later calls neither change the step nor replay the
        /// done animation.
        /// </summary>
        private void SetActivationCompleted()
        {
            if (UniversalActivationWindowsStep != UniversalActivationStep.ActivationCompleted)
            {
                UniversalActivationWindowsStep = UniversalActivationStep.ActivationCompleted;
                RunDoneActivationAnimation = true;
            }
        }

        /// <summary>
        /// Returns the form to blank key entry: clears the pending flag, sets the default prompt,
        /// plays the enter-key animation and clears all rules.
        /// </summary>
        private void SetEnterCode()
        {
            WaitToActivation = false;
            SetInfoTex(App.CurrentApp.Locale.IfYouHave);
            RunEnterKeyAnimation = true;
            validationHandler.Clear();

            // Raised after Clear, so bindings re-read the indexer while no rule is broken and drop
            // earlier error marks.
            RaisePropertyChanged(() => ActiavtionCode);
            RaisePropertyChanged(() => UserName);
            RaisePropertyChanged(() => UserMail);

            // Each setter runs again. The empty values fail all three patterns, so the rules are
            // broken again and TryActivation will not activate until the fields are filled. The
            // empty key also returns an upgrade form at the EnterCode step to standard.
            ActiavtionCode = string.Empty;
            UserName = string.Empty;
            UserMail = string.Empty;

            // Through the re-raise pattern of this setter, focus is requested again even if the
            // flag was already true.
            IsEnterCodeTextBoxFocused = true;

            // The step is changed last; the property raises a change only if it differs.
            UniversalActivationWindowsStep = UniversalActivationStep.EnterCode;
        }

        /// <summary>
        /// Every call sets all three values, so a plain call also clears the error flag and the
        /// learn-more link.
        /// </summary>
        private void SetInfoTex(string text, bool isError = false, bool showLearnMore = false)
        {
            InfoText = text;
            IsError = isError;
            IsShowErrorLeanMore = showLearnMore;
        }

        /// <summary>
        /// The limit wording applies only after the MulCompActCodeDB error; any other call restores
        /// the default store texts.
        /// </summary>
        private void SetOnlineStoretext(bool limitError = false)
        {
            if (limitError)
            {
                OnlineStoreDescriptionText = App.CurrentApp.Locale.WantOnSeveralComputers;
                OnlineStoreButtonText = App.CurrentApp.Locale.GetOneMoreLicense;
            }
            else
            {
                OnlineStoreDescriptionText = App.CurrentApp.Locale.AWDoNotHaveLicenseLey;
                OnlineStoreButtonText = App.CurrentApp.Locale.AWDoGetOneInStore;
            }
        }

        /// <summary>
        /// Raises change events so bindings re-read the indexer, then checks the rules for the
        /// current key type. Outside the EnterCode step nothing more happens. The paste path passes
        /// true and skips the extra name and mail events.
        /// </summary>
        private void TryActivation(bool fromTextBox = false)
        {
            RaisePropertyChanged(() => ActiavtionCode);
            if (!fromTextBox)
                if (UniversalActivationWindowsStep == UniversalActivationStep.EnterCode)
                    if (ActivationKeyWindowsType == ActivationKeyType.UpgradeKey)
                    {
                        RaisePropertyChanged(() => UserName);
                        RaisePropertyChanged(() => UserMail);
                    }

            if (UniversalActivationWindowsStep == UniversalActivationStep.EnterCode)
                if (ActivationKeyWindowsType == ActivationKeyType.StandartKey)
                {
                    // A standard key needs only its own rule to pass; upgrade keys below need all
                    // three.
                    if (!validationHandler.BrokenRuleExists(nameof(ActiavtionCode)))
                        Activate();
                    else
                    {
                        // pressEnter makes the next indexer read show the error even in the
                        // focused box and copy it to the info line.
                        pressEnter = true;
                        RaisePropertyChanged(() => ActiavtionCode);
                    }
                }
                else if (ActivationKeyWindowsType == ActivationKeyType.UpgradeKey)
                {
                    if (!validationHandler.BrokenRuleExists(nameof(ActiavtionCode)) &&
                        !validationHandler.BrokenRuleExists(nameof(UserName)) &&
                        !validationHandler.BrokenRuleExists(nameof(UserMail)))
                        Activate(true);
                    else
                    {
                        pressEnter = true;
                        RaisePropertyChanged(() => ActiavtionCode);
                        RaisePropertyChanged(() => UserName);
                        RaisePropertyChanged(() => UserMail);
                    }
                }
        }

        private void Tweeter_onClick(object obj)
        {
            SocialHelper.TwitterFollow(ScreensAnalytics.ActivationWindow);
        }

        #endregion

        #region Hepfull Methodes

        /// <summary>
        /// Re-evaluated on every ActiavtionCode assignment. The result is stored in
        /// validationHandler under the property name, where TryActivation and the indexer look it
        /// up.
        /// </summary>
        private void ValidationActiavtionCode()
        {
            var isText = validationHandler.ValidateRule(nameof(ActiavtionCode),
                App.CurrentApp.Locale.ErrorSerialNumber, () => CodeRegex.Match(ActiavtionCode).Success);
        }

        /// <summary>
        /// Uses the anchored MailRegex, so the whole value must be one address.
        /// </summary>
        private void ValidationUserMail()
        {
            var isText = validationHandler.ValidateRule(nameof(UserMail),
                App.CurrentApp.Locale.InvalidEmail, () => MailRegex.Match(UserMail).Success);
        }

        /// <summary>
        /// NameRegex has no anchors, so any value with at least one ASCII letter or digit passes.
        /// </summary>
        private void ValidationUserName()
        {
            var isText = validationHandler.ValidateRule(nameof(UserName),
                App.CurrentApp.Locale.InvalidName, () => NameRegex.Match(UserName).Success);
        }

        #endregion
    }
}
