using System;
using System.Windows;
using CleanMyPC.Common.Interfaces;
using InfrastructureMessageTypes = Alvario.Infrastructure.MessageManager.MessageTypes;

namespace CleanMyPC.Common
{
    /// <summary>
    /// The program's message boxes. Each message type shows a Locale text (with the arguments
    /// put into it, or listed under it when it has no place for them) over the given owner
    /// window; questions get Yes and No and return true for Yes, the others return true when
    /// closed. It inherits the infrastructure's MessageTypes, so MessageManager.MessageTypes names
    /// them, and serves IMessageManager for the view models that take it from the container.
    /// </summary>
    public class MessageManager : Alvario.Infrastructure.MessageManager, IMessageManager
    {
        public static bool ShowMessage(InfrastructureMessageTypes messageType, Window ownerWindow, params string[] args)
        {
            return Show(GetText(messageType, args), IsQuestion(messageType), ownerWindow);
        }

        public static bool ShowMessage(CleanMyPC.Common.MessageTypes messageType, Window ownerWindow, params string[] args)
        {
            return Show(GetText(messageType, args), IsQuestion(messageType), ownerWindow);
        }

        bool IMessageManager.ShowMessage(InfrastructureMessageTypes messageType, Window ownerWindow, params string[] args)
        {
            return ShowMessage(messageType, ownerWindow, args);
        }

        /// <summary>
        /// The Locale text of the message: for the program's own types the text of the same name,
        /// for the infrastructure's types the text that says the same.
        /// </summary>
        internal static string GetText(InfrastructureMessageTypes messageType, params string[] args)
        {
            string name;
            switch (messageType)
            {
                case InfrastructureMessageTypes.CannotOpenURL:
                case InfrastructureMessageTypes.UnableToLinkToStoreWebPage:
                    name = "DefaultBrowserIsNotSet";
                    break;
                case InfrastructureMessageTypes.HelpUninstallInitialLanguage:
                    name = "UncheckSystemLanguage";
                    break;
                case InfrastructureMessageTypes.HibernationDisabled:
                    name = "CouldNotEnableHibernation";
                    break;
                case InfrastructureMessageTypes.INFO_NoItemsInList:
                    name = "PleaseSelectCheckbox";
                    break;
                case InfrastructureMessageTypes.QUESTION_RemoveFileConfirmation:
                    name = "ReallyWantStop";
                    break;
                case InfrastructureMessageTypes.StopProcess:
                    name = "ScanningOrCleaningInProgressWhenClosing";
                    break;
                case InfrastructureMessageTypes.UninstallerCleanTooMany:
                    name = "MultipleUninstallLimit";
                    break;
                case InfrastructureMessageTypes.UninstallerFucked:
                    name = "CanNotMatchShortcutToApplication";
                    break;
                case InfrastructureMessageTypes.UpdateRequired:
                    name = "DowngradeIsNotAllowed";
                    break;
                case InfrastructureMessageTypes.WARNING_AccessError:
                    name = "YouCannotDeleteAccessDenied";
                    break;
                case InfrastructureMessageTypes.WARNING_CantRemoveFile:
                    name = "YouCannotDelete";
                    break;
                default:
                    name = "SomeItemsWasNotDeleted";
                    break;
            }
            return Format(Locale.Current[name], args);
        }

        internal static string GetText(CleanMyPC.Common.MessageTypes messageType, params string[] args)
        {
            string name = messageType == CleanMyPC.Common.MessageTypes.ZeroCleanSize ? "CleanerThereIsNothingToClean" : messageType.ToString();
            return Format(Locale.Current[name], args);
        }

        private static bool IsQuestion(InfrastructureMessageTypes messageType)
        {
            return messageType == InfrastructureMessageTypes.HelpUninstallInitialLanguage
                   || messageType == InfrastructureMessageTypes.QUESTION_RemoveFileConfirmation
                   || messageType == InfrastructureMessageTypes.StopProcess;
        }

        private static bool IsQuestion(CleanMyPC.Common.MessageTypes messageType)
        {
            return messageType == CleanMyPC.Common.MessageTypes.AddToBlackList
                   || messageType == CleanMyPC.Common.MessageTypes.ReallyResetGrayList
                   || messageType == CleanMyPC.Common.MessageTypes.UncheckSystemLanguage
                   || messageType == CleanMyPC.Common.MessageTypes.ZeroCleanSize;
        }

        private static string Format(string text, string[] args)
        {
            if (args == null || args.Length == 0)
            {
                return text;
            }
            // "{0}" in the text takes the arguments; a text without a place lists them below.
            return text.Contains("{0") ? string.Format(text, args) : text + Environment.NewLine + string.Join(Environment.NewLine, args);
        }

        private static bool Show(string text, bool question, Window ownerWindow)
        {
            Program.InternalLog("Message " + text);
            string caption = Locale.Current.WindowTitle ?? "CleanMyPC";
            MessageBoxButton buttons = question ? MessageBoxButton.YesNo : MessageBoxButton.OK;
            MessageBoxImage image = question ? MessageBoxImage.Question : MessageBoxImage.Information;
            MessageBoxResult result = ownerWindow != null
                ? MessageBox.Show(ownerWindow, text, caption, buttons, image)
                : MessageBox.Show(text, caption, buttons, image);
            return !question || result == MessageBoxResult.Yes;
        }
    }
}
