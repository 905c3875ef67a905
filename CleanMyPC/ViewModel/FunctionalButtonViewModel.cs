/*
 * Holds one role-switching button's state for binding: its role, its text, its enabled and visible
 * flags, and one action for each role. A screen picks the role with one of the SetDefault methods
 * and assigns the matching action. Command is made once in the constructor and always calls
 * Execute, which looks up the action of the role the button has at the moment it is pressed.
 * Changing the role therefore changes what the same bound command does, without rebinding it.
 */
using System;
using System.Windows.Input;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// One of a screen's buttons that change role (Clean, Stop, Refresh, Scan): the screen sets
    /// the role with its text and the action of each role; pressing the button (Command) runs the
    /// action of the role it has now.
    /// </summary>
    public class FunctionalButtonViewModel : ViewModelBase
    {
        private FunctionalButtonEnum functionalButton;
        private string buttonContent;
        /// <summary>
        /// Both flags start true, so a new button is shown and can be pressed before any SetEnabled
        /// or Hidden call.
        /// </summary>
        private bool isEnabled = true;
        private bool isVisible = true;

        public FunctionalButtonViewModel()
        {
            Command = new CommandModel(Execute);
        }

        public Action<object> CleanAction { get; set; }

        public Action<object> StopAction { get; set; }

        public Action<object> RefreshAction { get; set; }

        public Action<object> ScanAction { get; set; }

        public ICommand Command { get; private set; }

        public FunctionalButtonEnum FunctionalButton
        {
            get { return functionalButton; }
            set
            {
                functionalButton = value;
                RaisePropertyChanged("FunctionalButton");
            }
        }

        /// <summary>
        /// The button's text, or the key of its text ("btnClean1", "UninstallSelected").
        /// </summary>
        public string ButtonContent
        {
            get { return buttonContent; }
            set
            {
                buttonContent = value;
                RaisePropertyChanged("ButtonContent");
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Without a text the button is labelled with its role's name.
        /// </summary>
        public void SetDefaultClean(string content = null)
        {
            SetDefault(FunctionalButtonEnum.Clean, content);
        }

        public void SetDefaultStop(string content = null)
        {
            SetDefault(FunctionalButtonEnum.Stop, content);
        }

        public void SetDefaultRefresh(string content = null)
        {
            SetDefault(FunctionalButtonEnum.Refresh, content);
        }

        public void SetDefaultScan(string content = null)
        {
            SetDefault(FunctionalButtonEnum.Scan, content);
        }

        public void SetEnabled(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public void Visible()
        {
            IsVisible = true;
        }

        public void Hidden()
        {
            IsVisible = false;
        }

        /// <summary>
        /// For example, SetDefaultScan() with no text gives the role Scan and the text "Scan", the
        /// enum member's name, while SetDefaultScan("Go") keeps "Go".
        /// </summary>
        private void SetDefault(FunctionalButtonEnum role, string content)
        {
            FunctionalButton = role;
            ButtonContent = content ?? role.ToString();
        }

        private void Execute(object parameter)
        {
            Action<object> action;
            switch (FunctionalButton)
            {
                case FunctionalButtonEnum.Stop:
                    action = StopAction;
                    break;
                case FunctionalButtonEnum.Refresh:
                    action = RefreshAction;
                    break;
                case FunctionalButtonEnum.Scan:
                    action = ScanAction;
                    break;
                // Clean is the default branch, so Clean and any role not listed above run
                // CleanAction.
                default:
                    action = CleanAction;
                    break;
            }
            // A role whose action was never set makes the press do nothing, for example a Scan
            // button on a screen that only set CleanAction.
            if (action != null)
            {
                action(parameter);
            }
        }
    }
}
