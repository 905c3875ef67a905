using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Shell;
using Alvario.Infrastructure;
using CleanMyPC.Interfaces;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// Base of every left-menu screen's view model: the menu entry's name, description, icon and
    /// info text, the progress shown beside it, the screen's help view and main button, and what
    /// the screen's view follows to switch between its parts (ModuleViewNavigate) and to run the
    /// animation of each switch (the Run...Animation flags).
    /// </summary>
    public class MainMenuItem : ViewModelBase, IMainMenuItem
    {
        /// <summary>
        /// The animations of the screen's parts: one runs at a time, so starting one clears the
        /// others and each can start again later.
        /// </summary>
        private static readonly string[] ViewAnimations =
        {
            "RunStartMainViewAnimation", "RunMainViewAnimation", "RunTutorialViewAnimation",
            "RunTutorialViewFromMainViewAnimation", "RunCompletedViewAnimation"
        };

        /// <summary>
        /// The left menu's suggestion badge is either being shown or being hidden.
        /// </summary>
        private static readonly string[] SuggestAnimations = { "RunShowSuggestAnimation", "RunHideSuggestAnimation" };

        private readonly Dictionary<string, bool> animations = new Dictionary<string, bool>();
        private string nameItem;
        private string itemDescription;
        private string iconFile;
        private string infoTextItem;
        private object helpView;
        private FunctionalButtonViewModel mainFunctionalButton;
        private ICommand expandedHelpViewBtn;
        private bool isExpandedHelpView;
        private bool isInProgress;
        private bool isIndeterminate;
        private double progressValue;
        private int zIndex;
        private ModuleView moduleViewNavigate;
        private bool isShowInfoLabel;

        /// <summary>
        /// Kept as object so this class loads without the WPF assemblies.
        /// </summary>
        private object progressState;

        public string NameItem
        {
            get { return nameItem; }
            set
            {
                nameItem = value;
                RaisePropertyChanged("NameItem");
            }
        }

        public string ItemDescription
        {
            get { return itemDescription; }
            set
            {
                itemDescription = value;
                RaisePropertyChanged("ItemDescription");
            }
        }

        public string IconFile
        {
            get { return iconFile; }
            set
            {
                iconFile = value;
                RaisePropertyChanged("IconFile");
            }
        }

        /// <summary>
        /// The line under the name in the left menu (found size, state).
        /// </summary>
        public string InfoTextItem
        {
            get { return infoTextItem; }
            set
            {
                infoTextItem = value;
                RaisePropertyChanged("InfoTextItem");
            }
        }

        /// <summary>
        /// The screen's help control, shown in its help expander.
        /// </summary>
        public object HelpView
        {
            get { return helpView; }
            set
            {
                helpView = value;
                RaisePropertyChanged("HelpView");
            }
        }

        public FunctionalButtonViewModel MainFunctionalButton
        {
            get { return mainFunctionalButton; }
            set
            {
                mainFunctionalButton = value;
                RaisePropertyChanged("MainFunctionalButton");
            }
        }

        public ICommand ExpandedHelpViewBtn
        {
            get { return expandedHelpViewBtn; }
            set
            {
                expandedHelpViewBtn = value;
                RaisePropertyChanged("ExpandedHelpViewBtn");
            }
        }

        public bool IsExpandedHelpView
        {
            get { return isExpandedHelpView; }
            set
            {
                isExpandedHelpView = value;
                RaisePropertyChanged("IsExpandedHelpView");
            }
        }

        /// <summary>
        /// Set by the screen when its Initialize has run.
        /// </summary>
        public bool IsInitialize { get; set; }

        public bool IsInProgress
        {
            get { return isInProgress; }
            set
            {
                isInProgress = value;
                RaisePropertyChanged("IsInProgress");
            }
        }

        public bool IsIndeterminate
        {
            get { return isIndeterminate; }
            set
            {
                isIndeterminate = value;
                RaisePropertyChanged("IsIndeterminate");
            }
        }

        /// <summary>
        /// Progress of the screen's work, 0 to 100.
        /// </summary>
        public double ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                RaisePropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// The task bar's progress state while this screen works.
        /// </summary>
        public TaskbarItemProgressState ProgressState
        {
            get { return progressState is TaskbarItemProgressState ? (TaskbarItemProgressState)progressState : TaskbarItemProgressState.None; }
            set
            {
                progressState = value;
                RaisePropertyChanged("ProgressState");
            }
        }

        /// <summary>
        /// Whether the screen shows its info label.
        /// </summary>
        public bool IsShowInfoLabel
        {
            get { return isShowInfoLabel; }
            set
            {
                isShowInfoLabel = value;
                RaisePropertyChanged("IsShowInfoLabel");
            }
        }

        /// <summary>
        /// The entry's place above the others in the left menu.
        /// </summary>
        public int ZIndex
        {
            get { return zIndex; }
            set
            {
                zIndex = value;
                RaisePropertyChanged("ZIndex");
            }
        }

        public ModuleView ModuleViewNavigate
        {
            get { return moduleViewNavigate; }
            set
            {
                moduleViewNavigate = value;
                RaisePropertyChanged("ModuleViewNavigate");
            }
        }

        public bool RunStartMainViewAnimation
        {
            get { return GetAnimation("RunStartMainViewAnimation"); }
            set { SetAnimation("RunStartMainViewAnimation", value, ViewAnimations); }
        }

        public bool RunMainViewAnimation
        {
            get { return GetAnimation("RunMainViewAnimation"); }
            set { SetAnimation("RunMainViewAnimation", value, ViewAnimations); }
        }

        public bool RunTutorialViewAnimation
        {
            get { return GetAnimation("RunTutorialViewAnimation"); }
            set { SetAnimation("RunTutorialViewAnimation", value, ViewAnimations); }
        }

        public bool RunTutorialViewFromMainViewAnimation
        {
            get { return GetAnimation("RunTutorialViewFromMainViewAnimation"); }
            set { SetAnimation("RunTutorialViewFromMainViewAnimation", value, ViewAnimations); }
        }

        public bool RunCompletedViewAnimation
        {
            get { return GetAnimation("RunCompletedViewAnimation"); }
            set { SetAnimation("RunCompletedViewAnimation", value, ViewAnimations); }
        }

        public bool RunShowSuggestAnimation
        {
            get { return GetAnimation("RunShowSuggestAnimation"); }
            set { SetAnimation("RunShowSuggestAnimation", value, SuggestAnimations); }
        }

        public bool RunHideSuggestAnimation
        {
            get { return GetAnimation("RunHideSuggestAnimation"); }
            set { SetAnimation("RunHideSuggestAnimation", value, SuggestAnimations); }
        }

        private bool GetAnimation(string name)
        {
            bool value;
            return animations.TryGetValue(name, out value) && value;
        }

        private void SetAnimation(string name, bool value, string[] group)
        {
            if (value)
            {
                foreach (string other in group)
                {
                    if (other != name && GetAnimation(other))
                    {
                        animations[other] = false;
                        RaisePropertyChanged(other);
                    }
                }
            }
            animations[name] = value;
            RaisePropertyChanged(name);
        }
    }
}
